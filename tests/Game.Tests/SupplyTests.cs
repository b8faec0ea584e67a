// Supplies and the food display (JOBS.md J20-J22, J25): ordering beans and crates, the stock, the display slots.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

public class SupplyTests
{
	/// <summary>
	/// Path of the supply panel, used for CreateItems calls and screen reads.
	/// </summary>
	const string Supply = "ManagerMenu/MenuSupply/Supply";

	/// <summary>The shop with the starter station placed, cookies researched and a delivered Bakery crate in use; menus closed.</summary>
	static Manager Display()
	{
		Manager mng = Shop(station: true);
		// Cookies must be researched before a crate can stock the display.
		Buy("Food", 0);
		// The clock must run for the delivery timer to count.
		Cmd("call MainUI MainUIController Play");
		Order("Food", 0);
		Cmd("wait 30");
		// CreateItems 1 lists food crates and CreateItems 0 lists coffee batches.
		Cmd("call " + Supply + " SupplyMenuController CreateItems 1");
		Cmd("call CrateControllerUI(Clone) CrateControllerUI Use");
		Cmd("call ManagerMenu ManagerMenuController Close");
		// Moves the pointer off every object so the tests start with nothing hovered.
		Cmd("point none");
		return mng;
	}

	/// <summary>Time running; a Sunrise Blonde batch and a Bakery crate ordered and delivered.</summary>
	static Manager Delivered()
	{
		Manager mng = Shop(play: true);
		Order("Coffee", 0);
		Order("Food", 0);
		Cmd("wait 30");
		return mng;
	}

	[Fact]
	public void J20_OrderedBeansArriveAsABatchAfterTheDelivery()
	{
		Manager mng = Shop(play: true);
		Order("Coffee", 1);
		// House Blend costs 4000.
		Assert.Equal(36000, mng.money);
		// Right after ordering, 29 seconds remain, so the 30-second wait covers the delivery.
		Assert.Equal("Ordering House Blend 29s", Screen(Supply));
		Cmd("wait 30");
		Assert.Empty(mng.pendingSupplies);
		Assert.Equal(60, mng.availableBatches.Single().cups);
		// The delivered batch holds 60 cups and leaves the pending list.
		Assert.Equal("House Blend\nFresh\n(60)", Screen(Supply));
	}

	[Fact]
	public void J21_OrderedFoodArrivesAsACrateAfterTheDelivery()
	{
		Manager mng = Shop(play: true);
		Order("Food", 1);
		// The Deli crate costs 8000.
		Assert.Equal(32000, mng.money);
		Cmd("call " + Supply + " SupplyMenuController CreateItems 1");
		Assert.Equal("Ordering Deli Crate 29s", Screen(Supply));
		Cmd("wait 30");
		Manager.FoodCrate crate = mng.foodOrders.Single();
		Assert.Equal(45, crate.servings);
		// A delivered crate is not in use until Use is clicked.
		Assert.False(crate.active);
		Assert.Equal("Food Crate\nFresh\n(45)", Screen(Supply));
	}

	[Fact]
	public void J22_StockShowsBatchesAndCratesThatAreRemovedOrUsed()
	{
		Manager mng = Delivered();
		Cmd("call " + Supply + " SupplyMenuController CreateItems 0");
		Assert.Equal("Sunrise Blonde\nFresh\n(20)", Screen(Supply));
		Cmd("call BatchControllerUI(Clone) BatchControllerUI Remove");
		Assert.Empty(mng.availableBatches);
		Cmd("call " + Supply + " SupplyMenuController CreateItems 1");
		Assert.Equal("Food Crate\nFresh\n(20)", Screen(Supply));
		Cmd("call CrateControllerUI(Clone) CrateControllerUI Use");
		// Use and DontUse toggle the crate's active flag; Remove takes it out of the stock.
		Assert.True(mng.foodOrders.Single().active);
		Assert.True(Commands.Find("CrateControllerUI(Clone)/Use").activeSelf);
		Cmd("call CrateControllerUI(Clone) CrateControllerUI DontUse");
		Assert.False(mng.foodOrders.Single().active);
		Cmd("call CrateControllerUI(Clone) CrateControllerUI Remove");
		Assert.Empty(mng.foodOrders);
	}

	[Fact]
	public void J25_FoodSlotIsStockedWithAResearchedFoodAndEmptied()
	{
		Manager mng = Display();
		Cmd("point Workstation1(Clone)/FoodDisplay");
		Cmd("click");
		Assert.True(mng.foodCameraEnabled);
		Cmd("point FoodSlot1/AddFoodButton");
		Cmd("click");
		Assert.Equal("Chocolate Cookies\nCrunchy cookies with chocolate chips.", Screen("FoodManagerMenu"));
		Cmd("wait 0.1");
		// The short wait comes after the menu opens and before Assign is called.
		Cmd("call FoodItemManagerControllerUI(Clone) FoodItemManagerControllerUI Assign");
		Manager.FoodSlotConfig slot = mng.foodSlots.Single();
		Assert.Equal(("ChocolateCookies", 1), (slot.food.assetId, slot.slot));
		// The crate's 20 servings become the display's remaining food, shown in the top bar.
		Assert.Equal(20, mng.remainingFood);
		Assert.Equal("20", Screen("MainUI/Top/FoodCount"));
		// At 20 servings the second food piece is shown and the third stays hidden.
		Assert.False(Commands.Find("ChocolateCookies(Clone)/Food3").activeSelf);
		Assert.True(Commands.Find("ChocolateCookies(Clone)/Food2").activeSelf);
		Assert.False(Commands.Find("FoodSlot1/AddFoodButton").activeSelf);
		Cmd("point FoodSlot1/ChocolateCookies(Clone)");
		// Remove works on the food under the pointer while the display is open.
		Cmd("gui Remove");
		Cmd("wait 0.1");
		Assert.Empty(mng.foodSlots);
		Assert.Null(GameObject.Find("ChocolateCookies(Clone)"));
		// The emptied slot offers its add button again.
		Assert.True(Commands.Find("FoodSlot1/AddFoodButton").activeSelf);
		Cmd("call MainUI MainUIController CloseFoodManager");
		Assert.False(mng.foodCameraEnabled);
	}

	[Fact]
	public void ClosedDisplayOffersNoRemoveForTheFoodUnderThePointer()
	{
		Manager mng = Display();
		StockSlot(1);
		Cmd("point FoodSlot1/ChocolateCookies(Clone)");
		Cmd("wait 0.1");
		// The display is closed before Remove, so the food under the pointer stays in its slot.
		Cmd("call MainUI MainUIController CloseFoodManager");
		Cmd("gui Remove");
		Cmd("wait 0.1");
		Assert.Single(mng.foodSlots);
		Assert.NotNull(GameObject.Find("ChocolateCookies(Clone)"));
	}

	[Fact]
	public void TheFoodSlotUnderThePointerIsHighlightedAndTheOldOneRestored()
	{
		Display();
		Cmd("point Workstation1(Clone)/FoodDisplay");
		Cmd("click");
		Renderer[] slots = { Get<Renderer>("FoodSlot0/AddFoodButton"), Get<Renderer>("FoodSlot1/AddFoodButton") };
		// Read before hovering; the assertions below compare material instances with Same.
		Material normal = slots[0].material;
		Cmd("point FoodSlot0/AddFoodButton");
		Cmd("wait 0.1");
		Assert.Same(Get<AddFoodButton>("FoodSlot0/AddFoodButton").hoverMat, slots[0].material);
		Cmd("point FoodSlot1/AddFoodButton");
		Cmd("wait 0.1");
		// Moving to another slot gives the first one its old material back.
		Assert.Same(normal, slots[0].material);
		Assert.Same(Get<AddFoodButton>("FoodSlot1/AddFoodButton").hoverMat, slots[1].material);
	}

	[Fact]
	public void DeliveryArrivesOnlyWhenItsTimeHasRun()
	{
		Manager mng = Shop(play: true);
		Order("Coffee", 0);
		Cmd("wait 29.5");
		// The paused 5 seconds do not count, so nothing arrives until 0.5 more seconds of play
		// make up the 30.
		Cmd("call MainUI MainUIController Pause");
		Cmd("wait 5");
		Assert.Empty(mng.availableBatches);
		Cmd("call MainUI MainUIController Play");
		Cmd("wait 0.5");
		Assert.Single(mng.availableBatches);
	}

	[Fact]
	public void FreshnessFallsWithTheRatesAndAnOldBatchReadsOld()
	{
		Manager mng = Delivered();
		Manager.CoffeeBatch batch = mng.availableBatches.Single();
		Manager.FoodCrate crate = mng.foodOrders.Single();
		float b0 = batch.freshness, c0 = crate.freshness;
		// Game seconds in one-second frames; a player clicks Ok on the dialogs that pause the game.
		for (int s = 0; s < 640; s++)
		{
			StandIn.Frame(1f);
			if (mng.activeNotification == Enumerators.Notification.Block) Ok();
			if (s == 99) Assert.Equal((11f, 9f), ((float)System.Math.Round(b0 - batch.freshness, 2), (float)System.Math.Round(c0 - crate.freshness, 2)));
		}
		Cmd("call " + Supply + " SupplyMenuController CreateItems 0");
		// After 640 seconds the batch reads OLD while the crate still reads OK.
		Assert.Equal("Sunrise Blonde\nOLD\n(20)", Screen(Supply));
		Cmd("call " + Supply + " SupplyMenuController CreateItems 1");
		Assert.Equal("Food Crate\nOK\n(20)", Screen(Supply));
	}

	[Fact]
	public void ServingsFallAsFoodIsSold()
	{
		Manager mng = Display();
		float money = mng.money;
		// Selling one serving at the cashier directly, without a customer.
		mng.ChargeFood(mng.availableFood.Single(), mng.stationCashier, out bool sold, out float freshness, out int quality);
		Cmd("wait 0.1");
		Assert.True(sold);
		Assert.Equal((19, 19), (mng.foodOrders.Single().servings, mng.remainingFood));
		// One sale takes a serving from both the crate and the display, 20 to 19, and earns 1100
		// at quality 60.
		Assert.Equal((money + 1100, 60), (mng.money, quality));
	}
}
