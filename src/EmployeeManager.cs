using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The staff: hiring, assigning to the station, firing and training.
/// </summary>
public class EmployeeManager : MonoBehaviour {
	public class Employee {
		public string name;
		public int level;
		public int barista;
		public int service;
		public int speed;
		public float salary;
		public string avatarName;
		public bool unassigned;
		public bool onTraining;
		public int spawnPoint = -1;
	}

	public class Course {
		public string name;
		public int barista;
		public int service;
		public int speed;
		public float cost;
		public int level;
		public float time;
	}

	public class CourseTime {
		public int index;
		public Course currentCourse;
		public float startCourseTime;
		public float trainingTime;

		public CourseTime(int index, Course currentCourse, float startCourseTime, float trainingTime)
		{
			this.index = index;
			this.currentCourse = currentCourse;
			this.startCourseTime = startCourseTime;
			this.trainingTime = trainingTime;
		}
	}

	public List<EmployeeController> employees = new List<EmployeeController>();
	public List<Employee> employeesStats = new List<Employee>();
	public List<Course> courses = new List<Course>();

	/// <summary>Avatar prefabs, loaded from Resources "Employees/&lt;name&gt;".</summary>
	static readonly string[] avatarNames = { "Employee0", "Employee1", "Employee2", "Employee3" };

	Manager mng;

	void Awake() {
		mng = GetComponent<Manager>();
		// Course lines are name/barista/service/speed/cost/level/time.
		foreach (string line in AssetManager.LoadCourses()) {
			string[] s = line.Split('/');
			Course c = new Course();
			c.name = s[0];
			c.barista = int.Parse(s[1]);
			c.service = int.Parse(s[2]);
			c.speed = int.Parse(s[3]);
			c.cost = float.Parse(s[4]);
			c.level = int.Parse(s[5]);
			c.time = float.Parse(s[6]);
			courses.Add(c);
		}
	}

	public GameObject FindEmployeeAvatar(string avatarName) {
		return (GameObject)Resources.Load("Employees/" + avatarName, typeof(GameObject));
	}

	public Sprite GetAvatarPreview(string avatarName) {
		return Resources.Load<Sprite>("Previews/" + avatarName);
	}

	/// <summary>Hired staff placed at the station, in training or not.</summary>
	public int GetActiveEmployees() {
		int n = 0;
		foreach (Employee e in employeesStats) {
			if (!e.unassigned) {
				n++;
			}
		}
		return n;
	}

	/// <summary>Average service of the working staff, on the scale of Manager.GetExpected (1..110).</summary>
	public float GetService() {
		return Average(e => e.service);
	}

	/// <summary>Average speed of the working staff.</summary>
	public float GetSpeed() {
		return Average(e => e.speed);
	}

	/// <summary>The mean of the working staff's average barista skill and the station's machine quality,
	/// divided by 0.06 because Client scales it back by 0.06.</summary>
	public float GetQuality() {
		return (Average(e => e.barista) + mng.stationConfig.GetMachineQuality()) / 2 / 0.06f;
	}

	float Average(System.Func<Employee, int> stat) {
		int n = GetActiveEmployees();
		if (n == 0) {
			return 0;
		}
		float sum = 0;
		foreach (Employee e in employeesStats) {
			if (!e.unassigned) {
				sum += stat(e);
			}
		}
		return sum / n;
	}

	/// <summary>After each sale every working employee has a 1 in 20 chance to gain a point in each stat.</summary>
	public void AddExperienceToActiveEmployees() {
		foreach (Employee e in employeesStats) {
			if (!e.unassigned && Random.Range(0, 20) == 0) {
				UpdateStats(e, 1, 1, 1, mng.notificationMng.popupsMng);
			}
		}
	}

	/// <summary>Index of a station spawn point no placed employee stands at, or -1.</summary>
	int FreeSpawnPoint() {
		if (mng.spawnPoints == null) {
			return -1;
		}
		for (int sp = 0; sp < mng.spawnPoints.Count; sp++) {
			if (!employeesStats.Exists(e => !e.unassigned && e.spawnPoint == sp)) {
				return sp;
			}
		}
		return -1;
	}

	public bool AvailableSpace() {
		return FreeSpawnPoint() != -1;
	}

	/// <summary>Places the employee at a free spawn point of the active station, as LoadProgress does.</summary>
	public void Assign(int index) {
		int sp = FreeSpawnPoint();
		if (sp == -1) {
			return;
		}
		Employee stats = employeesStats[index];
		GameObject gameObj = FindEmployeeAvatar(stats.avatarName);
		GameObject employeeInstance = Instantiate(gameObj, mng.spawnPoints[sp].position + gameObj.transform.position, mng.spawnPoints[0].rotation) as GameObject;
		employeeInstance.transform.parent = mng.activeStation.FindChild("Employees").transform;
		EmployeeController empScript = employeeInstance.GetComponent<EmployeeController>();
		empScript.SetStats(stats);
		empScript.currentType = mng.spawnPoints[sp].GetComponent<EmployeeSP>().eType;
		if (empScript.currentType == EmployeeController.employeeType.Cashier) {
			mng.stationCashierScript.cashierEmp = empScript;
		}
		stats.spawnPoint = sp;
		stats.unassigned = false;
		employees[index] = empScript;
	}

	/// <summary>Takes the employee off the station; a running course is lost. The caller destroys the avatar.</summary>
	public void Unassign(Employee e) {
		int i = employeesStats.IndexOf(e);
		e.unassigned = true;
		e.spawnPoint = -1;
		e.onTraining = false;
		if (employees[i] != null && mng.stationCashierScript.cashierEmp == employees[i]) {
			mng.stationCashierScript.cashierEmp = null;
		}
		employees[i] = null;
	}

	/// <summary>Drops the employee from both lists. The caller destroys the avatar.</summary>
	public void Fire(Employee e) {
		int i = employeesStats.IndexOf(e);
		if (employees[i] != null && mng.stationCashierScript.cashierEmp == employees[i]) {
			mng.stationCashierScript.cashierEmp = null;
		}
		employees.RemoveAt(i);
		employeesStats.RemoveAt(i);
	}

	/// <summary>Adds the employee and places them at the station when a spawn point is free.</summary>
	public void Hire(Employee e) {
		employeesStats.Add(e);
		employees.Add(null);
		if (AvailableSpace()) {
			Assign(employeesStats.Count - 1);
		}
		mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.HireEmployee, 1);
	}

	public void showCourses(EmployeeController c) {
		mng.activeScreen = Enumerators.overScreen.Courses;
		mng.trainingScreen.SetActive(true);
		mng.trainingScreen.GetComponent<TrainingController>().CreateItems(c);
	}

	/// <summary>
	/// Candidates for an interview. type 0 looks for baristas, 1 for service staff; each budget step
	/// (slider value 0..10) adds 6 points to that main stat and 3 to the others, and one more
	/// candidate every 4 steps. Salary (thousands a month) is the stat total / 100, cut to 0.1.
	/// </summary>
	public static List<Employee> GenerateEmployees(int type, int budget) {
		List<Employee> list = new List<Employee>();
		int count = 2 + budget / 4;
		for (int i = 0; i < count; i++) {
			Employee e = new Employee();
			e.name = AssetManager.GetName(Random.Range(0, 2));
			e.avatarName = avatarNames[Random.Range(0, avatarNames.Length)];
			int main = Random.Range(5, 15) + budget * 6;
			int other = Random.Range(3, 10) + budget * 3;
			e.barista = type == 0 ? main : other;
			e.service = type == 0 ? other : main;
			e.speed = Random.Range(3, 10) + budget * 3;
			e.level = Level(e);
			e.salary = Mathf.Floor((e.barista + e.service + e.speed) / 10f) / 10f;
			e.unassigned = true;
			list.Add(e);
		}
		return list;
	}

	/// <summary>One level per 200 stat points, starting at 1 (the training bar shows the total % 200).</summary>
	static int Level(Employee e) {
		return 1 + (e.barista + e.service + e.speed) / 200;
	}

	/// <summary>Adds the gains and raises the level, with a popup on a level up.</summary>
	public static void UpdateStats(Employee stats, int barista, int service, int speed, PopupsManager popups) {
		stats.barista += barista;
		stats.service += service;
		stats.speed += speed;
		if (Level(stats) > stats.level) {
			stats.level = Level(stats);
			popups.AddPopup("Level Up", stats.name + " reached level " + stats.level + "!");
		}
	}
}
