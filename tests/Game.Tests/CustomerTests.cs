using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static TestKit;

public class CustomerTests
{
	readonly ITestOutputHelper o;
	public CustomerTests(ITestOutputHelper o) { this.o = o; }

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
	public void Explore()
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		Buy("Stations", 0); Drop(4.5f, 2.5f);
		Buy("Items", 0); Drop(2.5f, 5.5f);
		Buy("Items", 2); Drop(1.5f, 5.5f);
		Buy("Items", 2); Drop(3.5f, 5.5f);
		Cmd("call MainUI MainUIController SetNormal");
		Cmd("call Store/Tabs/TabMachines Tab SelectTab");
		o.WriteLine(Screen("Store/Content/Machines"));
		Buy("Machines", 0); Buy("Machines", 1); Buy("Machines", 2);
		Buy("Drinks", 0);
		Cmd("call Store Store showEmployeeSearch");
		Cmd("call Hire HireController Interview");
		Cmd("call Hire HireController Hire");
		o.WriteLine("money " + mng.money + " emp " + mng.employeeMng.GetActiveEmployees() + " menu " + string.Join(",", mng.menuDrinks.Select(d => d.assetId + ":" + d.active)) + " airpots " + mng.stationConfig.airpotControllers.Count + " screen " + mng.activeScreen + " tables " + mng.tables.Count + " chairs " + mng.tables[0].GetComponentInChildren<Table>().chairs.Count);
		foreach (var a in mng.stationConfig.airpotControllers) { a.remainingCoffee = 20; a.freshness = 100; a.coffeeQuality = 80; }
		Cmd("call MainUI MainUIController Open");
		o.WriteLine("open " + mng.open + " running " + mng.timeRunning);
		for (int i = 0; i < 40; i++)
		{
			Cmd("wait 3");
			var cs = StandIn.SceneObjects.Where(g => g != null && g.tag == "Client" && g.activeInHierarchy).Select(g => g.GetComponent<Client>());
			o.WriteLine((i * 3) + "s money " + mng.money + " drinks " + mng.totalDrinks + " regular " + mng.remainingRegular + " q " + string.Join(",", mng.stationCashierScript.clients.Select(c => c.name + "#" + c.queue)) + " | " + string.Join("; ", cs.Select(c => c.name + " " + c.currentState + " q" + c.queue + " " + c.transform.position + " " + c.thought)));
		}
	}
}
