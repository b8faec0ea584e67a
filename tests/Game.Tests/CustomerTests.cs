// Customers: arriving, queueing at the Cashier, ordering, paying, sitting at a Table, leaving (JOBS.md J29, J38).
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

public class CustomerTests
{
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

	/// <summary>A station with grinder, brewer and airpot, a table for two with both chairs, Regular Coffee on the menu,
	/// one hired employee. The airpot is filled as a brew leaves it (brewing needs delivered beans).</summary>
	static Manager Shop(float freshness = 100)
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		Buy("Stations", 0); Drop(4.5f, 2.5f);
		Buy("Items", 0); Drop(2.5f, 5.5f);
		Buy("Items", 2); Drop(1.5f, 5.5f);
		Buy("Items", 2); Drop(3.5f, 5.5f);
		Cmd("call MainUI MainUIController SetNormal");
		Buy("Machines", 0); Buy("Machines", 1); Buy("Machines", 2);
		Buy("Drinks", 0);
		Cmd("call Store Store showEmployeeSearch");
		Cmd("call Hire HireController Interview");
		Cmd("call Hire HireController Hire");
		MachineController pot = mng.stationConfig.airpotControllers[0];
		pot.remainingCoffee = 20;
		pot.freshness = freshness;
		pot.coffeeQuality = 80;
		return mng;
	}

	/// <summary>Opens with the spawner held back; customers come only through Come.</summary>
	static Manager Quiet(float freshness = 100)
	{
		Manager mng = Shop(freshness);
		mng.savingMng.activeProfile.acknowledgePrice = true;
		Cmd("set Spawner Spawner customersInShopLimit -1");
		Cmd("call MainUI MainUIController Open");
		return mng;
	}

	/// <summary>A customer from the spawner's prefab at the spawner, as Spawner makes one.</summary>
	static Client Come(string name, string favorite = "RegularCoffee")
	{
		Spawner s = Get<Spawner>("Spawner");
		Client c = Object.Instantiate(s.clientMale[0], s.transform.position, s.transform.rotation).GetComponent<Client>();
		c.name = name;
		c.favoriteDrink = new CommonObjects.AssetTuple(favorite, favorite);
		Get<Manager>("Manager").clients++;
		return c;
	}

	static string Line(Manager mng) { return string.Join(",", mng.stationCashierScript.clients.Select(c => c.name + "#" + c.queue)); }

	static Client[] Customers() { return GameObject.FindGameObjectsWithTag("Client").Select(g => g.GetComponent<Client>()).ToArray(); }

	[Fact]
	public void J29_CustomersQueueOrderPaySitLeaveAndReview()
	{
		Manager mng = Shop();
		Buy("Food", 0);
		Cmd("point FoodDisplay");
		Cmd("click");
		Cmd("wait 0.2");
		Cmd("point FoodSlot0/AddFoodButton");
		Cmd("click");
		Cmd("wait 0.1");
		Cmd("call FoodItemManagerControllerUI(Clone) FoodItemManagerControllerUI Assign");
		Cmd("call FoodDisplay FoodDisplayManager GoBack");
		// a delivered crate in use (deliveries are the supplies' job)
		mng.foodOrders.Add(new Manager.FoodCrate("Chocolate Cookies", "ChocolateCookies", "", 0, null, 70, 10, 1, 100, 10, true));
		Cmd("set Spawner Spawner reviewerTime 1");
		Cmd("call MainUI MainUIController Open");
		float money = mng.money;

		RunUntil(() => mng.stationCashierScript.clients.Count == 3, 20);
		Client[] line = mng.stationCashierScript.clients.ToArray();
		Assert.Equal("Mr. Latteau#0", Line(mng).Split(',')[0]);
		Assert.Equal(new[] { 0, 1, 2 }, line.Select(c => c.queue));
		Assert.NotNull(line[1].group);
		Assert.Same(line[1].group, line[2].group);
		Assert.Equal(Client.state.order, line[0].currentState);

		RunUntil(() => mng.totalDrinks == 1, 10);
		Assert.Contains("800 $bucks for a drink", Screen("Dialog"));
		Cmd("call Manager NotificationScreen ClickPrimary");
		Assert.Equal(money + 800, mng.money);
		Assert.Equal(19, mng.stationConfig.airpotControllers[0].remainingCoffee);
		Assert.Equal("Drink", line[0].holdingItem);
		Assert.Equal(line[1].name + "#0," + line[2].name + "#1", Line(mng));

		RunUntil(() => Customers().Any(c => c.currentState == Client.state.table), 20);
		Client sitting = Customers().First(c => c.currentState == Client.state.table);
		Cmd("wait 0.1");
		Assert.Equal(sitting.chair.position, sitting.transform.position);

		RunUntil(() => !mng.timeRunning, 300);
		Assert.Contains("Speed", Screen("Dialog"));
		Cmd("call Manager NotificationScreen ClickPrimary");
		Assert.True(line[0] == null);
		RunUntil(() => mng.totalFood == 1, 400);
		Assert.Equal(9, mng.remainingFood);
		Assert.Equal(mng.totalDrinks, 20 - mng.stationConfig.airpotControllers[0].remainingCoffee);
	}

	[Fact]
	public void J38_ClickOnACustomerShowsMoodThoughtAndFavourites()
	{
		Manager mng = Quiet();
		Client c = Come("Ann Lee", "Espresso");
		c.favoriteFood = new CommonObjects.AssetTuple("ChocolateCookies", "Chocolate Cookies");
		Cmd("wait 1");
		Cmd("point " + c.gameObject.name);
		Cmd("click");
		Cmd("wait 0.1");
		Assert.Equal(Enumerators.overScreen.Happiness, mng.activeScreen);
		string screen = Screen("EmotionsMenu");
		Assert.StartsWith("Ann Lee\n" + c.thought + "\n\"Delighted\"", screen);
		Assert.Contains("Espresso", screen);
		Assert.Contains("Chocolate Cookies", screen);
	}

	[Fact]
	public void QueueIndexesFollowTheLineWhenOneGivesUp()
	{
		Manager mng = Quiet();
		Client a = Come("A");
		Cmd("wait 1");
		Client b = Come("B");
		Cmd("wait 1");
		Client c = Come("C");
		RunUntil(() => c.queue == 2, 5);
		Assert.Equal("A#0,B#1,C#2", Line(mng));
		b.speedHappiness = -50;
		Cmd("wait 0.1");
		Assert.Equal("A#0,C#1", Line(mng));
		Assert.Equal(Client.state.exit, b.currentState);
		Assert.Same(c.transform, mng.stationCashierScript.lastInLine);
		Assert.Same(a.transform, c.ai.target);
		RunUntil(() => c.currentState == Client.state.order, 10);
		Assert.Equal("C#0", Line(mng));
	}

	[Fact]
	public void ClosingTheShopSendsTheLineOutUncharged()
	{
		Manager mng = Quiet();
		Client a = Come("A");
		Cmd("wait 1");
		Client b = Come("B");
		RunUntil(() => b.queue == 1, 5);
		float money = mng.money;
		Cmd("call MainUI MainUIController Close");
		Assert.Empty(mng.stationCashierScript.clients);
		Assert.Null(mng.stationCashierScript.lastInLine);
		Assert.Null(mng.stationCashierScript.customerOrdering);
		Assert.True(a.currentState == Client.state.exit && b.currentState == Client.state.exit);
		RunUntil(() => Customers().Length == 0, 20);
		Assert.Equal(money, mng.money);
		Assert.Equal(0, mng.totalDrinks);
	}

	[Fact]
	public void FavouriteServedRaisesHappiness()
	{
		Manager mng = Quiet(40);
		// service at the top of what level-0 customers expect, so both get full service
		mng.employeeMng.employeesStats[0].service = 5;
		Client fan = Come("Fan");
		RunUntil(() => mng.totalDrinks == 1, 10);
		Cmd("wait 1");
		Client other = Come("Other", "Espresso");
		RunUntil(() => mng.totalDrinks == 2, 10);
		Cmd("wait 1");
		// 15 points for the favourite, scaled like the rest by the drink's reputation modifier
		Assert.Equal(other.totalHappiness + 15 * (1 + fan.orderRepModifier / 100), fan.totalHappiness, 3);
	}

	[Fact]
	public void NoCoffeeInTheAirpotsMeansNoProductAndANoCoffeeThought()
	{
		Manager mng = Quiet();
		mng.stationConfig.airpotControllers[0].remainingCoffee = 0;
		float money = mng.money;
		Client c = Come("A");
		RunUntil(() => c.currentState == Client.state.exit, 15);
		Assert.Equal(money, mng.money);
		Assert.Equal(0, mng.totalDrinks);
		Assert.Equal(string.Empty, c.holdingItem);
		Assert.Contains(c.thought, File.ReadAllLines("Resources/thoughts_noRegularCoffee.txt"));
	}

	[Fact]
	public void EachMemberOfAGroupGetsADifferentChair()
	{
		Manager mng = Quiet();
		Groups.CustomerGroup g = new Groups.CustomerGroup(2);
		Table table = mng.tables[0].GetComponentInChildren<Table>();
		foreach (string name in new[] { "A", "B" })
		{
			Client c = Come(name);
			c.skipStartSet = true;
			c.group = g;
			g.members.Add(c);
			c.currentTable = table;
			c.currentState = Client.state.searchingTable;
			c.SetTarget(mng.tables[0].transform);
		}
		RunUntil(() => g.members.All(c => c.currentState == Client.state.table), 10);
		Assert.NotSame(g.members[0].chairTransform, g.members[1].chairTransform);
		Assert.Equal(new[] { true, true }, table.usedChairs);
	}
}
