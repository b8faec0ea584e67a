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

	[Fact]
	public void Explore2()
	{
		Manager mng = Shop();
		Cmd("call MainUI MainUIController SetEdit");
		Buy("Items", 0); Drop(2.5f, 5.5f);
		Buy("Items", 2); Drop(1.5f, 5.5f);
		Cmd("call MainUI MainUIController SetNormal");
		Buy("Machines", 0); Buy("Machines", 1); Buy("Machines", 2);
		Buy("Drinks", 0); Buy("Food", 0);
		Cmd("call Store Store showEmployeeSearch");
		Cmd("call Hire HireController Interview");
		Cmd("call Hire HireController Hire");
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
		Cmd("call MainUI MainUIController ShowManager");
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowMarketing");
		Cmd("call ManagerMenu/Marketing MarketingMenuController ShowBasic");
		o.WriteLine("B screen " + mng.activeScreen + " " + mng.managerMenu.activeSelf + " | " + Screen("ManagerMenu") + " | " + mng.basicMarketing.Count);
		Cmd("call MarketingControllerUI(Clone)#0 MarketingControllerUI Buy");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("call MainUI MainUIController Open");
		Cmd("wait 20");
		o.WriteLine("screen " + mng.activeScreen + " clients " + GameObject.FindGameObjectsWithTag("Client").Length + " money " + mng.money + " rep " + mng.repProgress);
		Cmd("call MainUI MainUIController Pause");
		Cmd("call MainUI MainUIController Save");
		string xml1 = PlayerPrefs.GetString("Saves");
		Cmd("call MainUI MainUIController Exit");
		o.WriteLine(Screen("Dialog"));
		Cmd("call Manager NotificationScreen ClickPrimary");
		RunUntil(() => StandIn.SceneName == "StartScreen");
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		Cmd("call SaveSlot(Clone)/Content SaveSlotUI Click");
		Cmd("wait 1");
		Cmd("call StarterShop LocationPoint Select");
		Cmd("call LocationSelector LocationSelector Play");
		mng = WaitForGame();
		Cmd("call MainUI MainUIController Save");
		string xml2 = PlayerPrefs.GetString("Saves");
		System.IO.File.WriteAllText("/tmp/tt/x1.xml", xml1);
		System.IO.File.WriteAllText("/tmp/tt/x2.xml", xml2);
		o.WriteLine("screen " + mng.activeScreen + " clients " + GameObject.FindGameObjectsWithTag("Client").Length + " money " + mng.money + " rep " + mng.repProgress + " run " + mng.timeRunning);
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
