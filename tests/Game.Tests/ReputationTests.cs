// Random events, awards, trending, marketing, missions, reputation and levels (JOBS.md J32-J37).
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static TestKit;

public class ReputationTests
{
	/// <summary>Serving's shop open with the spawner held back, and one customer on the way to the counter.</summary>
	static Manager OneCustomer()
	{
		Manager mng = Serving();
		OpenQuiet();
		Come("A");
		return mng;
	}

	/// <summary>
	/// Reports only the object's own active flag, not whether its parents are active; the tests use
	/// it for the MissionComplete and LevelUp effects under the camera.
	/// </summary>
	static bool Effect(string name) { return Commands.Find("Game Camera/" + name).activeSelf; }

	[Fact]
	public void J32_RandomEventsArriveAndAreAcceptedOrDeclined()
	{
		Manager mng = Shop(play: true);
		// A countdown of 1 and a wait of 1.1 seconds let the event fire inside the wait.
		Cmd("set Manager RandomEvents nextRandom 1");
		Cmd("wait 1.1");
		// The event dialog stops the clock until it is answered.
		Assert.False(mng.timeRunning);
		Assert.EndsWith("comes at a price\nPay 5k\nNot now", Screen("Dialog"));
		Ok();
		// Accepting pays the 5k, so money goes from the starting 40000 to 35000 and the event adds
		// one available drink.
		Assert.Equal(35000, mng.money);
		Assert.Single(mng.availableDrinks);
		Assert.True(mng.timeRunning);
		Cmd("set Manager RandomEvents nextRandom 1");
		Cmd("wait 1.1");
		Assert.Matches(@"TV Show.*earn \$\d+\nYes\nNo", Screen("Dialog"));
		// Declining through the secondary button leaves money at 35000 and closes the dialog.
		Cmd("call Manager NotificationScreen ClickSecondary");
		Assert.Equal(35000, mng.money);
		Assert.False(Commands.Find("Dialog").activeSelf);
	}

	[Fact]
	public void J33_InvitedShopWinsTheAwardsCeremony()
	{
		Manager mng = Shop(play: true);
		// Reputation, month and week are set before the time change, so the 16-second wait reaches
		// the invitation.
		Cmd("set Manager Manager repProgress 5500");
		Cmd("set Manager Manager month 6");
		Cmd("set Manager Manager week 4");
		Cmd("call MainUI MainUIController ChangeTime 2");
		Cmd("wait 16");
		Assert.StartsWith("You have been invited to the Du Latte Coffee Shop Awards", Screen("Dialog"));
		Ok();
		// Week is set to 4 again so the next 16 seconds carry the calendar into month 8, where the
		// ceremony starts with its own music.
		Cmd("set Manager Manager week 4");
		Cmd("wait 16");
		Assert.Equal(8, mng.month);
		Assert.True(mng.musicMng.awardsMusic.isPlaying);
		Cmd("wait 2");
		Assert.Equal("Welcome to the Du Latte Coffee Shop Awards\nBrandy Styson", Screen("Dialog"));
		Cmd("click");
		Cmd("click");
		Assert.True(mng.musicMng.drumRoll.isPlaying);
		// Money is read before the drum roll so the prize shows as an exact 10000 difference after
		// the 6.1-second wait.
		float money = mng.money;
		Cmd("wait 6.1");
		Assert.Equal("P!\nBrandy Styson", Screen("Dialog"));
		Assert.Equal(money + 10000, mng.money);
		Cmd("click");
		Cmd("click");
		// State -1 after the closing clicks means the ceremony is over, and background music plays
		// again.
		Assert.Equal(-1, mng.coffeeAwards.state);
		Assert.True(mng.musicMng.backgroundMusic.isPlaying);
		Cmd("call MainUI MainUIController Play");
		// The boost shown once play resumes after the win.
		Assert.Equal("100", Screen("MainUI/Top/Boost"));
	}

	[Fact]
	public void J34_TrendingDrinkSeasonAndTopSellers()
	{
		Manager mng = OneCustomer();
		// One drink must be sold first so the Trending view can list Regular Coffee as a top
		// seller.
		RunUntil(() => mng.totalDrinks == 1);
		// A 0.1-second countdown and a 0.2-second wait start a trend inside one command;
		// trendingDuration is shortened the same way to end it.
		Cmd("set Manager Trending nextTrending 0.1");
		Cmd("wait 0.2");
		string trend = mng.trendingMng.trendingDrink.name;
		Assert.Contains("<b>" + trend + "</b>", Screen("Dialog"));
		Ok();
		Manage("Trending");
		// Season, its hint, the trending drink, then the numbered top sellers, one per line.
		Assert.Equal("Winter\nCold outside: hot drinks sell.\n" + trend + "\n1.Regular Coffee", Screen("ManagerMenu/Trending"));
		Cmd("set Manager Trending trendingDuration 0.1");
		Cmd("wait 0.2");
		Assert.StartsWith("The market has normalized.", Screen("Dialog"));
		Assert.StartsWith("Winter\nCold outside: hot drinks sell.\nNo trending drinks.", Screen("ManagerMenu/Trending"));
	}

	[Fact]
	public void ADrinkThatTrendsAgainShowsInTheTrendingView()
	{
		Manager mng = Shop(play: true);
		Manage("Trending");
		string last = null, trend;
		// Draws trend after trend, ending each before the next, and stops once the same drink is
		// drawn twice in a row.
		while (true)
		{
			Cmd("set Manager Trending nextTrending 0.1");
			Cmd("wait 0.2");
			Ok();
			trend = mng.trendingMng.trendingDrink.name;
			if (trend == last)
				break;
			last = trend;
			Cmd("set Manager Trending trendingDuration 0.1");
			Cmd("wait 0.2");
			Ok();
		}
		// The repeated drink must still be listed last in the view.
		Assert.EndsWith("\n" + trend, Screen("ManagerMenu/Trending"));
	}

	[Fact]
	public void TrendingAndInSeasonDrinksCarryMoreReputationThanOutOfSeason()
	{
		Manager mng = Shop(play: true);
		// availableDrinks keeps this buying order, which the modifier array below follows.
		foreach (string id in new[] { "RegularCoffee", "HotChocolate", "IcedLatte", "Espresso" })
			mng.BuyDrink(mng.storeRef.drinks.Find(d => d.assetId == id));
		// Set directly with a long duration so the trend is still active when
		// UpdateDrinksReputation runs.
		mng.trendingMng.trendingDrink = new CommonObjects.AssetTuple("Espresso", "Espresso");
		mng.trendingMng.trendingDuration = 100;
		Cmd("call Manager DrinkReputationManager UpdateDrinksReputation");
		// Regular Coffee 0, Hot Chocolate +10, Iced Latte -10, Espresso +25 while it trends.
		Assert.Equal(new[] { 0f, 10f, -10f, 25f }, mng.availableDrinks.Select(d => d.modifier));
		Manage("Menu");
		// A zero modifier prints no percent line; the machine warning is removed so only names,
		// H/C marks and modifiers are compared.
		Assert.Equal("Espresso Drinks\nEspresso\nH\n+25%\nBrewed Drinks\nRegular Coffee\nH\nIced Drinks\nIced Latte\nC\n-10%\nOther\nHot Chocolate\nH\n+10%",
			Screen("ManagerMenu/MenuSupply/Drinks/DrinkMenu").Replace("\nNot enough machines", ""));
	}

	[Fact]
	public void J35_MarketingCampaignOfEachTierRaisesTheBoost()
	{
		Manager mng = Shop(play: true);
		Manage("Marketing");
		// At the start the tab shows only the lock text.
		Assert.Equal("You haven't unlocked Basic Marketing. Level 2 required.", Screen("ManagerMenu/Marketing"));
		// Level 5 unlocks all three tiers, so each Show call opens a tier and Buy takes its first
		// campaign.
		Cmd("set Manager Manager currentLevel 5");
		foreach (string tier in new[] { "Basic", "Intermediate", "Advanced" })
		{
			Cmd("call ManagerMenu/Marketing MarketingMenuController Show" + tier);
			Cmd("call MarketingControllerUI(Clone)#0 MarketingControllerUI Buy");
		}
		// 2000 + 8000 + 20000 spent from 40000 leaves 10000.
		Assert.Equal(40000 - 2000 - 8000 - 20000, mng.money);
		Assert.Equal("TV Commercial", Screen("ManagerMenu/Marketing"));
		Cmd("wait 20");
		// Only a range is checked for the boost; the exact figure is compared with the top bar
		// instead.
		Assert.InRange(mng.boost, 40, 150);
		Assert.Equal(mng.boost.ToString(), Screen("MainUI/Top/Boost"));
	}

	[Fact]
	public void CampaignRunsOutAfterItsTime()
	{
		Manager mng = Shop(play: true);
		// currentLevel counts from 0: J37 shows 1 as Level 2, the level Basic Marketing asks for.
		Cmd("set Manager Manager currentLevel 1");
		Manage("Marketing");
		Cmd("call MarketingControllerUI(Clone)#0 MarketingControllerUI Buy");
		Cmd("call MainUI MainUIController ChangeTime 2");
		Cmd("wait 10");
		// Active after 10 seconds and gone after 41, so the campaign ends between the two at this
		// clock setting.
		Assert.True(mng.basicMarketing[0].active);
		Cmd("wait 31");
		Assert.False(mng.basicMarketing[0].active);
		Assert.Equal(0, mng.boost);
		// With the campaign over, both Basic offers are listed with their prices again.
		Assert.Equal("Flyers\n$2000\nSocial Media\n$3000", Screen("ManagerMenu/Marketing"));
	}

	/// <summary>
	/// Each entry is an objective name with its arguments, passed unchanged to
	/// CheckIsMissionCompleted.
	/// </summary>
	static readonly string[] objectives = { "OrderCoffeeBeans 1", "Brew 1", "OpenShop 1", "Reputation 2000", "BuyMachineType 0 Espresso",
		"ResearchDrink 0 Espresso", "ResearchFood 0 ChocolateCookies", "OrderFood 1", "AwardsInvitation 1" };

	[Fact]
	public void J36_ObjectivesCompleteAndTheMissionUnlocksTheCityShop()
	{
		Manager mng = OneCustomer();
		Assert.True(mng.soundMng.sounds[6].isPlaying);
		// Waits up to 20 seconds for the mission bar to show the first objective before all of
		// them are completed.
		RunUntil(() => Screen("MainUI/Top/Mission").EndsWith("Order coffee beans"), 20);
		foreach (string o in objectives) Cmd("call Manager Manager CheckIsMissionCompleted " + o);
		// Completing every objective finishes the mission, which adds City Shop to the profile's
		// unlocked shops.
		Assert.Contains(Enumerators.CoffeeShops.CityShop, mng.savingMng.activeProfile.unlockedShops);
		Assert.Equal("Objective Complete\nObjective Complete\nHot Coffee", Screen("Popups"));
		Assert.True(Effect("MissionComplete"));
		// The effect is gone within 5 seconds and the unlock popups follow.
		Cmd("wait 5");
		Assert.False(Effect("MissionComplete"));
		Assert.Equal("New Coffee Shop unlocked!\nNew Coffee Shop unlocked!\nCity Shop", Screen("Popups"));
		// Empty mission text: no mission is left to show.
		Assert.Equal("", Screen("MainUI/Top/Mission"));
	}

	[Fact]
	public void CompletedMissionPaysOnce()
	{
		Manager mng = Shop(play: true);
		string[] first = { "BuyItem 1 Workstation1", "HireEmployee 1", "BuyMachineType 0 Grinder", "BuyMachineType 0 Brewer", "BuyMachineType 0 Airpot", "ResearchDrink 0 RegularCoffee" };
		// The objectives run twice after first; the second pass must not unlock City Shop again,
		// so it appears once.
		foreach (string o in first.Concat(objectives).Concat(objectives)) Cmd("call Manager Manager CheckIsMissionCompleted " + o);
		Assert.Single(mng.savingMng.activeProfile.unlockedShops, s => s == Enumerators.CoffeeShops.CityShop);
		Cmd("wait 8");
		// After 8 seconds no popup is left in the queue.
		Assert.Empty(Get<PopupsManager>("Popups").popups);
	}

	[Fact]
	public void J37_ServedReviewerRaisesReputationLevelAndBoostWithSoundAndEffect()
	{
		Manager mng = OneCustomer();
		// Both values sit just under the next step, so the reviewer's serve moves level and
		// reputation level from 0 to 1.
		Cmd("set Manager Manager levelProgress 199.9");
		Cmd("set Manager Manager repProgress 99.9");
		// The only client is made a reviewer before it is served.
		GameObject.FindGameObjectsWithTag("Client")[0].GetComponent<Client>().review = true;
		RunUntil(() => mng.totalDrinks == 1);
		Assert.Equal(1, mng.currentLevel);
		Assert.Equal(1, mng.currentRepLevel);
		Assert.True(mng.soundMng.sounds[1].isPlaying && mng.soundMng.sounds[2].isPlaying);
		Assert.StartsWith("Your reputation has increased!", Screen("Dialog"));
		Assert.True(Effect("LevelUp"));
		Ok();
		Assert.False(Effect("LevelUp"));
		Assert.Equal("Level 2", Screen("MainUI/Top/Level"));
		Cmd("call Store/Tabs/TabDrinks Tab SelectTab");
		// The new level opens more drinks in the store, and the first slot still locked reads
		// Level 3.
		Assert.StartsWith("Regular Co..\nOwned\nEspresso\n$1500\nAmericano\n$2000\nIced Latte\n$2500\nGreen Tea\n$1000\nPumpkin La..\n$3000\nLevel 3", Screen("Store/Content/Drinks"));
		Cmd("call MainUI MainUIController Play");
		// Waits up to 30 seconds for the Speed dialog; after Ok the boost lands between 64 and 80.
		RunUntil(() => Screen("Dialog").Contains("Speed"), 30);
		Ok();
		Assert.InRange(mng.boost, 64, 80);
		Assert.Equal(mng.boost.ToString(), Screen("MainUI/Top/Boost"));
	}
}
