// The tutorial, time and month-end expenses, reports, speed and pause, save and load, exit, bankruptcy and the camera
// (JOBS.md J8, J30, J31, J39-J43).
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

/// <summary>
/// Each test builds its shop from scratch through TestKit, and the assembly turns off xunit
/// parallelization, so tests may change PlayerPrefs, Time.timeScale and scene state without
/// disturbing one another.
/// </summary>
public class TimeSaveTests
{
	/// <summary>The store closed, time running at the fastest speed.</summary>
	const string Fast = "call Store Store Hide;call MainUI MainUIController Play;key Alpha3";

	/// <summary>Runs the commands of a ';'-separated list.</summary>
	static void Cmds(string list) { foreach (string c in list.Split(';')) Cmd(c); }

	/// <summary>Level 2 from a reputation gain (its two dialogs dismissed), then the first basic campaign bought in the Manager menu.</summary>
	static void Campaign()
	{
		// Cmds splits on ';', so each concatenated piece starts with ';' to stay a separate
		// command.
		Cmds("call Manager Manager ModifyRep 1000;call Manager NotificationScreen ClickPrimary;call Manager NotificationScreen ClickPrimary;call MainUI MainUIController ShowManager"
			+ ";call ManagerMenu/Sections ManagerSectionController ShowMarketing;call ManagerMenu/Marketing MarketingMenuController ShowBasic"
			+ ";call MarketingControllerUI(Clone)#0 MarketingControllerUI Buy");
	}

	/// <summary>
	/// Calls StandIn.Frame n times with the same length, with no done-check or timeout as RunUntil
	/// has; J40 uses it to step across the 900 s autosave point.
	/// </summary>
	static void Frames(int n, float seconds) { for (int i = 0; i < n; i++) StandIn.Frame(seconds); }

	[Fact]
	public void J8_TutorialGuidesEachStepUntilTheShopOpens()
	{
		// EnterGame leaves the tutorial running, unlike Shop, which dismisses it.
		Manager mng = EnterGame();
		const string ok = "call Manager NotificationScreen ClickPrimary";
		// Step i must move the conversation index from i to i + 1. The null entries at 4, 8, 10
		// and 12 are run by helper calls in the loop, and entries joined with ';' run as several
		// commands. There are 25 steps.
		string[] steps = { ok, ok, ok, "call Store/Tabs/TabStations Tab SelectTab", null, ok, ok, "call Store/Tabs/TabEmployees Tab SelectTab", null,
			"call Store/Tabs/TabMachines Tab SelectTab", null, "call Store/Tabs/TabDrinks Tab SelectTab", null, ok, "call MainUI MainUIController ShowManager",
			"call ManagerMenu/MenuSupply MenuAndSupplyController GoToScreen Supply", "call ManagerMenu/MenuSupply/Supply SupplyMenuController OrderCoffee",
			"call BeanControllerUI(Clone)#0 BeanControllerUI BuyCoffee 0", ok + ";wait 0.5", "call BatchControllerUI(Clone) BatchControllerUI Assign", ok,
			"call AssignMachineControllerUI(Clone) AssignMachineControllerUI Assign", ok + ";wait 0.1", "call AirpotControllerUI(Clone)#0 AirpotControllerUI Unselected",
			"call BrewerMenu BrewingController Brew" };
		Assert.StartsWith("Hello entrepreneur", Screen("Dialog/Content/Message"));
		RectTransform panel = Get<RectTransform>("Dialog/Content");
		Cmd("wait 0.2");
		// After the 0.2 s wait, the panel's bottom edge (centre y minus half its height) must sit
		// at 234.
		Assert.Equal(234, panel.anchoredPosition.y - panel.sizeDelta.y / 2);
		for (int i = 0; i < steps.Length; i++)
		{
			if (i == 4) { Buy("Stations", 0); Drop(4.5f, 2.5f); }
			else if (i == 8) Hire();
			else if (i == 10) BuyMachines(0, 1, 2);
			else if (i == 12) Buy("Drinks", 0);
			else Cmds(steps[i]);
			// Checking after every step shows that each action advances the tutorial exactly one
			// conversation, never skipping one or stalling.
			Assert.Equal(i + 1, mng.notificationMng.conversationIdx);
		}
		Assert.StartsWith("Awesome we have fresh coffee", Screen("Dialog/Content/Message"));
		Cmd("call MainUI MainUIController Open");
		Assert.False(mng.onTutorial || mng.showTutorial || mng.savingMng.activeCoffeeShop.showTutorial);
		Assert.True(mng.open && mng.timeRunning);
		Assert.False(Commands.Find("Dialog").activeSelf);
		// The tutorial's brew filled the airpot, and the HUD shows its 20 cups.
		Assert.Equal("20", Screen("MainUI/Top/AirpotsCount"));
	}

	[Fact]
	public void J30_WeeksMonthsSeasonsAndYearsPass_MonthEndTakesExactlyItsExpenses()
	{
		Manager mng = Shop(station: true);
		Buy("Machines", 0);
		Hire();
		Cmds(Fast);
		// Salary is multiplied by 1000 to match money's scale; money and expenses are captured
		// before the month ends.
		float salaries = mng.employeeMng.employeesStats.Sum(s => s.salary) * 1000, money = mng.money, spent = mng.monthStatus.expenses;
		// At the fastest speed, 15 s takes the date from week 1 to week 2.
		Cmd("wait 15");
		Assert.Equal("Y1 M1 W2", Screen("MainUI/Top/Date"));
		RunUntil(() => mng.month == 2, 60);
		// The month end takes exactly salaries plus 100 plus 1000, and nothing else.
		Assert.Equal(money - salaries - 100 - 1000, mng.money);
		Assert.Equal((salaries, 1100f, spent + salaries + 1100), (mng.lastMonthStatus.salaryCost, mng.lastMonthStatus.maintenanceCost, mng.lastMonthStatus.expenses));
		Assert.Equal(0, mng.monthStatus.expenses);
		Assert.Equal(Enumerators.Seasons.Spring, mng.currentSeason);
		Assert.Equal("Change of Season\nChange of Season\nSpring is here!", Screen("Popups/SmallPopup"));
		// Jumping to month 12, week 4 makes the next week roll over the year; month 1 is winter
		// and month 2 spring.
		Cmds("set Manager Manager month 12;set Manager Manager week 4");
		RunUntil(() => mng.year == 2, 20);
		Assert.Equal(("Y2 M1 W1", Enumerators.Seasons.Winter), (Screen("MainUI/Top/Date"), mng.currentSeason));
	}

	[Fact]
	public void J31_ReportsShowTheTotalsAndTheCurrentAndLastMonth()
	{
		Manager mng = Shop();
		Buy("Drinks", 0);
		Cmds(Fast);
		RunUntil(() => mng.month == 2, 70);
		Campaign();
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowReports");
		// Cash starts at 40000. Last month's 1500 is 1000 plus the drink's 500, and the campaign's
		// 2000 falls in the current month, so cash is 40000 − 1500 − 2000 = 36500.
		Assert.Equal("+$0\n-$2000\n-$2000\n+$0\n-$1500\n-$1500\n0\n0\n0\n$36500\n-$1500", Screen("ManagerMenu/Reports"));
		Cmd("call ManagerMenu/Reports ReportsMenuController ShowDetail 0");
		Assert.Equal("Current Month\n+$0\n-$0\n-$0\n-$0\n-$0\n-$0\n-$0\n-$0\n-$2000\n-$2000\n-$2000", Screen("ManagerMenu/Reports"));
		Cmds("call ManagerMenu/Reports ReportsMenuController Back;call ManagerMenu/Reports ReportsMenuController ShowDetail 1");
		Assert.Equal("Last Month\n+$0\n-$1000\n-$0\n-$500\n-$0\n-$0\n-$0\n-$0\n-$0\n-$1500\n-$1500", Screen("ManagerMenu/Reports"));
	}

	[Fact]
	public void J39_HudButtonsAndKeysSetTheSpeedAndPauseFreezesCustomersAndStaff()
	{
		Manager mng = Shop(station: true);
		Buy("Drinks", 0);
		Hire();
		Cmds("call Store Store Hide;call MainUI MainUIController Open;call MainUI MainUIController Play");
		RunUntil(() => GameObject.FindGameObjectWithTag("Client") != null, 20);
		Cmd("wait 0.5");
		Client c = GameObject.FindGameObjectWithTag("Client").GetComponent<Client>();
		Cmds("key Alpha3;call MainUI MainUIController Pause");
		Vector3 at = c.transform.position;
		Cmd("wait 2");
		// Pause stops time while leaving timeScale at 1. The customer instead freezes through its
		// disabled AI and paused animation, so its position stays the same over the 2 s.
		Assert.Equal((false, 1f, at), (mng.timeRunning, Time.timeScale, c.transform.position));
		Assert.False(c.ai.enabled);
		Assert.True(c.GetComponentInChildren<PauseMecanim>().Pause && mng.employeeMng.employees[0].GetComponentInChildren<PauseMecanim>().Pause);
		Assert.Equal(">", Screen("MainUI/Top/Time"));
		Cmd("call MainUI MainUIController Play");
		Assert.Equal((true, 3f, ">>>"), (mng.timeRunning, Time.timeScale, Screen("MainUI/Top/Time")));
		Assert.True(c.ai.enabled && !c.GetComponentInChildren<PauseMecanim>().Pause);
		// Space toggles pause, and resuming keeps speed 3.
		Cmd("key Space");
		Assert.Equal((false, 1f), (mng.timeRunning, Time.timeScale));
		Cmd("key Space");
		Assert.Equal((true, 3f), (mng.timeRunning, Time.timeScale));
		Cmd("key Alpha2");
		Assert.Equal(">>", Screen("MainUI/Top/Time"));
		Cmd("key Alpha1");
		Assert.Equal(1f, Time.timeScale);
		// ChangeTime steps the speed from 1 to 2.
		Cmd("call MainUI MainUIController ChangeTime");
		Assert.Equal(2f, Time.timeScale);
	}

	[Fact]
	public void J40_SaveByHandAndAutosaveAfter900sOnceTheUiIsFree()
	{
		Manager mng = Shop();
		Buy("Drinks", 0);
		// The manual save holds 40000 minus the first drink's 500.
		Cmds("call Store Store Hide;call MainUI MainUIController Save");
		Assert.Contains("<money>39500</money>", PlayerPrefs.GetString("Saves"));
		// Drink 1 costs 1500, bringing cash to 38000, which is not saved yet.
		Buy("Drinks", 1);
		Cmds("call Store Store Hide;call MainUI MainUIController Pause");
		// Even while paused, 880 s of frames give no autosave, as the profile still holds 39500.
		Frames(880, 1f);
		Assert.Equal(39500, mng.savingMng.activeProfile.money);
		Cmd("call MainUI MainUIController Exit");
		// These frames pass 900 s, yet the open exit dialog holds the autosave back.
		Frames(30, 1f);
		Assert.Equal(39500, mng.savingMng.activeProfile.money);
		// Closing the dialog with its secondary button frees the UI, and the pending autosave
		// writes 38000.
		Cmd("call Manager NotificationScreen ClickSecondary");
		Assert.Contains("<money>38000</money>", PlayerPrefs.GetString("Saves"));
	}

	/// <summary>What the shop holds: cash, level, rep, placed items and free tables, machines and their coffee, staff, menus, stock,
	/// campaigns, missions, customers and the till line, food on display (changing numbers rounded).</summary>
	static string Held(Manager m)
	{
		// all joins any sequence with commas, and at gives a name followed by x:z. Freshness and
		// campaign time are rounded so that small drift does not break the equality in J41.
		System.Func<System.Collections.IEnumerable, string> all = l => string.Join(",", l.Cast<object>());
		System.Func<Component, string> at = c => c.name + c.transform.position.x + ":" + c.transform.position.z;
		return string.Join("\n", m.money, m.currentLevel, m.repProgress, all(Object.FindObjectsOfType<DragObject>().Select(at)), all(m.tables.Select(t => t.GetComponentInChildren<Table>().available)),
			all(m.availableMachines.Select(x => x.assetId)), all(m.stationConfig.airpotControllers.Select(a => a.remainingCoffee + "/" + System.Math.Round(a.freshness))),
			all(m.stationConfig.brewerControllers.Select(a => a.activeBean.bean.name)), all(m.employeeMng.employees.Select(e => e.stats.name + at(e) + e.currentType)),
			all(m.menuDrinks.Select(d => d.assetId)), all(m.availableBatches.Select(b => b.cups + "/" + System.Math.Round(b.freshness))), all(m.foodOrders.Select(b => b.servings)),
			all(m.basicMarketing.Select(c => c.active + "/" + System.Math.Round(c.remainingTime))), all(m.activeMissions.SelectMany(x => x.objectives).Select(b => b.completed)),
			all(GameObject.FindGameObjectsWithTag("Client").Select(g => g.GetComponent<Client>()).Select(c => c.name + c.currentState + c.holdingItem)),
			all(m.stationCashierScript.clients.Select(c => c.name)), all(m.foodSlots.Select(f => f.slot + f.food.assetId)), Commands.Find("FoodSlot1").transform.childCount);
	}

	[Fact]
	public void J41_ExitToTheMenuWithoutSaving_TheSameSlotLoadsTheSavedShop()
	{
		Manager mng = Shop(station: true);
		Cmd("call MainUI MainUIController SetEdit");
		Place(0, 2.5f, 5.5f); Place(2, 1.5f, 5.5f);
		Cmd("call MainUI MainUIController SetNormal");
		BuyMachines(0, 1, 2); Buy("Drinks", 0); Buy("Food", 0);
		Hire();
		Cmd("call Store Store Hide");
		BrewerBeans();
		Order("Food", 0);
		Cmd("call ManagerMenu ManagerMenuController Close");
		OpenBrewer();
		Cmds("call AirpotControllerUI(Clone)#0 AirpotControllerUI Unselected;call BrewerMenu BrewingController Brew;call BrewerMenu BrewingController Close;wait 31");
		StockSlot(1);
		Cmds("call MainUI MainUIController CloseFoodManager;wait 0.5");
		Campaign();
		Cmds("call ManagerMenu ManagerMenuController Close;call MainUI MainUIController Open;wait 20");
		Cmds("call MainUI MainUIController Pause;call MainUI MainUIController Save");
		// The snapshot is taken with time paused, right after the save, so it matches what was
		// written.
		string held = Held(mng);
		// A purchase after the save must not survive the exit and reload.
		Buy("Items", 4);
		Cmds("call Store Store Hide;call MainUI MainUIController Exit");
		Assert.Equal("Exit to main menu? Progress not saved will be lost.", Screen("Dialog/Content/Message"));
		Ok();
		RunUntil(() => StandIn.SceneName == "StartScreen");
		Cmd("wait 1");
		// The same slot is loaded again in a newly loaded game scene, so mng is the new Manager.
		mng = LoadSlot();
		Assert.Equal(held, Held(mng));
		Assert.False(mng.onTutorial || Commands.Find("Dialog").activeSelf);
	}

	[Fact]
	public void J42_BelowTheLimitIsGameOver_RevertLoadsTheSaveAndExitGoesToTheMenu()
	{
		Manager mng = Shop();
		// After saving at 40000, removing 50000 leaves −10000, which is still allowed.
		Cmds("call MainUI MainUIController Save;call Manager Manager RemoveMoney 50000 false Misc;wait 1");
		Assert.Equal(Enumerators.overScreen.None, mng.activeScreen);
		// Another 0.5 takes cash to −10000.5, past the limit, so the game is over and time stops.
		Cmd("call Manager Manager RemoveMoney 0.5 false Misc");
		Assert.Equal((Enumerators.overScreen.Gameover, false), (mng.activeScreen, mng.timeRunning));
		// Reverting reloads the game scene, so WaitForGame must fetch the new Manager before the
		// saved 40000 can be read.
		Cmds("gui Revert to last\\nSave;wait 1");
		mng = WaitForGame();
		Assert.Equal(40000, mng.money);
		// 40000 − 50001 = −10001 is past the limit again, and this time the dialog's exit button
		// leads to the start screen.
		Cmds("call Manager Manager RemoveMoney 50001 false Misc;gui Exit to Menu");
		RunUntil(() => StandIn.SceneName == "StartScreen");
	}

	[Fact]
	public void J43_CameraZoomsAndPansOnlyWhenNotFixed()
	{
		Shop();
		Cmd("call Store Store Hide");
		Transform cam = GameObject.Find("Game Camera").transform;
		Vector3 p = cam.position;
		// With the fixed camera, which is on when the shop opens, neither a pan key nor the scroll
		// wheel moves it.
		Cmds("key D;scroll 1;wait 1");
		Assert.Equal(p, cam.position);
		Cmds("set MainUI/Bottom/CameraMode Toggle isOn false;call MainUI MainUIController SetFixedCamera;scroll 1;wait 1");
		// along the camera's view, pitched 45 degrees down
		Assert.Equal(p.z + 10 * Mathf.Sin(Mathf.PI / 4), cam.position.z, 1);
		// One scroll step moves 10 units along the view, so z rises and y falls by 10 · sin 45° ≈
		// 7.07.
		Assert.Equal(p.y - 10 * Mathf.Sin(Mathf.PI / 4), cam.position.y, 1);
		Cmd("key D");
		// One frame of D moves x by 5/30 ≈ 0.167, which is 5 units a second at 30 frames.
		Assert.Equal(p.x + 5 / 30f, cam.position.x, 3);
		// With the pointer far to the right for 5 s, x would move 25 at that speed, yet it ends at
		// p.x + 10, so panning stops at a bound.
		Cmds("point Grid 100 0 0;wait 5");
		Assert.Equal(p.x + 10, cam.position.x, 0);
	}

	[Fact]
	public void SavesAreReadAndWrittenBackUnchanged()
	{
		Shop(station: true);
		Buy("Machines", 1);
		Hire();
		Cmds("call MainUI MainUIController Save");
		string saves = PlayerPrefs.GetString("Saves");
		// The game restarts on the same saves file, so the profile system reads back what was just
		// saved.
		Start(keepSaves: true);
		Get<SavingSystem>("ProfileSystem").SaveProfile();
		// Writing the profile straight back must reproduce the saved text exactly, so reading then
		// writing the save loses and changes nothing.
		Assert.Equal(saves, PlayerPrefs.GetString("Saves"));
	}
}
