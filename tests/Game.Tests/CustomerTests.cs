// Customers: arriving, queueing at the Cashier, ordering, paying, sitting at a Table, leaving (JOBS.md J29, J38).
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

public class CustomerTests
{
	/// <summary>Serving's shop with a table for two and both chairs.</summary>
	static Manager Furnished(float freshness = 100)
	{
		Manager mng = Serving(freshness);
		Place(0, 2.5f, 5.5f);
		Place(2, 1.5f, 5.5f);
		Place(2, 3.5f, 5.5f);
		Cmd("call MainUI MainUIController SetNormal");
		return mng;
	}

	/// <summary>Opens with the spawner held back; customers come only through Come.</summary>
	static Manager Quiet(float freshness = 100)
	{
		Manager mng = Furnished(freshness);
		OpenQuiet();
		return mng;
	}

	static string Line(Manager mng) { return string.Join(",", mng.stationCashierScript.clients.Select(c => c.name + "#" + c.queue)); }

	static Client[] Customers() { return GameObject.FindGameObjectsWithTag("Client").Select(g => g.GetComponent<Client>()).ToArray(); }

	/// <summary>Customers A, B and C come to the line, B one second after A and C gap seconds after B; runs until C is third.</summary>
	static Client[] ThreeInLine(string gap)
	{
		Client a = Come("A");
		Cmd("wait 1");
		Client b = Come("B");
		Cmd("wait " + gap);
		Client c = Come("C");
		RunUntil(() => c.queue == 2, 5);
		return new[] { a, b, c };
	}

	[Fact]
	public void J29_CustomersQueueOrderPaySitLeaveAndReview()
	{
		Manager mng = Furnished();
		Buy("Food", 0);
		StockSlot(0);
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
		Ok();
		Assert.Equal(money + 800, mng.money);
		Assert.Equal(19, mng.stationConfig.airpotControllers[0].remainingCoffee);
		Assert.Equal("Drink", line[0].holdingItem);
		Assert.StartsWith(line[1].name + "#0," + line[2].name + "#1", Line(mng));

		RunUntil(() => Customers().Any(c => c.currentState == Client.state.table), 20);
		Client sitting = Customers().First(c => c.currentState == Client.state.table);
		Cmd("wait 0.1");
		Assert.Equal(sitting.chair.position, sitting.transform.position);

		RunUntil(() => !mng.timeRunning, 300);
		Assert.Contains("Speed", Screen("Dialog"));
		Ok();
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
		Client[] abc = ThreeInLine("1");
		Client a = abc[0], b = abc[1], c = abc[2];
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
	public void CustomerJoiningWhileTouchingTheOneAheadFollowsTheLine()
	{
		Quiet();
		// C comes while still touching B, so it joins the line in the stay handler
		Client[] abc = ThreeInLine("0.1");
		abc[1].speedHappiness = -50;
		Cmd("wait 0.1");
		Assert.Same(abc[0].transform, abc[2].ai.target);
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
	public void ClosingFreesTheTableOfASeatedCustomer()
	{
		Quiet();
		Client a = Come("A");
		RunUntil(() => a.currentState == Client.state.table, 30);
		Table t = a.currentTable;
		Cmd("call MainUI MainUIController Close");
		Assert.True(t.available);
		Assert.DoesNotContain(true, t.usedChairs);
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

	/// <summary>A customer comes and is served; the seconds the order took at the counter.</summary>
	static float Served(Manager mng, string name)
	{
		int drinks = mng.totalDrinks;
		Client c = Come(name);
		RunUntil(() => c.currentState == Client.state.order, 15);
		float orderTime = c.waitTime;
		RunUntil(() => mng.totalDrinks > drinks, 15);
		return orderTime;
	}

	[Fact]
	public void FasterStaffAndMachinesTakeOrdersSooner()
	{
		Manager mng = Quiet();
		float slow = Served(mng, "A");
		// the employee trained to a faster service
		mng.employeeMng.employeesStats[0].speed += 60;
		float faster = Served(mng, "B");
		ProBrewer(mng);
		Assert.True(slow > faster && faster > Served(mng, "C"), slow + " " + faster);
	}

	/// <summary>The quality rating of the first customer, in a new game at reputation level 5 (customers
	/// expect 60..80), the station's brewer a Basic or a Pro Brewer.</summary>
	static float RatedQuality(bool proBrewer)
	{
		Manager mng = Quiet();
		mng.currentRepLevel = 5;
		if (proBrewer)
			ProBrewer(mng);
		Client a = Come("A");
		RunUntil(() => mng.totalDrinks == 1, 15);
		return a.qualityHappiness;
	}

	/// <summary>At level 3, the Pro Brewer bought in place of the Basic one.</summary>
	static void ProBrewer(Manager mng)
	{
		mng.currentLevel = 2;
		BuyMachines(7);
		Cmd("call MachineReplaceControllerUI(Clone) MachineReplaceControllerUI Replace");
	}

	[Fact]
	public void BetterMachinesRaiseTheQualityCustomersRate()
	{
		float basic = RatedQuality(false);
		Assert.True(RatedQuality(true) > basic + 10, basic.ToString());
	}
}
