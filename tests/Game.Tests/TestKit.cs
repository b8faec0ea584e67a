// The shared fixture: a fresh stand-in and fresh saves per test, the host's scenes, and the host's commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestKit
{
	/// <summary>Resets the engine, registers the host's scenes; fresh saves unless keepSaves (a second run of the game).</summary>
	public static void Init(bool keepSaves = false)
	{
		string prefs = keepSaves ? StandIn.PlayerPrefsFile : Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
		StandIn.Reset();
		StandIn.PlayerPrefsFile = prefs;
		StandIn.Seed(1);
		HostGame.Register();
	}

	/// <summary>Starts the program as the host does and runs until the start screen is up.</summary>
	public static void Start(bool keepSaves = false)
	{
		Init(keepSaves);
		StandIn.LoadScene(HostGame.FirstScene);
		RunUntil(() => StandIn.SceneName == "StartScreen");
		StandIn.Frame();
	}

	/// <summary>From the start screen into the starter shop: the first empty slot, the starter location, Play.
	/// Names the shop on the welcome screen (and picks logo 0) unless name is null.</summary>
	public static Manager EnterGame(string name = "P")
	{
		Start();
		NewSlot(0);
		Manager mng = PlayStarter();
		if (name != null)
		{
			Cmd("set Welcome/Step1/NameInput InputField text \"" + name + "\"");
			Cmd("call Welcome WelcomeUIController SetCoffeeShopName");
			Cmd("call Welcome/Step2/Logos/LogoUI(Clone)#0 LogoUI SetLogo");
		}
		return mng;
	}

	/// <summary>On the profiles screen, empty slot k: the profile is created and the map opens.</summary>
	public static void NewSlot(int k)
	{
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		Cmd("call EmptySaveSlot(Clone)#" + k + " EmptySaveSlotUI Click");
		Cmd("wait 1");
	}

	/// <summary>On the start screen, the saved slot: its shop on the map, played.</summary>
	public static Manager LoadSlot()
	{
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		Cmd("call SaveSlot(Clone)/Content SaveSlotUI Click");
		Cmd("wait 1");
		return PlayStarter();
	}

	/// <summary>On the map: the starter location, Play; runs until the game has started.</summary>
	public static Manager PlayStarter()
	{
		Cmd("call StarterShop LocationPoint Select");
		Cmd("call LocationSelector LocationSelector Play");
		return WaitForGame();
	}

	/// <summary>In the new shop with the tutorial skipped; time running when play; the starter station
	/// (two spawn points: cashier, brewer) placed when station.</summary>
	public static Manager Shop(bool station = false, bool play = false)
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		if (play)
			Cmd("call MainUI MainUIController Play");
		if (station)
			PlaceStation();
		return mng;
	}

	/// <summary>The dialog's primary button (OK, Yes).</summary>
	public static void Ok() { Cmd("call Manager NotificationScreen ClickPrimary"); }

	/// <summary>The store's tab (Stations, Items, Machines, Drinks, Food), its k-th entry, Buy.</summary>
	public static void Buy(string tab, int k)
	{
		Cmd("call Store/Tabs/Tab" + tab + " Tab SelectTab");
		Cmd("call Store/Content/" + tab + "/" + (tab == "Drinks" ? "StoreSlotCoffee" : "StoreSlot") + "(Clone)#" + k + " StoreSlot Click");
		Cmd("call Store/Detail/Buy BuyItem Buy");
	}

	/// <summary>Machines tab: 0 grinder, 1 brewer, 2 airpot, 3 espresso.</summary>
	public static void BuyMachines(params int[] ks) { foreach (int k in ks) Buy("Machines", k); }

	/// <summary>The held item goes over cell (x, z) of the floor, is dropped there and confirmed.</summary>
	public static void Drop(float x, float z)
	{
		Cmd("wait 0.5");
		Cmd("point Grid " + x + " 0 " + z);
		Cmd("click");
		Cmd("gui OK");
	}

	/// <summary>Buys entry k of the Items tab and drops it on cell (x, z).</summary>
	public static void Place(int k, float x, float z)
	{
		Buy("Items", k);
		Drop(x, z);
	}

	/// <summary>Buys the starter station, places it and leaves edit mode.</summary>
	public static void PlaceStation()
	{
		Buy("Stations", 0);
		Drop(4.5f, 2.5f);
		Cmd("call MainUI MainUIController SetNormal");
	}

	/// <summary>Interviews at the lowest budget and hires the first candidate, n times.</summary>
	public static void Hire(int n = 1)
	{
		for (int i = 0; i < n; i++)
		{
			Cmd("call Store Store showEmployeeSearch");
			Cmd("call Hire HireController Interview");
			Cmd("call Hire HireController Hire");
		}
	}

	/// <summary>The shop with the station, grinder, brewer and airpot, Regular Coffee on the menu and one employee.
	/// The airpot holds 20 cups of that freshness (brewing needs delivered beans).</summary>
	public static Manager Serving(float freshness = 100)
	{
		Manager mng = Shop(station: true);
		BuyMachines(0, 1, 2);
		Buy("Drinks", 0);
		Hire();
		MachineController pot = mng.stationConfig.airpotControllers[0];
		pot.remainingCoffee = 20;
		pot.freshness = freshness;
		pot.coffeeQuality = 80;
		return mng;
	}

	/// <summary>Opens with the spawner held back; customers come only through Come.</summary>
	public static void OpenQuiet()
	{
		Get<Manager>("Manager").savingMng.activeProfile.acknowledgePrice = true;
		Cmd("set Spawner Spawner customersInShopLimit -1");
		Cmd("call MainUI MainUIController Open");
	}

	/// <summary>A customer from the spawner's prefab at the spawner, as Spawner makes one.</summary>
	public static Client Come(string name, string favorite = "RegularCoffee")
	{
		Spawner s = Get<Spawner>("Spawner");
		Client c = UnityEngine.Object.Instantiate(s.clientMale[0], s.transform.position, s.transform.rotation).GetComponent<Client>();
		c.name = name;
		c.favoriteDrink = new CommonObjects.AssetTuple(favorite, favorite);
		Get<Manager>("Manager").clients++;
		return c;
	}

	/// <summary>The Manager menu at a section, its first-time hint dismissed.</summary>
	public static void Manage(string section)
	{
		Cmd("call MainUI MainUIController ShowManager");
		Ok();
		Cmd("call ManagerMenu/Sections ManagerSectionController Show" + section);
	}

	/// <summary>From the Manager menu's Supply section: the order screen of Coffee (beans) or Food (crates), row k bought, the screen closed.</summary>
	public static void Order(string what, int k)
	{
		string row = what == "Coffee" ? "Bean" : what;
		Cmd("call MainUI MainUIController ShowManagerSupply");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController Order" + what);
		Cmd("call " + row + "ControllerUI(Clone)#" + k + " " + row + "ControllerUI Buy" + what + " " + k);
		Cmd("call SupplyMenu SupplyScreenController Close");
		Cmd("wait 0.1");
	}

	/// <summary>Time runs; a House Blend batch is ordered and delivered, and its assignment screen opens.</summary>
	public static void Beans()
	{
		Cmd("call MainUI MainUIController Play");
		Order("Coffee", 1);
		Cmd("wait 31");
		Cmd("call ManagerMenu/MenuSupply/Supply SupplyMenuController CreateItems 0");
		Cmd("call BatchControllerUI(Clone) BatchControllerUI Assign");
	}

	/// <summary>Beans delivered and assigned to the brewer; the menus closed.</summary>
	public static void BrewerBeans()
	{
		Beans();
		Cmd("call AssignMachineControllerUI(Clone) AssignMachineControllerUI Assign");
		Cmd("call AssignMachinesMenu AssignMachineController Close");
		Cmd("call ManagerMenu ManagerMenuController Close");
		Cmd("wait 0.5");
	}

	/// <summary>The pointer on the brewer, a click: the brewing screen opens.</summary>
	public static void OpenBrewer()
	{
		Cmd("point Brewer1(Clone)");
		Cmd("click");
		Cmd("wait 0.1");
	}

	/// <summary>The pointer on the food display, a click; food slot k's add button; the first researched food goes in.</summary>
	public static void StockSlot(int k)
	{
		Cmd("point Workstation1(Clone)/FoodDisplay");
		Cmd("click");
		Cmd("wait 0.2");
		Cmd("point FoodSlot" + k + "/AddFoodButton");
		Cmd("click");
		Cmd("wait 0.1");
		Cmd("call FoodItemManagerControllerUI(Clone) FoodItemManagerControllerUI Assign");
	}

	/// <summary>Runs until the game scene's Manager has started.</summary>
	public static Manager WaitForGame()
	{
		Manager mng = null;
		RunUntil(() => (mng = GameObject.Find("Manager")?.GetComponent<Manager>()) != null && mng.levels != null && mng.levels.Length > 0);
		return mng;
	}

	public static void RunUntil(Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++) StandIn.Frame();
		if (!done()) throw new TimeoutException("not reached in " + seconds + " s");
	}

	public static string Cmd(string line) { return Commands.Run(line); }

	/// <summary>What `show obj` prints.</summary>
	public static string Screen(string obj) { return Commands.Screen(Commands.Find(obj)); }

	public static T Get<T>(string obj) where T : Component { return Commands.Find(obj).GetComponent<T>(); }
}
