// Machines: buy, replace, store, install or sell; beans on brewers; brewing into airpots (JOBS.md J12-J14, J16, J23, J24).
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

public class MachineTests
{
	/// <summary>A station with grinder, brewer and two airpots; the brewing screen open with both airpots chosen.</summary>
	static Manager Ready(bool staff = true, bool coffee = true, bool beans = true)
	{
		Manager mng = Shop(station: true);
		// Indexes 0, 1, 2 and 2 buy the grinder, the brewer and two airpots.
		BuyMachines(0, 1, 2, 2);
		if (coffee)
			Buy("Drinks", 0);
		if (staff)
			Hire();
		Cmd("call Store Store Hide");
		if (beans)
			BrewerBeans();
		OpenBrewer();
		// Calling the Unselected control of each airpot card selects that airpot for the next
		// brew.
		Cmd("call AirpotControllerUI(Clone)#0 AirpotControllerUI Unselected");
		Cmd("call AirpotControllerUI(Clone)#1 AirpotControllerUI Unselected");
		return mng;
	}

	/// <summary>Ready, brewed, and the brewing time run: both airpots full.</summary>
	static Manager Brewed()
	{
		Manager mng = Ready();
		Cmd("call BrewerMenu BrewingController Brew");
		// A brew takes 30 seconds, so waiting 31 lets it finish.
		Cmd("wait 31");
		return mng;
	}

	static MachineController Airpot(Manager mng, int i) { return mng.stationConfig.airpotControllers[i]; }

	[Fact]
	public void J12_BoughtMachinesGoIntoFreeSlots()
	{
		Manager mng = Shop(station: true);
		BuyMachines(1, 2);
		// Money starts at 40000, and each purchase is taken off in full.
		Assert.Equal(40000 - 10000 - 4000 - 1000, mng.money);
		Assert.Equal("BrewerSlot0", Commands.Find("Brewer1(Clone)").transform.parent.name);
		Assert.Equal("Basic Brewer", mng.stationConfig.brewerControllers.Single().activeMachine.name);
		Assert.Equal("Basic Airpot", Airpot(mng, 0).activeMachine.name);
	}

	[Fact]
	public void J13_FullTypeIsReplacedAndTheOldMachineStored()
	{
		Manager mng = Shop(station: true);
		BuyMachines(1, 1);
		// A second brewer finds the brewer slot full, so the replace screen opens instead of
		// placing it.
		Assert.Equal(Enumerators.overScreen.MachineReplace, mng.activeScreen);
		Assert.Contains("Basic Brewer\nIdle", Screen("MachineReplace"));
		Cmd("call MachineReplaceControllerUI(Clone) MachineReplaceControllerUI Replace");
		Assert.Equal("Basic Brewer", mng.storedMachines.Single().machine.name);
		Assert.Single(mng.stationConfig.brewerSlots);
		// The two brewers bought are one available plus one stored.
		Assert.Equal(2, mng.availableMachines.Count + mng.storedMachines.Single().count);
	}

	[Fact]
	public void ScreenOpenedOverTheReplaceScreenStaysOpen()
	{
		Manager mng = Shop(station: true);
		BuyMachines(1, 1);
		// The Name screen opened over the replace screen becomes the active screen and stays
		// shown.
		Cmd("call Manager Manager ShowEditName");
		Cmd("wait 0.1");
		Assert.Equal(Enumerators.overScreen.Name, mng.activeScreen);
		Assert.True(Commands.Find("NameLogo").activeSelf);
	}

	[Fact]
	public void J14_WorkstationListsMachinesAndStoresOne()
	{
		Manager mng = Shop(station: true);
		BuyMachines(1, 2);
		Cmd("call Store Store Hide");
		Cmd("call MainUI/Bottom/WorkstationButton WorkstationButton OpenWorkstation");
		Assert.Equal("Basic Brewer\nIdle\nBasic Airpot\nIdle", Screen("Workstation"));
		Cmd("call Workstation/Machines/Airpots/WsMachineControllerUI(Clone) WsMachineControllerUI Store");
		Assert.Equal("Basic Brewer\nIdle", Screen("Workstation"));
		Assert.Empty(mng.stationConfig.airpotControllers);
		Assert.Equal("Basic Airpot", mng.storedMachines.Single().machine.name);
	}

	[Fact]
	public void StoredBrewerOrEspressoMachineTakesItsBatchReferencesAlong()
	{
		Manager mng = Shop(station: true);
		BuyMachines(1, 3);
		Cmd("call Store Store Hide");
		Beans();
		Cmd("call AssignMachineControllerUI(Clone)#0 AssignMachineControllerUI Assign");
		Cmd("call AssignMachineControllerUI(Clone)#1 AssignMachineControllerUI Assign");
		Cmd("call AssignMachinesMenu AssignMachineController Close");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("call MainUI/Bottom/WorkstationButton WorkstationButton OpenWorkstation");
		Cmd("call Workstation/Machines/Brewers/WsMachineControllerUI(Clone) WsMachineControllerUI Store");
		// the espresso machine moved to the brewer's place keeps its batch
		Assert.Equal(new[] { 0 }, mng.batchesReferences.Single());
		Cmd("call Workstation/Machines/Espressos/WsMachineControllerUI(Clone) WsMachineControllerUI Store");
		// Once the espresso machine is stored too, its slot's batch list is empty.
		Assert.Empty(mng.batchesReferences.Single());
	}

	[Fact]
	public void J16_StoredMachineIsInstalledOrSold()
	{
		Manager mng = Shop();
		BuyMachines(2, 2);
		PlaceStation();
		Cmd("call Store Store Hide");
		Cmd("call MainUI MainUIController ShowManager");
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowMachines");
		// Both stored airpots show as a count of 2, and the station still has two free airpot
		// slots.
		Assert.Equal("Basic Airpot\nKeeps brewed coffee hot.\n2 available slots\n2", Screen("ManagerMenu/Machines"));
		Cmd("call MachineControllerUI(Clone) MachineControllerUI Place");
		Assert.Single(mng.stationConfig.airpotControllers);
		float money = mng.money;
		Cmd("call MachineControllerUI(Clone) MachineControllerUI Sell");
		// Selling returns 500 and removes the stored entry.
		Assert.Equal(money + 500, mng.money);
		Assert.Empty(mng.storedMachines);
	}

	[Fact]
	public void J23_BatchIsAssignedToBrewerAndEspressoMachine()
	{
		Manager mng = Shop(station: true);
		BuyMachines(1, 3);
		Cmd("call Store Store Hide");
		Beans();
		Assert.Equal("Basic Brewer\nBasic Espresso", Screen("AssignMachinesMenu"));
		Cmd("call AssignMachineControllerUI(Clone)#0 AssignMachineControllerUI Assign");
		Cmd("call AssignMachineControllerUI(Clone)#1 AssignMachineControllerUI Assign");
		Manager.CoffeeBatch batch = mng.availableBatches.Single();
		Assert.True(Commands.Find("AssignMachineControllerUI(Clone)#1/Assigned").activeSelf);
		// Assigning the batch to both machines sets brewer and espresso to 1 each and makes 60
		// espresso available; Remove lowers only the brewer count.
		Assert.Equal((1, 1, 60), (batch.brewer, batch.espresso, mng.remainingEspresso));
		Cmd("call AssignMachineControllerUI(Clone)#0 AssignMachineControllerUI Remove");
		Assert.Null(mng.stationConfig.brewerControllers[0].activeBean);
		Assert.Equal((0, 1), (batch.brewer, batch.espresso));
	}

	[Fact]
	public void J24_BrewFillsTheChosenAirpotsAndCoffeeCanBeDropped()
	{
		Manager mng = Ready();
		Assert.Equal(Enumerators.overScreen.Brewing, mng.activeScreen);
		// The screen starts with each airpot's fill, 0 of 20, then the brewer, the bean, its
		// freshness and three figures, and the Brew button.
		Assert.StartsWith("0/20\n0/20\nBasic Brewer\nHouse Blend\nFRESH\n60\n40\n20\nBrew", Screen("BrewerMenu"));
		Cmd("call BrewerMenu BrewingController Brew");
		Cmd("wait 1");
		// One second into a 30-second brew, 29 seconds are left.
		Assert.EndsWith("\nBrewing 29s", Screen("BrewerMenu"));
		// While the brew runs, no regular coffee is available yet.
		Assert.Equal((20, 0), (mng.availableBatches.Single().cups, mng.remainingRegular));
		Cmd("wait 30");
		Assert.StartsWith("20/20\n20/20\n", Screen("BrewerMenu"));
		// Two full airpots of 20 each make 40.
		Assert.Equal(40, mng.remainingRegular);
		// Dropping an airpot's coffee needs confirmation; afterwards 40 - 20 = 20 remain and that
		// airpot is inactive.
		Cmd("call AirpotControllerUI(Clone)#0 AirpotControllerUI Used");
		Ok();
		Assert.Equal(20, mng.remainingRegular);
		Assert.False(Airpot(mng, 0).active);
	}

	[Theory]
	[InlineData(false, true, true)]
	[InlineData(true, false, true)]
	[InlineData(true, true, false)]
	public void BrewNeedsStaffRegularCoffeeOnTheMenuAndBeans(bool staff, bool coffee, bool beans)
	{
		Manager mng = Ready(staff, coffee, beans);
		Cmd("call BrewerMenu BrewingController Brew");
		// With a prerequisite missing, Brew leaves the brewer in state 0 and fills no airpot.
		Assert.Equal(0, mng.activeMachineController.state);
		Assert.False(Airpot(mng, 0).active);
	}

	[Fact]
	public void AirpotBeingFilledCannotBeChosenAgain()
	{
		Manager mng = Ready();
		Cmd("call BrewerMenu BrewingController Brew");
		Cmd("wait 0.1");
		// An airpot being filled is in state 1, and its card shows the Used control in place of
		// Unselected.
		Assert.Equal(1, Airpot(mng, 0).state);
		Assert.True(Commands.Find("AirpotControllerUI(Clone)#0/Used").activeSelf);
		Assert.False(Commands.Find("AirpotControllerUI(Clone)#0/Unselected").activeSelf);
	}

	[Fact]
	public void ConsumedCoffeeLowersTheAirpotAndCarriesItsFreshnessAndQuality()
	{
		Manager mng = Brewed();
		// Emptying airpot 1 makes the charge take its cup from airpot 0.
		Airpot(mng, 1).DropCoffee();
		float fresh = Airpot(mng, 0).freshness;
		// Charging a drink returns through its out parameters whether it was served, and the
		// freshness and quality of the coffee used.
		mng.ChargeDrink(mng.menuDrinks.Single(), mng.transform, out bool served, out float freshness, out int quality);
		Assert.True(served);
		Assert.Equal(19, Airpot(mng, 0).remainingCoffee);
		Assert.Equal(fresh, freshness);
		// The quality comes from the HouseBlend bean that was brewed.
		Assert.Equal(mng.availableBeans.Find(b => b.assetId == "HouseBlend").quality, quality);
	}

	[Fact]
	public void FreshnessFallsWithTime()
	{
		Manager mng = Brewed();
		float fresh = Airpot(mng, 0).freshness;
		Cmd("wait 10");
		// Freshness falls by freshnessRate for each second, so after 10 seconds it is 10 *
		// freshnessRate lower; the check uses one decimal place.
		Assert.Equal(fresh - 10 * mng.freshnessRate, Airpot(mng, 0).freshness, 1);
	}
}
