/*
 * Shows one employee's stats and a scrollable list of training courses, and keeps both current
 * every frame. CreateItems stores the employee, rebuilds one slot per course in the manager's list
 * and records each slot's Train button. Update then calls UpdateStats, which refreshes the texts,
 * bar charts and active-course view and switches those buttons on or off. Closing is deferred:
 * Close, or the manager's active screen leaving Courses, sets a flag. The next Update acts on it
 * by clearing the button list, hiding the canvas and deactivating the object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrainingController : MonoBehaviour {

	public GameObject itemsPanel;
	public GameObject coursePrefab;
	public Transform scrollbar;

	private Manager mng;
	private EmployeeController employeeRef;

	public Text nameText;
	public Text levelText;
	public Text baristaText;
	public Text serviceText;
	public Text speedText;
	public Text salaryText;
	public GameObject noTraining;
	public GameObject activeTraining;
	public Text activeTrainingName;
	public Text activeTrainingTime;
	public RectTransform activeTrainingProgress;

	public RectTransform chart1;
	public RectTransform chart2;
	public RectTransform chart3;

	/// <summary>
	/// -1 means the panel's designed height has not been read yet. The first CreateItems caches it
	/// so later rebuilds never shrink the panel below it.
	/// </summary>
	private float originalItemsPanelHeight = -1;

	private bool close;

	public CanvasGroup canvas;

	public RectTransform progress;

	/// <summary>
	/// CreateSlot fills this in course order, so index i matches mng.employeeMng.courses[i] in
	/// UpdateStats.
	/// </summary>
	private List<Button> coursesTrainButtons = new List<Button>();

	// Use this for initialization
	void Start () {
		GetManager();
	}
	
	// Update is called once per frame
	void Update () {
		if (mng && employeeRef){
			UpdateStats();
		}

		//Close popup if manager is somehow not Courses
		if (mng.activeScreen != Enumerators.overScreen.Courses){
			close = true;
		}

		//Remove from list if closed popup
		if (close){
			coursesTrainButtons.Clear();

			close = false;
			canvas.alpha = 0;
			gameObject.SetActive(false);

			// The screen is reset only while it still belongs to this popup, so another popup that
			// has taken over keeps its state.
			if (mng.activeScreen == Enumerators.overScreen.Courses){
				mng.activeScreen = Enumerators.overScreen.None;
			}
		}
	}

	/// <summary>
	/// Gets the manager from the cene.
	/// </summary>
	void GetManager(){
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	/// <summary>
	/// Creates the items in the upgrates panel.
	/// </summary>
	public void CreateItems(EmployeeController employee){
		if (!mng){
			GetManager();
		}

		employeeRef = employee;
		nameText.text = employeeRef.stats.name;
		UpdateStats();

		if (originalItemsPanelHeight == -1f){
			originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;
		}

		//Destroy all children first
		foreach (Transform child in itemsPanel.transform){
			Destroy(child.gameObject);
		}

		//Resize panel depending on items (110 is slot height)
		float tmpHeight = mng.employeeMng.courses.Count*110;
		itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(
			itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(tmpHeight, originalItemsPanelHeight));

		//Activate scrollbar if necessary
		if (tmpHeight > originalItemsPanelHeight){
			scrollbar.gameObject.SetActive(true);
			scrollbar.GetComponent<Scrollbar>().value = 1f;
		}
		else{
			scrollbar.gameObject.SetActive(false);
		}

		float offsetTo = 0;

		//Create items
		for (int i = 0; i < mng.employeeMng.courses.Count; i++){
			CreateSlot(mng.employeeMng.courses[i], i, offsetTo);
			offsetTo += 110;
		}
	}

	/// <summary>
	/// Creates a slot for each course.
	/// </summary>
	/// <param name="course">Course.</param>
	private void CreateSlot(EmployeeManager.Course course, int index, float offset){
		GameObject tmpSlot = Instantiate(coursePrefab);
		CourseControllerUI courseUI = tmpSlot.GetComponent<CourseControllerUI>();
		courseUI.employeeRef = employeeRef;
		courseUI.course = course;


		tmpSlot.transform.FindChild("Name").GetComponent<Text>().text = course.name;
		tmpSlot.transform.FindChild("Barista").GetComponent<Text>().text = "+" + course.barista;
		tmpSlot.transform.FindChild("Service").GetComponent<Text>().text = "+" + course.service;
		tmpSlot.transform.FindChild("Speed").GetComponent<Text>().text = "+" + course.speed;
		tmpSlot.transform.FindChild("Cost").GetComponent<Text>().text = "$" + course.cost;
		tmpSlot.transform.FindChild("Level").FindChild("Text").GetComponent<Text>().text = "Lv. " + course.level;
		

		tmpSlot.transform.SetParent(itemsPanel.transform, false);
		// Anchors the slot to the top edge at its offset with height 100, which leaves a 10-unit
		// gap before the next slot 110 further down.
		tmpSlot.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 100);

		//Check buttons states
		Button tmpBtn = tmpSlot.transform.FindChild("Train").GetComponent<Button>();
		// Training is blocked while the employee already has a course, or when the course level is
		// above the employee's level.
		if (employeeRef.currentCourse != null || (employeeRef.currentCourse != null && employeeRef.currentCourse.name != string.Empty) || 
		    course.level > employeeRef.stats.level){
			tmpBtn.interactable = false;
		}
		//Add to list
		coursesTrainButtons.Add(tmpBtn);

	}

	/// <summary>
	/// Updates the stats.
	/// </summary>
	void UpdateStats(){
		levelText.text = "Level " + employeeRef.stats.level;

		// Progress wraps every 200 combined stat points and is scaled by 0.9. A total of 250 gives
		// 50, so the bar is 45 wide.
		int val = (employeeRef.stats.barista + employeeRef.stats.speed + employeeRef.stats.service) % 200;
		progress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, val*0.9f);

		baristaText.text = employeeRef.stats.barista.ToString();
		serviceText.text = employeeRef.stats.service.ToString();
		speedText.text = employeeRef.stats.speed.ToString();
		salaryText.text = CommonHelpers.FormatSalary(employeeRef.stats.salary);

		if (employeeRef.currentCourse != null || (employeeRef.currentCourse != null && employeeRef.currentCourse.name != string.Empty)){
			// The first button's state serves as a marker, so the loop runs only while the buttons
			// still need switching off.
			if (coursesTrainButtons.Count > 0 && coursesTrainButtons[0].interactable){
				for (int j = 0; j < coursesTrainButtons.Count; j++){
					coursesTrainButtons[j].interactable = false;
				}
			}

			noTraining.SetActive(false);
			activeTraining.SetActive(true);
			activeTrainingName.text = employeeRef.currentCourse.name;
			activeTrainingTime.text = (int)employeeRef.trainingTime + "s";
			// The bar fills 200 units as the remaining time counts down. With a start of 60 and 15
			// remaining, it is 45/60 of 200, which is 150.
			activeTrainingProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (employeeRef.startCourseTime - employeeRef.trainingTime)/employeeRef.startCourseTime * 200);
		}
		else{
			noTraining.SetActive(true);
			activeTraining.SetActive(false);
			// Only courses at or below the employee's level are re-enabled; the rest stay
			// disabled.
			if (coursesTrainButtons.Count > 0 && !coursesTrainButtons[0].interactable){
				for (int i = 0; i < coursesTrainButtons.Count; i++){
					if (mng.employeeMng.courses[i].level <= employeeRef.stats.level){
						coursesTrainButtons[i].interactable = true;
					}
				}
			}
		}

		// The charts scale to the largest stat, which gets a height of 180. Barista 40, service 20
		// and speed 10 give heights of 180, 90 and 45.
		int max = Mathf.Max(new int[]{employeeRef.stats.barista, employeeRef.stats.service, employeeRef.stats.speed});
		float tmp1 = (float)employeeRef.stats.barista / max * 180;
		float tmp2 = (float)employeeRef.stats.service / max * 180;
		float tmp3 = (float)employeeRef.stats.speed / max * 180;

		chart1.sizeDelta = new Vector2(30, tmp1);
		chart2.sizeDelta = new Vector2(30, tmp2);
		chart3.sizeDelta = new Vector2(30, tmp3);
	}

	/// <summary>
	/// Closes the popup
	/// </summary>
	public void Close(){
		close = true;
	}
}
