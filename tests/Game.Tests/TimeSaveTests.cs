// Time, reports, speed and pause, save and load, exit, bankruptcy, camera and the tutorial (JOBS.md J8, J30, J31, J39-J43).
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static TestKit;

public class TimeSaveTests
{
	readonly ITestOutputHelper o;
	public TimeSaveTests(ITestOutputHelper o) { this.o = o; }

	static Manager Shop()
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		Cmd("call Store/Tabs/TabStations Tab SelectTab");
		Cmd("call Store/Content/Stations/StoreSlot(Clone)#0 StoreSlot Click");
		Cmd("call Store/Detail/Buy BuyItem Buy");
		Cmd("wait 0.5");
		Cmd("point Grid 4.5 0 2.5");
		Cmd("click");
		Cmd("gui OK");
		Cmd("call MainUI MainUIController SetNormal");
		return mng;
	}

	static void Buy(string tab, int k)
	{
		Cmd("call Store/Tabs/Tab" + tab + " Tab SelectTab");
		Cmd("call Store/Content/" + tab + "/" + (tab == "Drinks" ? "StoreSlotCoffee" : "StoreSlot") + "(Clone)#" + k + " StoreSlot Click");
		Cmd("call Store/Detail/Buy BuyItem Buy");
	}

	static void Drop(float x, float z)
	{
		Cmd("wait 0.5");
		Cmd("point Grid " + x + " 0 " + z);
		Cmd("click");
		Cmd("gui OK");
	}

	static string Shown(Manager m)
	{
		return string.Join("\n", m.money, m.currentLevel, m.repProgress,
			string.Join(",", Object.FindObjectsOfType<DragObject>().Select(d => d.name + d.transform.position + d.itemId)),
			string.Join(",", m.availableMachines.Select(x => x.assetId)),
			string.Join(",", m.stationConfig.airpotControllers.Select(a => a.remainingCoffee + "/" + a.freshness)),
			string.Join(",", m.stationConfig.brewerControllers.Select(a => a.activeBean?.bean.name)),
			string.Join(",", m.employeeMng.employees.Select(e => e?.stats.name + e?.transform.position + e?.currentType)),
			string.Join(",", m.menuDrinks.Select(d => d.assetId)), string.Join(",", m.drinkMenus[0].drinks.Select(d => d.assetId)),
			string.Join(",", m.availableBatches.Select(b => b.cups + "/" + b.freshness)), string.Join(",", m.foodOrders.Select(b => b.servings)),
			string.Join(",", m.basicMarketing.Select(c => c.active + "/" + c.remainingTime)), m.boost,
			string.Join(",", m.activeMissions.Select(x => x.key + x.completed + string.Join("", x.objectives.Select(b => b.completed ? 1 : 0)))),
			string.Join(",", GameObject.FindGameObjectsWithTag("Client").Select(c => c.GetComponent<Client>()).Select(c => c.name + c.currentState + c.transform.position + c.holdingItem + c.ai.target?.name)),
			string.Join(",", m.stationCashierScript.clients.Select(c => c.name)), string.Join(",", m.foodSlots.Select(f => f.slot + f.food.assetId)),
			string.Join(",", Object.FindObjectsOfType<FoodSlot>().Select(f => f.slot + ":" + f.transform.childCount + f.transform.FindChild("AddFoodButton").gameObject.activeSelf)), m.remainingFood);
	}

	[Fact]
	public void Explore2()
	{
		Manager mng = Shop();
		Cmd("call MainUI MainUIController SetEdit");
		Buy("Items", 0); Drop(2.5f, 5.5f);
		Buy("Items", 2); Drop(1.5f, 5.5f);
		Buy("Items", 4); Drop(7.5f, 6.5f);
		Cmd("point Plant1(Clone)");
		Cmd("click");
		Cmd("call DragOptions DragItemOptionsController Store");
		Cmd("call MainUI MainUIController SetNormal");
		Buy("Machines", 0); Buy("Machines", 1); Buy("Machines", 2); Buy("Machines", 1);
		Cmd("call MachineReplaceControllerUI(Clone) MachineReplaceControllerUI Replace");
		Buy("Drinks", 0); Buy("Food", 0);
		Cmd("call Store Store showEmployeeSearch");
		Cmd("call Hire HireController Interview");
		Cmd("call Hire HireController Hire");
		for (int i = 0; i < 2; i++) { Cmd("call Store Store showEmployeeSearch"); Cmd("call Hire HireController Interview"); Cmd("call Hire HireController Hire"); }
		Cmd("call Store Store Hide");
		Cmd("call MainUI MainUIController Play");
		Cmd("call MainUI MainUIController ShowManagerSupply");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController OrderCoffee");
		Cmd("call BeanControllerUI(Clone)#1 BeanControllerUI BuyCoffee 1");
		Cmd("call SupplyMenu SupplyScreenController Close");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController OrderFood");
		Cmd("call FoodControllerUI(Clone)#0 FoodControllerUI BuyFood 0");
		Cmd("call SupplyMenu SupplyScreenController Close");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("wait 31");
		Cmd("call MainUI MainUIController ShowManagerSupply");
		Cmd("call BatchControllerUI(Clone) BatchControllerUI Assign");
		Cmd("call AssignMachineControllerUI(Clone) AssignMachineControllerUI Assign");
		Cmd("call AssignMachinesMenu AssignMachineController Close");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("wait 0.5");
		Cmd("point Brewer1(Clone)");
		Cmd("click");
		Cmd("wait 0.1");
		o.WriteLine("A screen " + mng.activeScreen + " batches " + mng.availableBatches.Count + " brewerbean " + (mng.stationConfig.brewerControllers[0].activeBean != null));
		Cmd("call AirpotControllerUI(Clone)#0 AirpotControllerUI Unselected");
		Cmd("call BrewerMenu BrewingController Brew");
		Cmd("call BrewerMenu BrewingController Close");
		Cmd("wait 31");
		o.WriteLine("screen " + mng.activeScreen + " reg " + mng.remainingRegular + " food " + mng.foodOrders.Count + " menu " + mng.menuDrinks.Count);
		Cmd("point Workstation1(Clone)/FoodDisplay");
		Cmd("click");
		Cmd("point FoodSlot1/AddFoodButton");
		Cmd("click");
		Cmd("wait 0.1");
		Cmd("call FoodItemManagerControllerUI(Clone) FoodItemManagerControllerUI Assign");
		Cmd("call MainUI MainUIController CloseFoodManager");
		Cmd("wait 0.5");
		Cmd("call Manager Manager ModifyRep 1000");
		Cmd("call Manager NotificationScreen ClickPrimary");
		Cmd("call Manager NotificationScreen ClickPrimary");
		Cmd("call MainUI MainUIController ShowManager");
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowMarketing");
		Cmd("call ManagerMenu/Marketing MarketingMenuController ShowBasic");
		o.WriteLine("B screen " + mng.activeScreen + " " + mng.managerMenu.activeSelf + " | " + Screen("ManagerMenu") + " | " + mng.basicMarketing.Count);
		Cmd("call MarketingControllerUI(Clone)#0 MarketingControllerUI Buy");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("call MainUI MainUIController Open");
		Cmd("wait 20");
		o.WriteLine("screen " + mng.activeScreen + " clients " + GameObject.FindGameObjectsWithTag("Client").Length + " money " + mng.money + " rep " + mng.repProgress);
		Cmd("call MainUI MainUIController ShowManagerSupply");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController OrderCoffee");
		Cmd("call BeanControllerUI(Clone)#1 BeanControllerUI BuyCoffee 0");
		Cmd("call SupplyMenu SupplyScreenController Close");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("call MainUI MainUIController Pause");
		o.WriteLine("stored " + mng.storedItems.Count + " " + mng.storedMachines.Count + " emps " + mng.employeeMng.employeesStats.Count + " pend " + mng.pendingSupplies.Count);
		Cmd("call MainUI MainUIController Save");
		string st1 = Shown(mng);
		string xml1 = PlayerPrefs.GetString("Saves");
		Cmd("call MainUI MainUIController Exit");
		o.WriteLine(Screen("Dialog"));
		Cmd("call Manager NotificationScreen ClickPrimary");
		RunUntil(() => StandIn.SceneName == "StartScreen");
		Cmd("wait 1");
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		Cmd("call SaveSlot(Clone)/Content SaveSlotUI Click");
		Cmd("wait 1");
		Cmd("call StarterShop LocationPoint Select");
		Cmd("call LocationSelector LocationSelector Play");
		mng = WaitForGame();
		Cmd("call MainUI MainUIController Save");
		string xml2 = PlayerPrefs.GetString("Saves");
		o.WriteLine(st1); o.WriteLine("-----"); o.WriteLine(Shown(mng));
		System.IO.File.WriteAllText("/tmp/tt/x1.xml", xml1);
		System.IO.File.WriteAllText("/tmp/tt/x2.xml", xml2);
		o.WriteLine("screen " + mng.activeScreen + " clients " + GameObject.FindGameObjectsWithTag("Client").Length + " money " + mng.money + " rep " + mng.repProgress + " run " + mng.timeRunning);
	}

	[Fact]
	public void Explore3()
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		Cmd("call MainUI MainUIController Play");
		var sw = System.Diagnostics.Stopwatch.StartNew();
		Cmd("call Store Store Hide");
		float m0 = mng.savingMng.activeProfile.money;
		Cmd("call Store/Tabs/TabDrinks Tab SelectTab");
		Cmd("call Store/Content/Drinks/StoreSlotCoffee(Clone)#0 StoreSlot Click");
		Cmd("call Store/Detail/Buy BuyItem Buy");
		Cmd("wait 899");
		o.WriteLine("t " + sw.ElapsedMilliseconds + " saved " + mng.savingMng.activeProfile.money + " " + mng.money + " " + mng.year + "/" + mng.month + " act " + mng.activeNotification + " scr " + mng.activeScreen + " run " + mng.timeRunning);
		Cmd("call MainUI MainUIController Exit");
		Cmd("wait 2");
		o.WriteLine("saved " + mng.savingMng.activeProfile.money + " " + mng.activeNotification);
		Cmd("call Manager NotificationScreen ClickSecondary");
		o.WriteLine("saved " + mng.savingMng.activeProfile.money + " " + mng.activeNotification);
		Cmd("key Alpha3");
		o.WriteLine("ts " + Time.timeScale + Screen("MainUI/Top/Time"));
		Cmd("key Space");
		o.WriteLine("ts " + Time.timeScale + " run " + mng.timeRunning + Screen("MainUI/Top/Time"));
		Cmd("key Space");
		o.WriteLine("ts " + Time.timeScale + " run " + mng.timeRunning + Screen("MainUI/Top/Time"));
		Cmd("call MainUI MainUIController ChangeTime");
		o.WriteLine("ts " + Time.timeScale + " run " + mng.timeRunning + Screen("MainUI/Top/Time"));
		Cmd("call Manager Manager RemoveMoney 40000 false Misc");
		Cmd("wait 1");
		o.WriteLine("money " + mng.money + " scr " + mng.activeScreen + " run " + mng.timeRunning);
		Cmd("call Manager Manager RemoveMoney 20000 false Misc");
		Cmd("wait 1");
		o.WriteLine("money " + mng.money + " scr " + mng.activeScreen + " run " + mng.timeRunning + " ts " + Time.timeScale);
		Cmd("gui \"Revert to last\nSave\"");
		Cmd("wait 2");
		mng = WaitForGame();
		o.WriteLine("money " + mng.money + " scr " + mng.activeScreen + " run " + mng.timeRunning + " ts " + Time.timeScale + " " + StandIn.SceneName);
	}

	[Fact]
	public void Explore()
	{
		Manager mng = Shop();
		Cmd("call Store/Tabs/TabMachines Tab SelectTab");
		Cmd("call Store/Content/Machines/StoreSlot(Clone)#0 StoreSlot Click");
		Cmd("call Store/Detail/Buy BuyItem Buy");
		Cmd("call Store Store showEmployeeSearch");
		Cmd("set Hire/Step1/Budget Slider value 0");
		Cmd("call Hire HireController Interview");
		Cmd("call Hire HireController Hire");
		Cmd("call Store Store Hide");
		Cmd("call MainUI MainUIController Play");
		o.WriteLine("money " + mng.money + " run " + mng.timeRunning + " sal " + string.Join(",", mng.employeeMng.employeesStats.Select(s => s.salary)) + " maint " + string.Join(",", mng.availableMachines.Select(m => m.maintenanceCost)) + " ms " + mng.monthStatus.expenses + " last " + (mng.lastMonthStatus == null));
		for (int k = 0; k < 8; k++) { Cmd("wait 30"); o.WriteLine(mng.year + "/" + mng.month + "/" + mng.week + " money " + mng.money + " " + Screen("MainUI/Top/Date") + " act " + mng.activeNotification + " " + mng.timeRunning); }
		Cmd("call MainUI MainUIController ShowManager");
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowReports");
		o.WriteLine(Screen("ManagerMenu/Reports"));
		Cmd("call ManagerMenu/Reports ReportsMenuController ShowDetail 1");
		o.WriteLine(Screen("ManagerMenu/Reports"));
	}
}
