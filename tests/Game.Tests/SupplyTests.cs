// Supplies and the food display (JOBS.md J20-J22, J25).
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static TestKit;

public class SupplyTests
{
	readonly ITestOutputHelper o;
	public SupplyTests(ITestOutputHelper o) { this.o = o; }

	static Manager Shop()
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		return mng;
	}

	[Fact]
	public void Explore()
	{
		Manager mng = Shop();
		Cmd("call MainUI MainUIController Play");
		o.WriteLine("money " + mng.money + " time " + mng.timeRunning + " screen " + mng.activeScreen + " tut " + mng.onTutorial);
		Cmd("call MainUI MainUIController ShowManagerSupply");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController OrderCoffee");
		Cmd("call BeanControllerUI(Clone)#1 BeanControllerUI BuyCoffee 1");
		Cmd("call SupplyMenu SupplyScreenController Close");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController OrderFood");
		o.WriteLine("screen " + mng.activeScreen + "\n" + Screen("SupplyMenu"));
		Cmd("call FoodControllerUI(Clone)#0 FoodControllerUI BuyFood 0");
		o.WriteLine("money " + mng.money + " pending " + mng.pendingSupplies.Count);
		Cmd("call SupplyMenu SupplyScreenController Close");
		Cmd("wait 10");
		o.WriteLine("screen " + mng.activeScreen + "\n" + Screen("ManagerMenu"));
		Cmd("wait 21");
		o.WriteLine("screen " + mng.activeScreen + " batches " + mng.availableBatches.Count + " crates " + mng.foodOrders.Count + "\n" + Screen("ManagerMenu"));
		foreach (var g in StandIn.SceneObjects) if (g.name.Contains("ControllerUI(Clone)")) o.WriteLine(g.name + " " + g.transform.parent?.parent?.parent?.name + " " + g.activeInHierarchy);
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController CreateItems 1");
		o.WriteLine(Screen("ManagerMenu"));
		Cmd("call CrateControllerUI(Clone) CrateControllerUI Use");
		Cmd("wait 1");
		o.WriteLine("food " + mng.remainingFood + "\n" + Screen("ManagerMenu"));
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController CreateItems 0");
		Cmd("call BatchControllerUI(Clone) BatchControllerUI Remove");
		Cmd("wait 1");
		o.WriteLine("batches " + mng.availableBatches.Count + "\n" + Screen("ManagerMenu"));
	}
}
