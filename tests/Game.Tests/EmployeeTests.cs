// Staff: hire from interviews, assign/unassign/fire from the cards and the in-world menu, training (JOBS.md J26-J28).
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

public class EmployeeTests
{
	/// <summary>
	/// Opens the Store on its employees tab, then calls the action on the controls of the k-th
	/// employee card; the #k suffix picks that card among the clones.
	/// </summary>
	static void Card(int k, string action)
	{
		Cmd("call Store Store Show");
		Cmd("call Store/Tabs/TabEmployees Tab SelectTab");
		Cmd("call Store/Content/Employees/EmployeeControlsUI(Clone)#" + k + "/Controls EmployeeControlsUI " + action);
	}

	/// <summary>Time runs; the pointer goes on the employee's avatar and clicks: the context menu opens.</summary>
	static void ContextMenu(EmployeeController e)
	{
		Cmd("call Store Store Hide");
		Cmd("call MainUI MainUIController Play");
		Cmd("point " + e.name);
		Cmd("click");
		// The click puts the button down in one frame and up in the next, so this short wait lets
		// the click reach the avatar before the menu is checked.
		Cmd("wait 0.1");
	}

	/// <summary>
	/// Looked up by name on each use, so it is the Manager of whatever scene is current.
	/// </summary>
	static Manager Mng { get { return Get<Manager>("Manager"); } }

	[Fact]
	public void J26_InterviewForABudgetThenHireOne()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Cmd("call Store Store showEmployeeSearch");
		// The budget slider goes to 1, and the interview is paid from the start money, which
		// leaves 10000.
		Cmd("set Hire/Step1/Budget Slider value 1");
		Cmd("call Hire HireController Interview");
		Assert.Equal(10000, Mng.money);
		// The first line of the candidates screen is that candidate's name, and the hired employee
		// must carry it.
		string first = Screen("Hire/Step2").Split('\n')[0];
		Cmd("call Hire HireController Hire");
		Assert.Equal(first, em.employeesStats.Single().name);
		Transform avatar = em.employees.Single().transform;
		// A new hire's avatar is placed under the station's Employees object and starts at the
		// first spawn point.
		Assert.Equal(Mng.activeStation.FindChild("Employees"), avatar.parent);
		Assert.Equal(Mng.spawnPoints[0].position, avatar.position);
		Card(0, "Activate");
		Assert.StartsWith(first + "\nLevel 1\n", Screen("Store/Content/Employees"));
		Assert.Contains("Working", Screen("Store/Content/Employees"));
	}

	[Fact]
	public void J27_AssignUnassignFireFromCardsAndContextMenu_SalariesAtMonthEnd()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Hire(2);
		EmployeeManager.Employee a = em.employeesStats[0], b = em.employeesStats[1];
		GameObject avatarA = em.employees[0].gameObject;
		// Unassigning asks for confirmation; after Ok the stats stay in the list but the avatar is
		// destroyed.
		Card(0, "Unassign");
		Ok();
		Assert.True(a.unassigned);
		Assert.True(avatarA == null);
		Assert.Equal("Unassigned", Screen("Store/Content/Employees/EmployeeControlsUI(Clone)#0/State"));
		Card(0, "Assign");
		Assert.False(a.unassigned);
		// The second employee is still assigned, so its avatar can be clicked for the context
		// menu.
		ContextMenu(em.employees[1]);
		Assert.True(Commands.Find("EmployeeContextMenu").activeSelf);
		Cmd("call EmployeeContextMenu EmployeeContextMenuUI Fire");
		Ok();
		Assert.Equal(new[] { a }, em.employeesStats);
		Assert.DoesNotContain(b, em.employees.Select(e => e.stats));
		Cmd("point none");
		float money = Mng.money;
		// Time runs until money drops at month end; salaries are in thousands, so only the
		// employee still on staff is paid, a.salary * 1000.
		RunUntil(() => Mng.money < money, 200);
		Assert.Equal(a.salary * 1000, Mng.lastMonthStatus.salaryCost);
	}

	[Fact]
	public void J28_TrainFromTheContextMenu_StatsRiseAfterTheCourse_LevelUpPopupWithoutEffect()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Hire();
		EmployeeManager.Employee e = em.employeesStats[0];
		// Sets barista so that the three stats add up to 195; the course then adds 5 + 2 + 1 = 8,
		// which gives the 203 checked after it.
		e.barista = 195 - e.service - e.speed;
		ContextMenu(em.employees[0]);
		Cmd("call EmployeeContextMenu EmployeeContextMenuUI Train");
		Assert.StartsWith("Latte Art 101\n+5\n+2\n+1\n$3000\nLv. 1\n", Screen("Training/Courses"));
		Cmd("call Training/Courses/Panel/CourseControllerUI(Clone)#0 CourseControllerUI Train");
		// The course costs $3000, so 30000 falls to 27000.
		Assert.Equal(27000, Mng.money);
		Cmd("wait 61");
		Assert.Equal(203, e.barista + e.service + e.speed);
		Assert.Equal(2, e.level);
		Assert.Contains("Level Up", Screen("Popups"));
		// no dialog ends a popup's effect, so the level-up starts none
		Assert.False(Commands.Find("Game Camera/LevelUp").activeSelf);
	}

	[Fact]
	public void CandidatesFollowTypeAndBudget()
	{
		Init();
		AssetManager.LoadCatalogue();
		// The first argument picks the kind of candidate (0 gives baristas, 1 waiters) and the
		// second the budget; budget 0 gives fewer and weaker waiters than budget 10.
		var baristas = EmployeeManager.GenerateEmployees(0, 10);
		var waiters = EmployeeManager.GenerateEmployees(1, 10);
		var cheap = EmployeeManager.GenerateEmployees(1, 0);
		Assert.All(baristas, c => Assert.True(c.barista > c.service));
		Assert.All(waiters, c => Assert.True(c.service > c.barista && c.service > cheap.Max(x => x.service)));
		Assert.True(waiters.Count > cheap.Count);
	}

	[Fact]
	public void FullStationLeavesANewHireUnassigned()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Hire(3);
		// The station takes two employees, so the third hire stays unassigned and has no avatar.
		Assert.True(em.employeesStats[2].unassigned);
		// employees keeps a null slot for an unassigned hire, so its indexes match employeesStats.
		Assert.Null(em.employees[2]);
		Assert.Equal(2, Mng.activeStation.FindChild("Employees").childCount);
	}

	[Fact]
	public void FiringKeepsTheTwoListsAligned()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Hire(3);
		Card(0, "Fire");
		Ok();
		Assert.Equal(2, em.employees.Count);
		// After the first employee is fired, both lists shift together: index 0 holds the former
		// second hire, and index 1 keeps the unassigned third hire's null.
		Assert.Same(em.employeesStats[0], em.employees[0].stats);
		Assert.Null(em.employees[1]);
	}

	[Fact]
	public void TheCashierEmployeeIsTheCashiersCashierEmp()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Hire(2);
		Cashier cashier = Mng.stationCashierScript;
		// The first assigned employee works the Cashier and the second is the brewer; unassigning
		// the cashier clears cashierEmp, and assigning again restores it.
		Assert.Same(em.employees[0], cashier.cashierEmp);
		Card(0, "Unassign");
		Ok();
		Assert.Null(cashier.cashierEmp);
		Card(0, "Assign");
		Assert.Same(em.employees[0], cashier.cashierEmp);
		Assert.Equal(EmployeeController.employeeType.Brewer, em.employees[1].currentType);
	}

	[Fact]
	public void ACourseFinishesOnlyAfterItsTime()
	{
		EmployeeManager em = Shop(station: true).employeeMng;
		Hire();
		EmployeeManager.Employee e = em.employeesStats[0];
		int barista = e.barista;
		Card(0, "Train");
		Cmd("call Training/Courses/Panel/CourseControllerUI(Clone)#1 CourseControllerUI Train");
		// Five seconds pass with the Training screen open, then 59 more of play; the stat must not
		// change during these.
		Cmd("wait 5");
		Assert.Equal(barista, e.barista);
		Cmd("call Training TrainingController Close");
		Cmd("call MainUI MainUIController Play");
		Cmd("wait 59");
		Assert.True(e.onTraining);
		Assert.Equal(barista, e.barista);
		// Two more seconds end the course, and barista rises by one.
		Cmd("wait 2");
		Assert.Equal(barista + 1, e.barista);
	}
}
