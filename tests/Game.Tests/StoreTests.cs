// The store, placing and editing items, research, the drink menu and the Manager menu (JOBS.md J9-J11, J15, J17-J19).
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

public class StoreTests
{
	/// <summary>Points at a placed item and clicks it (in edit mode: picks it up); then the drag option (Store, Sell) if given.</summary>
	static void Pick(string obj, string option = null)
	{
		// The pointer must be over the object before the click picks it up.
		Cmd("point " + obj);
		Cmd("click");
		if (option != null)
			Cmd("call DragOptions DragItemOptionsController " + option);
	}

	/// <summary>Out of edit mode, the Manager menu's stored items.</summary>
	static void StoredItems()
	{
		// Edit mode is left first, then the menu opens and switches to its items section.
		Cmd("call MainUI MainUIController SetNormal");
		Cmd("call MainUI MainUIController ShowManager");
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowItems");
	}

	/// <summary>
	/// Placed items are clones named after their asset id.
	/// </summary>
	static GameObject Placed(string id) { return Commands.Find(id + "(Clone)"); }

	/// <summary>
	/// Checks only the object's own active flag.
	/// </summary>
	static bool Active(string obj) { return Commands.Find(obj).activeSelf; }

	[Fact]
	public void J9_TabsShowPricesLevelLocksPagesAndNewTags()
	{
		Shop();
		Cmd("call Store/Tabs/TabDrinks Tab SelectTab");
		// Names longer than ten characters are cut to ten plus "..", as in Regular Co..
		Assert.StartsWith("Regular Co..\n$500\nEspresso\n$1500\nAmericano\n$2000\nLevel 2\n", Screen("Store/Content/Drinks"));
		Cmd("call Store Store NextItems");
		Assert.True(Active("Store/PrevArrow"));
		// 1000 reputation raises the level; its dialog needs Ok, and items it unlocks get the New
		// tag.
		Cmd("call Manager Manager ModifyRep 1000");
		Ok();
		Assert.True(Active("Store/Content/Drinks/StoreSlotCoffee(Clone)#2/New"));
		Cmd("call Store/Tabs/TabStations Tab SelectTab");
		Assert.Equal("Starter St..\n$10000\nPro Statio..\n$25000", Screen("Store/Content/Stations"));
		Assert.True(Active("Store/Content/Stations/StoreSlot(Clone)#1/New"));
	}

	[Fact]
	public void ItemAboveThePlayersLevelCannotBeBought()
	{
		Shop();
		Cmd("call Store/Tabs/TabStations Tab SelectTab");
		Cmd("call Store/Content/Stations/StoreSlot(Clone)#1 StoreSlot Click");
		Assert.False(Active("Store/Detail/Buy"));
		Assert.Contains("Level 2 required", Screen("Store/Detail"));
	}

	[Fact]
	public void J10_BoughtStationIsPlacedOnTheGridAndServesAsTheStation()
	{
		Manager mng = Shop();
		Buy("Stations", 0);
		// The first station costs 10000 of the 40000 start money.
		Assert.Equal(30000, mng.money);
		// Buying the station makes its Cashier child the cashier and gives two spawn points.
		Assert.Same(Placed("Workstation1").transform.FindChild("Cashier"), mng.stationCashier);
		Assert.Equal(2, mng.spawnPoints.Count);
		Drop(4.5f, 2.5f);
		// Dropped on cell centre (4.5, 2.5), the station stands at height 0.
		Assert.Equal(new Vector3(4.5f, 0, 2.5f), Placed("Workstation1").transform.position);
		Assert.Equal("Workstation1", mng.activeItems.Single().assetId);
		// After the drop nothing is left held on the grid.
		Assert.False(mng.GridHasActiveItem());
	}

	[Fact]
	public void J10_PlacedTableGetsTheChairPutBesideIt()
	{
		Manager mng = Shop();
		Place(0, 2.5f, 5.5f);
		Place(2, 1.5f, 5.5f);
		Table table = Placed("Table1").GetComponentInChildren<Table>();
		// A chair dropped in the cell beside the table becomes its only chair.
		Assert.Equal(Placed("Chair1").transform, table.chairs.Single());
		Assert.Same(table.transform.parent.gameObject, mng.GetTable(1));
		// The table and the chair cost 500 and 200 together.
		Assert.Equal(40000 - 500 - 200, mng.money);
	}

	[Fact]
	public void UsedCellRefusesADrop()
	{
		Manager mng = Shop();
		Place(4, 1.5f, 1.5f);
		// The second plant is dropped on the same cell: only one item is placed, and the refused
		// one stays held.
		Place(4, 1.5f, 1.5f);
		Assert.Single(mng.activeItems);
		Assert.True(mng.GridHasActiveItem());
	}

	[Fact]
	public void J11_EditModeMovesRotatesStoresAndSellsItems()
	{
		Manager mng = Shop();
		Place(4, 1.5f, 1.5f);
		Place(0, 5.5f, 5.5f);
		Cmd("call MainUI MainUIController SetNormal");
		// SetNormal leaves no overlay screen.
		Assert.Equal(Enumerators.overScreen.None, mng.activeScreen);
		Cmd("call MainUI MainUIController SetEdit");
		Pick("Plant1(Clone)");
		Cmd("gui Rotate");
		Drop(7.5f, 1.5f);
		Assert.Equal(new Vector3(7.5f, 0, 1.5f), Placed("Plant1").transform.position);
		// One Rotate turns the item 90 degrees.
		Assert.Equal(90, Placed("Plant1").transform.eulerAngles.y);
		Pick("Plant1(Clone)", "Store");
		// Stored items are grouped by asset with a count.
		Assert.Equal(1, mng.storedItems.Single(g => g.item.assetId == "Plant1").count);
		float money = mng.money;
		Pick("Table1(Clone)", "Sell");
		// Selling the table alone returns 350.
		Assert.Equal(money + 350, mng.money);
		Assert.Empty(mng.activeItems);
		// The sold table is also gone from the tables list.
		Assert.Empty(mng.tables);
	}

	[Fact]
	public void SoldTableSellsItsChairs()
	{
		Manager mng = Shop();
		Place(0, 2.5f, 5.5f);
		Place(2, 1.5f, 5.5f);
		float money = mng.money;
		Pick("Table1(Clone)", "Sell");
		// The 350 and 140 refunds match 70% of the 500 and 200 paid when the table and chair were
		// placed.
		Assert.Equal(money + 350 + 140, mng.money);
		Assert.Empty(mng.activeChairs);
	}

	/// <summary>A Small Table turned by 90 degrees on (2.5, 5.5): its chair cells are now in front and behind;
	/// a chair is put on the one behind.</summary>
	static Table TurnedTable()
	{
		Buy("Items", 0);
		Cmd("wait 0.5");
		Cmd("gui Rotate");
		Drop(2.5f, 5.5f);
		// The chair goes in the cell behind the turned table, (2.5, 6.5).
		Place(2, 2.5f, 6.5f);
		return Placed("Table1").GetComponentInChildren<Table>();
	}

	[Fact]
	public void TurnedItemCoversTheTurnedCells()
	{
		Shop();
		Table table = TurnedTable();
		Assert.Equal(Placed("Chair1").transform, table.chairs.Single());
		// The chair is turned to face the table.
		Assert.Equal(180, Placed("Chair1").transform.eulerAngles.y);
		// the cell beside the table is no chair cell any more
		Place(2, 1.5f, 5.5f);
		Assert.Single(table.chairs);
	}

	[Fact]
	public void TurnedItemComesBackTurnedAfterSaveAndLoad()
	{
		Shop();
		TurnedTable();
		// Saving and restarting with keepSaves must rebuild both rotations and the chair's cell.
		Cmd("call MainUI MainUIController Save");
		Start(keepSaves: true);
		LoadSlot();
		Assert.Equal(90, Placed("Table1").transform.eulerAngles.y);
		Assert.Equal(180, Placed("Chair1").transform.eulerAngles.y);
		Assert.Equal(new Vector3(2.5f, 0, 6.5f), Placed("Chair1").transform.position);
	}

	[Fact]
	public void J15_StoredItemIsPlacedBackOrSold()
	{
		Manager mng = Shop();
		Place(0, 2.5f, 2.5f);
		Place(4, 6.5f, 2.5f);
		Pick("Table1(Clone)", "Store");
		Pick("Plant1(Clone)", "Store");
		StoredItems();
		// Each stored item shows its name, description and count, in the order they were stored.
		Assert.Equal("Small Table\nA table for two.\n1\nPotted Plant\nA green plant for a corner.\n1", Screen("ManagerMenu/Items"));
		// Place false takes the first stored item, the table, which is then dropped on a new cell.
		Cmd("call ItemControllerUI(Clone)#0 ItemControllerUI Place false");
		Drop(4.5f, 5.5f);
		Assert.Same(Placed("Table1"), mng.GetTable(0));
		StoredItems();
		float money = mng.money;
		Cmd("call ItemControllerUI(Clone) ItemControllerUI Sell");
		// The remaining stored item, the plant, sells for 210.
		Assert.Equal(money + 210, mng.money);
		Assert.Empty(mng.storedItems);
		// Only the table that was placed back stays active.
		Assert.Equal("Table1", mng.activeItems.Single().assetId);
	}

	[Fact]
	public void J17_ResearchedDrinkAndFoodAreOwnedAndAvailable()
	{
		Manager mng = Shop();
		Buy("Drinks", 1);
		// Espresso costs 1500, and a researched drink is owned and goes straight onto the menu.
		Assert.Equal(38500, mng.money);
		Assert.Contains("Espresso", mng.ownedDrinks);
		Assert.Equal("Espresso", mng.menuDrinks.Single().assetId);
		Assert.Contains("Espresso\nOwned\n", Screen("Store/Content/Drinks"));
		Assert.True(Active("Store/Detail/Owned"));
		Buy("Food", 0);
		// Cookies cost another 800: 38500 - 800 = 37700.
		Assert.Equal(37700, mng.money);
		Assert.Equal("ChocolateCookies", mng.availableFood.Single().assetId);
	}

	[Fact]
	public void NotEnoughMoneyRefusesAPurchase()
	{
		Manager mng = Shop();
		// 1000 is less than Espresso's 1500, so the purchase is refused and Buy stays visible.
		Cmd("set Manager Manager money 1000");
		Buy("Drinks", 1);
		Assert.Equal(1000, mng.money);
		Assert.Empty(mng.ownedDrinks);
		Assert.True(Active("Store/Detail/Buy"));
	}

	[Fact]
	public void J18_DrinkMenuAddsRemovesAndUsesTheSeasonalMenu()
	{
		Manager mng = Shop();
		Buy("Drinks", 0);
		Buy("Drinks", 1);
		Cmd("call MainUI MainUIController ShowManager");
		Ok();
		// A shop starts on its normal menu.
		Assert.EndsWith("Using Normal Menu", Screen("ManagerMenu/MenuSupply/Drinks"));
		// Removing entry #0 leaves only Regular Coffee, so Espresso was the first entry.
		Cmd("call DrinkControllerNewMenuUI(Clone)#0 DrinkControllerNewMenuUI RemoveFromMenu");
		Assert.Equal("RegularCoffee", mng.menuDrinks.Single().assetId);
		Cmd("call ManagerMenu/MenuSupply/Drinks DrinksMenuController AddDrinks");
		Ok();
		Cmd("call AddDrinksMenu/Panel/DrinkControllerUI(Clone) DrinkControllerUI Add");
		Assert.Equal(2, mng.menuDrinks.Count);
		Cmd("call AddDrinksMenu AddDrinksController Close");
		Cmd("call ManagerMenu/MenuSupply/Drinks DrinksMenuController ClickManageMenu");
		Ok();
		// The season's name is also the path of its menu button.
		string season = mng.currentSeason.ToString();
		Cmd("call MenuManage/" + season + "/Button EditCreateMenuButton EditMenu");
		Cmd("call ManagerMenu/MenuSupply/Drinks DrinksMenuController AddDrinks");
		Cmd("call AddDrinksMenu/Panel/DrinkControllerUI(Clone)#0 DrinkControllerUI Add");
		Cmd("call AddDrinksMenu AddDrinksController Close");
		Cmd("call ManagerMenu/MenuSupply/Drinks DrinksMenuController GoBackFromEdit");
		Cmd("set UseSeasonal Toggle isOn true");
		Cmd("call ManagerMenu/MenuSupply/Drinks DrinksMenuController UseSeasonalToggle");
		// The seasonal menu, given one drink, becomes the active menu, and only that drink is
		// served.
		Assert.Equal(season, mng.drinkMenus.Single(m => m.active).name);
		Assert.Single(mng.menuDrinks);
	}

	[Fact]
	public void DrinkWithAMachineMissingIsFlagged()
	{
		Shop();
		Buy("Drinks", 0);
		Cmd("call MainUI MainUIController ShowManager");
		// With no machines placed, Regular Coffee is flagged.
		Assert.Contains("Regular Coffee\nH\nNot enough machines", Screen("ManagerMenu/MenuSupply/Drinks"));
	}

	[Fact]
	public void J19_ManagerMenuOpensAndSwitchesSections()
	{
		Manager mng = Shop();
		Cmd("call MainUI MainUIController ShowManager");
		Assert.Equal(Enumerators.overScreen.Manager, mng.activeScreen);
		// activeInHierarchy is checked because the drinks panel sits inside the opened menu.
		Assert.True(Commands.Find("ManagerMenu/MenuSupply/Drinks").activeInHierarchy);
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowReports");
		Assert.False(Active("ManagerMenu/MenuSupply"));
		Assert.True(Active("ManagerMenu/Reports"));
		Cmd("call ManagerMenu/Sections ManagerSectionController ShowItems");
		// With nothing stored, the items section shows its empty text.
		Assert.True(Active("ManagerMenu/Items/Group/Empty Text"));
		Cmd("call ManagerMenu ManagerMenuController Close");
		// GameObject.Find misses inactive objects, so null shows the menu is closed.
		Assert.Null(GameObject.Find("ManagerMenu"));
		Assert.Equal(Enumerators.overScreen.None, mng.activeScreen);
	}
}
