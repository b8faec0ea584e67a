/*
 * Runs the central loop of a coffee shop simulation: Unity calls Awake, Start, Update and OnGUI
 * here, and Start builds the catalogues, finds sibling components and, when load is set, restores
 * a saved game through LoadProgress. Each frame HandleTime advances the week and month clock,
 * supply deliveries, freshness decay, boosts and stock counters, while HandleInput maps keys to
 * pause and speed. Money, reputation, menus, machines, the station and customers live in fields
 * here, and other components change them through public methods such as RemoveMoney, ChargeDrink,
 * BuyMachine and ReplaceStation. Save copies this state into the saving component's profile and
 * coffee shop records. LoadProgress rebuilds the scene from those records in a fixed order: items
 * and station, chairs, grids, employees, machines, drinks and menus, food, brewer links, then
 * customers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public class Manager : MonoBehaviour
{
	public int coffeeid = 0;
	/// <summary>
	/// Index into levels; starts at 1, and ModifyRep advances it by one step when levelProgress
	/// passes levels[currentLevel], never beyond levels.Length - 1.
	/// </summary>
	public int currentLevel = 1;
	/// <summary>
	/// When true, Start calls LoadProgress once the branding and marketing catalogues have been
	/// parsed.
	/// </summary>
	public bool load = true;
	[HideInInspector]
	public bool fixedCamera = true;

	//Items instance
	[HideInInspector]
	public List<Drink> availableDrinks;
	public List<Food> availableFood;
	public List<Bean> availableBeans;
	public List<FoodCrate> availableFoodCrates;
	public List<FoodSlotConfig> foodSlots;
	/// <summary>
	/// Bean stock in delivery order; index i pairs with batchesReferences[i], and RemoveFromBatch
	/// always draws from index 0.
	/// </summary>
	public List<CoffeeBatch> availableBatches;
	public List<FoodCrate> foodOrders;
	public List<Machine> availableMachines;
	public List<ItemGroup> storedItems;
	public List<MachineGroup> storedMachines;
	/// <summary>
	/// Logo and cup pairs parsed in Start; logosTextures holds the preview sprite at the same
	/// index, and brandingIndex selects one entry.
	/// </summary>
	private List<Branding> brandingCatalogue;
	/// <summary>
	/// UI scale factor, Screen.height / 768, recomputed every Update and multiplied into every
	/// OnGUI rectangle and money notification position; at 1080 pixels it is 1.40625.
	/// </summary>
	[HideInInspector]
	public float scale = 1;
	/// <summary>
	/// Calendar counters advanced by HandleTime: four weeks make a month and twelve months a year,
	/// each counter starting at 1.
	/// </summary>
	[HideInInspector]
	public int year = 1;
	[HideInInspector]
	public int month = 1;
	[HideInInspector]
	public int week = 1;
	/// <summary>
	/// Copied from the save in LoadProgress and passed when cups and bags are recreated for
	/// restored customers.
	/// </summary>
	[HideInInspector]
	public int brandingIndex;
	private string speedText = ">";
	/// <summary>
	/// Root transform of the placed workstation, set only through SetStation; it stays null until a
	/// station is placed or loaded, which is why many methods test stationConfig before using it.
	/// </summary>
	[HideInInspector]
	public Transform activeStation;
	[HideInInspector]
	public StationConfig stationConfig;
	[HideInInspector]
	public Transform stationCashier;
	[HideInInspector]
	public Cashier stationCashierScript;
	/// <summary>
	/// Children of the station's EmployeeSpawnPoints node in hierarchy order; saved employee stats
	/// keep an index into this list.
	/// </summary>
	public List<Transform> spawnPoints;

	//Other managers
	[HideInInspector]
	public EmployeeManager employeeMng;
	public Store storeRef;	
	public List<Drink> menuDrinks;
	public List<DrinkMenu> drinkMenus;
	public List<Food> menuFood;
	List<Transform> availableTables;

	//Hash to store information about the beverages and food sold
	public HashSet<string> ownedDrinks;
	public HashSet<string> ownedFood;
	public Hashtable ownedMachines;
	public Hashtable ownedBeans;
	/// <summary>
	/// Sales tallies keyed by asset id; each value is a KeyValuePair of display name and units
	/// sold, updated by ChargeDrink and ChargeFood and turned into sorted lists by GetTopDrinks and
	/// GetTopFood.
	/// </summary>
	public Hashtable soldDrinks;
	public Hashtable soldFood;

	//Dynamics instances
	public List<GameObject> tables;
	[HideInInspector]
	public MachineController activeMachineController;
	[HideInInspector]
	public SoundManager soundMng;
	[HideInInspector]
	public MusicManager musicMng;
	[HideInInspector]
	public NotificationScreen notificationMng;
	[HideInInspector]
	public IconNotifications iconNotificationsMng;
	[HideInInspector]
	public EffectsManager effectsMng;
	[HideInInspector]
	public Spawner spawner;
	[HideInInspector]
	public Tooltip tooltip;
	RandomEvents rndEventMng;
	[HideInInspector]
	public Bonuses bonuses;

	public int clients = 0;
	/// <summary>
	/// Thresholds filled in Start after loading; ModifyRep compares levelProgress with levels and
	/// repProgress with repLevels, and clamps each progress value to the last entry of its array.
	/// </summary>
	public int[] repLevels;
	public int[] levels;
	public float levelProgress = 0;
	public int currentRepLevel = 0;
	public float repProgress = 0;
	/// <summary>
	/// Last value passed to ModifyRep, kept for other components to read.
	/// </summary>
	public float repLastModification = 0;
	public float repFadeTime = 0;
	private float currRepFade;
	/// <summary>
	/// Sum of active campaign boosts and extra boosts, recomputed by CalculateBoost on every frame
	/// that HandleTime processes time.
	/// </summary>
	public int boost = 0;
	/// <summary>
	/// Temporary boosts added by StartBoost; HandleTime decays them and drops each one once it
	/// reaches zero.
	/// </summary>
	private List<ExtraBoost> repBoosts;
	/// <summary>
	/// For the batch at the same index in availableBatches, the indices of brewer controllers using
	/// it; a list is added and removed together with its batch so the two stay aligned.
	/// </summary>
	public List<List<int>> batchesReferences;
	public bool useSeasonalMenus = false;

	/// <summary>
	/// Orders counting down to delivery; HandleTime turns expired bean orders into batches and
	/// expired food orders into foodOrders entries.
	/// </summary>
	public List<SupplyOrder> pendingSupplies;

	//global object references
	[HideInInspector]
	public Camera gameCamera;
	/// <summary>
	/// Derived from month by CalculateCurrentSeason; its ToString text must equal a DrinkMenu name
	/// for SetActiveMenu to find the seasonal menu.
	/// </summary>
	public Enumerators.Seasons currentSeason = Enumerators.Seasons.Spring;

	//temp values
	public float money = 0;
	/// <summary>
	/// Freshness points lost per scaled second; at 0.11 a batch at 100 reaches 0 after about 909
	/// seconds of game time, and sooner in real time at higher game speeds.
	/// </summary>
	public float freshnessRate = 0.11f;
	/// <summary>
	/// The food crate rate works the same way: 100 / 0.09 is about 1111 scaled seconds from full to
	/// zero.
	/// </summary>
	public float foodFreshnessRate = 0.09f;
	public GUIStyle infoStyleWhite;
	/// <summary>
	/// Which overlay owns the screen; Edit blocks the keyboard shortcuts and Play, and SetBrewer
	/// only opens when the value is None.
	/// </summary>
	public Enumerators.overScreen activeScreen = Enumerators.overScreen.None;
	public Enumerators.managerScreen activeManagerScreen = Enumerators.managerScreen.MainMenu;
	public Enumerators.managerMenuSupplyScreen activeManagerMenuScreen = Enumerators.managerMenuSupplyScreen.Menu;
	public Enumerators.managerMarketingScreen activeManagerMarketingScreen = Enumerators.managerMarketingScreen.Basic;
	public Enumerators.Notification activeNotification = Enumerators.Notification.None;
	public bool foodCameraEnabled;
	public bool open = false;
	/// <summary>
	/// Placement grids; Save and LoadProgress walk them by index, so the saved gridPoints list must
	/// line up with this array.
	/// </summary>
	public Grid[] grid;
    [HideInInspector]
    private AstarPath aStar;
	/// <summary>
	/// Pools of customer thought strings, filled once by AssetManager.GetThoughts in Start and
	/// sampled by GetRandomThought.
	/// </summary>
	private string[] randomThoughts;
	private string[] favoritePosThoughts;
	private string[] favoriteNegThoughts;
	private string[] favoriteFoodPosThoughts;
	private string[] favoriteFoodNegThoughts;
	private string[] speedPosThoughts;
	private string[] speedNegThoughts;
	private string[] qualityPosThoughts;
	private string[] qualityNegThoughts;
	private string[] servicePosThoughts;
	private string[] serviceNegThoughts;
	private string[] oldThoughts;
	private string[] freshThoughts;
	private string[] noCoffeeThoughts;
	private string[] noRegularCoffeeThoughts;
	private string[] speedPosThoughtsReview;
	private string[] speedNegThoughtsReview;
	private string[] qualityPosThoughtsReview;
	private string[] qualityNegThoughtsReview;
	private string[] servicePosThoughtsReview;
	private string[] serviceNegThoughtsReview;
	private string[] oldThoughtsReview;
	private string[] freshThoughtsReview;
	private string[] noCoffeeThoughtsReview;
	private string[] noRegularCoffeeThoughtsReview;
	/// <summary>
	/// Each Vector2 is a min/max pair that GetExpected samples for the current reputation level.
	/// </summary>
	private Vector2[] expectedQuality;
	/// <summary>
	/// Stock counters rebuilt at the end of every HandleTime call: airpot coffee, cups of
	/// espresso-assigned batches and servings of active food crates; all three are zero without a
	/// station.
	/// </summary>
	public int remainingRegular = 0;
	public int remainingEspresso = 0;
	public int remainingFood = 0;

	//Bankrupt variables
	public GUIStyle bankruptStyle;
	/// <summary>
	/// Set by HandleTime once money drops below -10000; OnGUI then draws the bankrupt overlay
	/// instead of the cash label.
	/// </summary>
	private bool bankrupt;

	//Stats Control varaibles
	public int totalClients; 
	/// <summary>
	/// Lifetime counters raised by the charge methods and written into the save.
	/// </summary>
	public int totalDrinks; 
	public int totalFood; 
	/// <summary>
	/// monthStatus accumulates the current month's income and costs; SubstractExpenses snapshots it
	/// into lastMonthStatus and starts a fresh one.
	/// </summary>
	[HideInInspector]
	public MonthStatus lastMonthStatus;
	public MonthStatus monthStatus;
	/// <summary>
	/// Running sum of income minus expenses across all closed months.
	/// </summary>
	public float totalProfit;

	//Marketing Variables
	public List<MarketingCampaign> basicMarketing;
	public List<MarketingCampaign> intermediateMarketing;
	public List<MarketingCampaign> advancedMarketing;
	/// <summary>
	/// Number of active campaigns across the three tiers, recounted on every frame that time is
	/// processed.
	/// </summary>
	int activeMktCampaigns = 0;
	int activeManagerMarketingIdx = 0;

	//Time variables
	public float weekTime; //One week will last this amount of seconds
	/// <summary>
	/// Seconds left in the current week; it counts down with scaled time and resets to weekTime at
	/// each rollover.
	/// </summary>
	private float currentWeekTime;
	public bool timeRunning = false;
	[HideInInspector]
	public int speedStatus = 0;
	/// <summary>
	/// Time.timeScale saved by Pause and restored by Play.
	/// </summary>
	public float speedBeforePause = 1;
	/// <summary>
	/// Indexed through CommonHelpers.GetSeasonIndex to show a logo in the season change popup.
	/// </summary>
	public Seasons[] seasons;
	/// <summary>
	/// Whether time was running at the last Pause call; Play(true) resumes only when it was.
	/// </summary>
	private bool timeWasRunning = false;

	//Branding
	[HideInInspector]
	public List<Sprite> logosTextures;

	//Game Status variables
	[HideInInspector]
	public bool showWelcome = true;
	[HideInInspector]
	public bool showTutorial = true;
	/// <summary>
	/// While true, Space and the speed keys are ignored, TogglePausePlay does nothing, supply and
	/// freshness updates run even when paused, and BuyMachine limits what can be bought.
	/// </summary>
	public bool onTutorial = false;

	//Saving vars
	private float savedTime = 2.0f;

	//Global Styles/Textures
	public Texture progressBack;
	
	//Employee Happiness variables
	public Sprite[] emotions;
	public string[] emotionalState;

	//Styles for the User Interface
	static Texture2D _staticRectTexture;
	/// <summary>
	/// Created on first use by GUIDrawRect and reused for every later call, together with the 1x1
	/// texture above it.
	/// </summary>
	static GUIStyle _staticRectStyle;
	public GUIStyle okButtonStyle;
	public GUIStyle rotateButtonStyle;
	public GUISkin scrollStyle;
	[HideInInspector]
	public Trending trendingMng;
	public GUIStyle revertStyle;
	public GUIStyle exitStyle;
	public GUIStyle saveStyle;

	//Saving Scenario
	[HideInInspector]
	public SavingSystem savingMng;	

	//Items in map for saving
	public List<SavingSystem.sItem> activeItems;
	/// <summary>
	/// Records of placed items and chairs; Save hands these same list objects to the save data, and
	/// LoadProgress replaces them with the saved lists.
	/// </summary>
	public List<SavingSystem.sItem> activeChairs;

	//Saving tmp values
	bool saving = false;
	/// <summary>
	/// saved keeps the "saved..." label on screen in OnGUI until savedTime counts down to zero.
	/// </summary>
	bool saved = false;
	int logoIndex = 0;
	/// <summary>
	/// Unscaled seconds since the last autosave; Update saves after 900 of them, so neither game
	/// speed nor pause changes the interval.
	/// </summary>
	float timeSinceLastSave = 0f;

	//Scene GameObjects
	public GameObject managerMenu;
	public GameObject supplyScreen;
	public GameObject assignScreen;
	public GameObject foodScreen;
	public GameObject welcomeScreen;
	public GameObject brewingScreen;
	public GameObject addDrinksScreen;
	public GameObject mainUI;
	[HideInInspector]
	public MainUIController mainUIController;
	public GameObject hireScreen;
	public GameObject workstationScreen;
	public GameObject trainingScreen;
	public GameObject logoScreen;
	public GameObject emotionsScreen;
	public GameObject MachineReplaceScreen;
	public DragItemOptionsController dragOptionsScreen;
	public List<Missions.Mission> activeMissions;
	public MissionsManager missionsMng;
	public AwardsManager coffeeAwards;
	public LoadingManager loadingMng;
	[HideInInspector]
	public DrinkReputationManager drinkReputationMng;
	public bool mouseOverMachine = false;

	/**
	 * Load the catalogues into the AssetManager and hide the store while the
	 * welcome screen is shown.
	 */
	void Awake()
	{
        // Awake runs before any Start in the scene, so the catalogues are ready when Start asks
        // AssetManager for beans and drinks.
        AssetManager.LoadCatalogue();

		if(showWelcome)
		{
			// The store is hidden while the welcome screen shows; LoadProgress turns it back on
			// when the save says the welcome is finished.
			GameObject.Find("Store").SetActive(false);
		}
	}

	/**
	 * When the game has been launched, initialize everything required to do that.
	 * 
	 * All the florish-type of things will be managed by other components such as the 
	 * SoundManager or things like that.
	 */
	void Start()
	{
		// New game defaults; LoadProgress overwrites money and the totals when a save is loaded.
		totalClients = 0;
		totalProfit = 0;
		money = 40000f;

		//Use Current Time as a WeekTime than the game can continue after play again
		this.currentWeekTime = this.weekTime;

		//Calculate apropiate scale for 16:10
		scale = Screen.height / 768f;

		//Set timeScale to 1, it could have been modified a previous session
		Time.timeScale = 1;

		//Modify Interface Styles
		infoStyleWhite.fontSize = (int)(infoStyleWhite.fontSize * scale);
		// Font sizes are multiplied once and truncated to int; at scale 1.40625 a size of 20
		// becomes 28.
		bankruptStyle.fontSize = (int)(bankruptStyle.fontSize * scale);
		revertStyle.fontSize = (int)(revertStyle.fontSize * scale);
		exitStyle.fontSize = (int)(exitStyle.fontSize * scale);
		saveStyle.fontSize = (int)(saveStyle.fontSize * scale);

		//Setup Catalogue and script references
		availableDrinks = new List<Drink>();
		availableFood = new List<Food>();
		availableBeans = AssetManager.GetBeanCatalogue();
		availableMachines = new List<Machine>();
		availableBatches = new List<CoffeeBatch>();
		batchesReferences = new List<List<int>>();
		brandingCatalogue = new List<Branding>();
		foodOrders = new List<FoodCrate>();
		foodSlots = new List<FoodSlotConfig>();
		menuDrinks = new List<Drink>();

		// Five menus are created in this order every time; SetActiveMenu and LoadProgress find
		// them by name, and only Normal starts marked as created.
		drinkMenus = new List<DrinkMenu>();
		drinkMenus.Add(new DrinkMenu("Normal"));
		drinkMenus[0].createdMenu = true;
		drinkMenus.Add(new DrinkMenu("Spring"));
		drinkMenus.Add(new DrinkMenu("Summer"));
		drinkMenus.Add(new DrinkMenu("Autumn"));
		drinkMenus.Add(new DrinkMenu("Winter"));

		ownedDrinks = new HashSet<string>();
		ownedFood = new HashSet<string>();
		ownedMachines = new Hashtable();
		soldDrinks = new Hashtable();
		soldFood = new Hashtable();

		tables = new List<GameObject>();
		storedItems = new List<ItemGroup>();
		storedMachines = new List<MachineGroup>();
		basicMarketing = new List<MarketingCampaign>();
		intermediateMarketing = new List<MarketingCampaign>();		
		advancedMarketing = new List<MarketingCampaign>();
		pendingSupplies = new List<SupplyOrder>();
		// Scene lookups by object name; if Spawner, Game Camera or A* is missing, Find returns
		// null and the GetComponent call throws.
		spawner = GameObject.Find("Spawner").GetComponent<Spawner>();
		gameCamera = GameObject.Find("Game Camera").GetComponent<Camera>();
		aStar = GameObject.Find("A*").GetComponent<AstarPath>();
		mainUIController = mainUI.GetComponent<MainUIController>();
		soundMng = GetComponent<SoundManager>();
		musicMng = GetComponent<MusicManager>();
		employeeMng = GetComponent<EmployeeManager>();
		notificationMng = GetComponent<NotificationScreen>();
		iconNotificationsMng = GetComponent<IconNotifications>();
		effectsMng = gameCamera.GetComponent<EffectsManager>();
		trendingMng = GetComponent<Trending>();
		tooltip = GetComponent<Tooltip>();
		savingMng = GetComponent<SavingSystem>();
		rndEventMng = GetComponent<RandomEvents>();
		bonuses = GetComponent<Bonuses>();
		repBoosts = new List<ExtraBoost>();
		drinkReputationMng = GetComponent<DrinkReputationManager>();
		// Applies the saved sound and music volumes before any gameplay sound plays.
		soundMng.audioSettings.SetAudioVolume(savingMng.mainSettings.soundEffectsVolume, savingMng.mainSettings.musicVolume);
		activeItems = new List<SavingSystem.sItem>();
		activeChairs = new List<SavingSystem.sItem>();

		// Each grid scans its walkable area at start; LoadProgress scans again after it restores
		// the grid slots.
		for(int i = 0; i < grid.Length; i++) { 
			grid[i].ScanWalkable();
		}

		//Get list of logos and add them to the list of sprites
		AssetManager.LoadBranding();
		// Each branding entry is split on '/': part 0 is the logo and part 1 the cup.
		string[] brandingAssets = AssetManager.GetBrandingCatalogue();

		for(int i = 0; i < brandingAssets.Length; i++) {
			brandingCatalogue.Add(new Branding(brandingAssets[i].Split('/')[0], brandingAssets[i].Split('/')[1]));
		}

		logosTextures = new List<Sprite>();

		// One preview sprite per branding entry, so logosTextures[i] matches brandingCatalogue[i]
		// and a saved brandingIndex selects both.
		for(int i = 0; i < brandingCatalogue.Count; i++) {
			logosTextures.Add(AssetManager.CreateLogoPreview(brandingCatalogue[i].logo));
		}

		//Load the information of the MarketingCampaigns
		AssetManager.LoadMarketing();
		// Each campaign entry is '/'-separated: a tier tag b, i or a, then name, description,
		// cost, lower and higher trend, time impact, lower and higher hold time. An entry with any
		// other tag is skipped.
		string[] marketingAssets = AssetManager.GetMarketingCatalogue();

		for(int i = 0; i < marketingAssets.Length; i++) {
			string[] campaignData = marketingAssets[i].Split('/');

			switch(campaignData[0]) {
				case "b":
					basicMarketing.Add(new MarketingCampaign(campaignData[1],campaignData[2],float.Parse(campaignData[3]),int.Parse(campaignData[4]),int.Parse(campaignData[5]),float.Parse(campaignData[6]),float.Parse(campaignData[7]),float.Parse(campaignData[8])));
					break;
				case "i":
					intermediateMarketing.Add(new MarketingCampaign(campaignData[1],campaignData[2],float.Parse(campaignData[3]),int.Parse(campaignData[4]),int.Parse(campaignData[5]),float.Parse(campaignData[6]),float.Parse(campaignData[7]),float.Parse(campaignData[8])));
					break;
				case "a":
					advancedMarketing.Add(new MarketingCampaign(campaignData[1],campaignData[2],float.Parse(campaignData[3]),int.Parse(campaignData[4]),int.Parse(campaignData[5]),float.Parse(campaignData[6]),float.Parse(campaignData[7]),float.Parse(campaignData[8])));
					break;
			}
		}

		// Loading runs only after the branding and marketing catalogues exist, because
		// LoadProgress indexes logosTextures and copies saved campaign state onto these catalogue
		// entries by name.
		if(load)
		{
			LoadProgress();
		}

		// Runs for new and loaded games alike, after any saved drinks are in place.
		drinkReputationMng.UpdateDrinksReputation();

		//Number of Clients Needed to Gain Reputation
		levels = new int[]{200,700,2000,5000,8000,15000};
		// repLevels has seven thresholds, matching the seven expectedQuality ranges, so
		// currentRepLevel is a valid index into both.
		repLevels = new int[] { 100, 500, 1500, 3000, 5000, 7500, 10500 }; 
		expectedQuality = new Vector2[] { new Vector2(1, 5), new Vector2(5, 7), new Vector2(7, 14), new Vector2(25, 35), new Vector2(40, 55), new Vector2(60, 80), new Vector2(85, 110) };

		AssetManager.LoadThoughts();
		// GetThoughts fills all twenty-five pools through out parameters, so the order of the
		// arguments here decides which pool receives which list.
		AssetManager.GetThoughts(out randomThoughts, out favoritePosThoughts, out favoriteNegThoughts, out speedPosThoughts, out speedNegThoughts, out qualityPosThoughts, out qualityNegThoughts, out servicePosThoughts, out serviceNegThoughts, out favoriteFoodPosThoughts, out favoriteFoodNegThoughts, out freshThoughts, out oldThoughts, out noCoffeeThoughts, out noRegularCoffeeThoughts, out speedPosThoughtsReview, out speedNegThoughtsReview, out qualityPosThoughtsReview, out qualityNegThoughtsReview, out servicePosThoughtsReview, out serviceNegThoughtsReview, out freshThoughtsReview, out oldThoughtsReview, out noCoffeeThoughtsReview, out noRegularCoffeeThoughtsReview);

		// A game still at the welcome stage replaces the main UI with the welcome screen.
		if(showWelcome)
		{
			mainUI.SetActive(false);
			welcomeScreen.SetActive(true);
		}
	}

	/**
	 * Every frame do few different things, the calculation over the time flow, check
	 * some status over some time and the user input system is called from this method.
	 */
	void Update()
	{
		//Calculate apropiate scale for 16:10
		scale = Screen.height / 768f;

		// Time is advanced before input is read, so a pause key pressed in this frame first
		// affects the next HandleTime call.
		HandleTime();
		HandleInput();
		
		// Keeps the manager menu open whenever Manager is the active overlay, reopening it at the
		// last manager screen if something deactivated it.
		if(activeScreen == Enumerators.overScreen.Manager && !managerMenu.activeInHierarchy)
		{
			managerMenu.SetActive(true);
			managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);
		}

		// The autosave timer accumulates only while autosave is enabled; turning autosave off
		// resets the count to zero.
		if(savingMng.mainSettings.autosave)
		{
			timeSinceLastSave += Time.unscaledDeltaTime;
		}
		else
		{
			timeSinceLastSave = 0;
		}

		// 900 unscaled seconds is fifteen minutes; while the UI is blocked the timer keeps
		// growing, and the save happens on the first unblocked frame.
		if(timeSinceLastSave > 900 && IsUINotBlocked())
		{
			timeSinceLastSave = 0;
			Save();
		}
	}

	/**
	 * The OnGUI is not preferible to use, however, in this block we are 
	 * showing all the elements that previously we need to have a good
	 * screen.
	 */
	void OnGUI()
	{
		// Depth 1 places this GUI behind OnGUI layers that use a lower depth.
		GUI.depth = 1;
		GUI.skin = scrollStyle;

		if(saving)
		{
			GUI.Label(new Rect(Screen.width* 0.5f - 100* scale, Screen.height * 0.5f - 50* scale, 200* scale, 100* scale),"saving...", saveStyle);
		}
		else if(saved)
		{
			// After a save, the "saved..." label stays until savedTime, which Save resets to 2,
			// counts down to zero.
			this.savedTime -= Time.deltaTime;
			if(savedTime <= 0)
				saved = false;
			
			GUI.Label(new Rect(Screen.width* 0.5f - 100* scale, Screen.height * 0.5f - 50* scale, 200* scale, 100* scale), "saved...", saveStyle);
		}


		// The bankrupt overlay replaces all other OnGUI content and offers to reload the current
		// scene or to return to the start screen.
		if(bankrupt)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), progressBack);
			GUI.Label(new Rect(Screen.width * 0.5f - 400 * scale, Screen.height * 0.5f - 200* scale, 800* scale, 300* scale), "BANKRUPT", bankruptStyle);
			
			if(GUI.Button(new Rect(Screen.width * 0.5f - 230 * scale, Screen.height * 0.5f, 220* scale, 80* scale), "Revert to last\nSave", revertStyle))
			{
				loadingMng.LoadLevel(Application.loadedLevelName);
			}
			
			if(GUI.Button(new Rect(Screen.width * 0.5f + 10 * scale , Screen.height * 0.5f, 220* scale, 80* scale), "Exit to Menu", exitStyle))
			{
				loadingMng.LoadLevel("StartScreen");
			}
		}
		else if(!showWelcome && activeScreen == Enumerators.overScreen.Edit)
		{
			GUI.BeginGroup(new Rect(20* scale, 20* scale, 300* scale, 190 * scale));

			// Cash is shortened by magnitude: 2500 shows as 2.5K, 1500000 as 1.5M, and 999 as 999;
			// negative balances use the same thresholds through Mathf.Abs.
			if(Mathf.Abs(money) >= 1000)
			{
				if(Mathf.Abs(money) > 1000000)
				{
					GUI.Label(new Rect(10 * scale, 10 * scale, 100 * scale, 20 * scale), "Cash: $ " + (money / 1000000).ToString() + "M", infoStyleWhite);
				}
				else
				{	
					GUI.Label(new Rect(10 * scale, 10 * scale, 100 * scale, 20 * scale), "Cash: $ " + (money / 1000).ToString() + "K", infoStyleWhite);
				}
			}
			else
			{
				GUI.Label(new Rect(10 * scale, 10 * scale, 100 * scale, 20 * scale), "Cash: $ " + (money).ToString(), infoStyleWhite);
			}

			GUI.EndGroup();				
		}
	}

	/**
	 * Save method is the most important one, as it takes all the values dissamminated around the whole game
	 * component and set it to its corresponding position into the savingMng variable.
	 */
	public void Save()
	{
		// Save copies live state into savingMng.activeCoffeeShop (the shop) and
		// savingMng.activeProfile (money, level, storage, unlocks), then writes everything with
		// SaveProfile at the end.
		saving = true;

		//Coffee Shop Data
		savingMng.activeCoffeeShop.clients = clients;
		savingMng.activeProfile.currentLevel = currentLevel;
		savingMng.activeProfile.levelProgress = levelProgress;
		savingMng.activeCoffeeShop.currentRepLevel = currentRepLevel;
		savingMng.activeCoffeeShop.repProgress = repProgress;
		savingMng.activeProfile.money = money;
		savingMng.activeCoffeeShop.open = open;
		savingMng.activeProfile.showTutorial = showTutorial;
		
		// Missions, marketing lists and rep boosts are assigned by reference, so the save data and
		// the manager share these list objects.
		savingMng.activeCoffeeShop.missions = activeMissions;

		savingMng.activeCoffeeShop.basicMarketing = basicMarketing;
		savingMng.activeCoffeeShop.intermediateMarketing = intermediateMarketing;
		savingMng.activeCoffeeShop.advancedMarketing = advancedMarketing;
		savingMng.activeCoffeeShop.repBoosts = repBoosts;

		savingMng.activeCoffeeShop.reviewerTime = spawner.reviewerTime;
		savingMng.activeCoffeeShop.spawnSpecialTime = spawner.spawnSpecialTime;

		savingMng.activeCoffeeShop.awardsNotificationSent = coffeeAwards.notificationSent;

		// Lists that receive converted records are cleared first, so repeated saves do not append
		// duplicates.
		savingMng.activeCoffeeShop.pendingSupplies.Clear();

		foreach(SupplyOrder order in pendingSupplies) {
			savingMng.activeCoffeeShop.pendingSupplies.Add(new SavingSystem.sSupplyOrder(order));
		}

		savingMng.activeCoffeeShop.foodOrders.Clear();

		foreach(FoodCrate crate in foodOrders) {
			savingMng.activeCoffeeShop.foodOrders.Add(new SavingSystem.sFoodCrate(crate));
		}

		savingMng.activeCoffeeShop.availableBatches.Clear();
		for(int i = 0; i < availableBatches.Count; i++) {
				savingMng.activeCoffeeShop.availableBatches.Add(new SavingSystem.sCoffeeBatch(availableBatches[i]));
		}

		// batchesReferences is stored by reference and must stay index-aligned with
		// availableBatches, which is saved in the same order just above.
		savingMng.activeCoffeeShop.batchesReferences = batchesReferences;

		savingMng.activeCoffeeShop.brewerControllers.Clear();
		savingMng.activeCoffeeShop.airpotControllers.Clear();

		// Brewer and airpot controller states are saved only when a station exists; without one,
		// both lists stay empty.
		if(stationConfig)
		{
			for(int i = 0; i < stationConfig.brewerControllers.Count; i++) {
				savingMng.activeCoffeeShop.brewerControllers.Add(new SavingSystem.sMachineController(stationConfig.brewerControllers[i]));
			}
			
			for(int i = 0; i < stationConfig.airpotControllers.Count; i++) {
				savingMng.activeCoffeeShop.airpotControllers.Add(new SavingSystem.sMachineController(stationConfig.airpotControllers[i]));
			}
		}
		
		savingMng.activeCoffeeShop.activeItems = activeItems;
		savingMng.activeCoffeeShop.activeChairs = activeChairs;

		//Grid Status
		savingMng.activeCoffeeShop.gridPoints.Clear();

		// Each grid becomes a list of inner lists of slot records, mirroring grid[i].gridPoints so
		// LoadProgress can rebuild them by the same indices.
		for(int i = 0; i < grid.Length; i++)
		{
			List<List<SavingSystem.sGridSlot>> gridPoints = new List<List<SavingSystem.sGridSlot>>();

			for(int j = 0; j < grid[i].gridPoints.Count; j++)
			{
				List<SavingSystem.sGridSlot> gridPoint = new List<SavingSystem.sGridSlot>();

				for(int k = 0; k < grid[i].gridPoints[j].Count; k++)
				{
					gridPoint.Add(new SavingSystem.sGridSlot(grid[i].gridPoints[j][k]));
				}
				gridPoints.Add(gridPoint);
			}
			savingMng.activeCoffeeShop.gridPoints.Add(gridPoints);
		}

		//Employees Information
		savingMng.activeCoffeeShop.employees.Clear();

		// Employees are saved by index over employeesStats; entries with no live controller keep
		// only their stats, while live ones also keep their course and training timers.
		for(int i = 0; i < employeeMng.employeesStats.Count; i++) {
			if(employeeMng.employees[i] != null)
				savingMng.activeCoffeeShop.employees.Add(new SavingSystem.EmployeeSave(employeeMng.employeesStats[i], employeeMng.employees[i].currentCourse, employeeMng.employees[i].startCourseTime, employeeMng.employees[i].trainingTime));
			else
				savingMng.activeCoffeeShop.employees.Add(new SavingSystem.EmployeeSave(employeeMng.employeesStats[i]));
		}

		//General static Data
		savingMng.activeProfile.storedMachines.Clear();

		for(int i = 0; i < storedMachines.Count; i++)
		{
			savingMng.activeProfile.storedMachines.Add(new SavingSystem.sMachineGroup(storedMachines[i]));
		}

		savingMng.activeProfile.storedItems.Clear();

		for(int i = 0; i < storedItems.Count; i++)
		{
			savingMng.activeProfile.storedItems.Add(new SavingSystem.sItemGroup(storedItems[i]));
		}

		// The hash sets become plain lists in the profile; LoadProgress adds them back into the
		// sets.
		savingMng.activeProfile.ownedDrinks.Clear();

		foreach(string drink in ownedDrinks)
		{
			savingMng.activeProfile.ownedDrinks.Add(drink);
		}

		savingMng.activeProfile.ownedFood.Clear();

		foreach (string food in ownedFood)
		{
			savingMng.activeProfile.ownedFood.Add(food);
		}

		savingMng.activeCoffeeShop.availableDrinks.Clear();

		for(int i = 0; i < availableDrinks.Count; i++)
		{
			savingMng.activeCoffeeShop.availableDrinks.Add(new SavingSystem.sDrink(availableDrinks[i]));
		}

		savingMng.activeCoffeeShop.useSeasonalMenus = useSeasonalMenus;

		// Menus are saved as four parallel lists with one entry per menu in drinkMenus order:
		// name, drink asset ids, created flag and active flag.
		savingMng.activeCoffeeShop.drinkMenus = new List<List<String>>();
		savingMng.activeCoffeeShop.drinkMenusNames = new List<String>();
        savingMng.activeCoffeeShop.drinkMenusCreated = new List<bool>();
        savingMng.activeCoffeeShop.drinkMenusActive = new List<bool>();

        foreach (DrinkMenu menu in drinkMenus)
        {
            List<string> drinkLST = new List<string>();
            savingMng.activeCoffeeShop.drinkMenusNames.Add(menu.name);
            foreach (Drink drink in menu.drinks)
            {
                drinkLST.Add(drink.assetId);
            }
            savingMng.activeCoffeeShop.drinkMenus.Add(drinkLST);
            savingMng.activeCoffeeShop.drinkMenusCreated.Add(menu.createdMenu);
            savingMng.activeCoffeeShop.drinkMenusActive.Add(menu.active);
        }

        // menuDrinks is saved as full drink records, separately from the per-menu id lists.
        savingMng.activeCoffeeShop.menuDrinks = new List<SavingSystem.sDrink>();

        foreach (Drink drink in menuDrinks)
        {
            savingMng.activeCoffeeShop.menuDrinks.Add(new SavingSystem.sDrink(drink));
        }

        savingMng.activeCoffeeShop.availableFood.Clear();

		for(int i = 0; i < availableFood.Count; i++)
		{
			savingMng.activeCoffeeShop.availableFood.Add(new SavingSystem.sFood(availableFood[i]));
		}

		savingMng.activeCoffeeShop.foodSlots.Clear();

		// Each food slot is copied into a new FoodSlotConfig instead of being shared with the save
		// data.
		for(int i = 0; i < foodSlots.Count; i++) {
			savingMng.activeCoffeeShop.foodSlots.Add(new FoodSlotConfig(foodSlots[i].food, foodSlots[i].slot));
		}

		savingMng.activeCoffeeShop.availableMachines.Clear();

		for(int i = 0; i < availableMachines.Count; i++)
		{
			savingMng.activeCoffeeShop.availableMachines.Add(new SavingSystem.sMachine(availableMachines[i]));
		}

		savingMng.activeCoffeeShop.totalClients = totalClients;
		savingMng.activeCoffeeShop.totalDrinks = totalDrinks;
		savingMng.activeCoffeeShop.totalFood = totalFood;
		savingMng.activeCoffeeShop.monthStatus = monthStatus;
		savingMng.activeCoffeeShop.lastMonthStatus = lastMonthStatus;
		savingMng.activeCoffeeShop.totalProfit = totalProfit;
		savingMng.activeCoffeeShop.year = year;
		savingMng.activeCoffeeShop.month = month;
		savingMng.activeCoffeeShop.week = week;
		savingMng.activeCoffeeShop.currentWeekTime = currentWeekTime;
		savingMng.activeCoffeeShop.timeRunning = true;
		savingMng.activeCoffeeShop.currentSeasonEnum = currentSeason;
		savingMng.activeCoffeeShop.trendingDrink = trendingMng.trendingDrink;
		savingMng.activeCoffeeShop.nextTrending = trendingMng.nextTrending;
		savingMng.activeCoffeeShop.trendingDuration = trendingMng.trendingDuration;
		savingMng.activeCoffeeShop.nextRandom = rndEventMng.nextRandom;

		// Sales tallies are saved as sorted top lists built from soldDrinks and soldFood;
		// LoadProgress turns them back into hashtable entries.
		List<Drink> topDrinks = GetTopDrinks();
		savingMng.activeCoffeeShop.topDrinks.Clear();

		for(int i = 0; i < topDrinks.Count; i++) {
			savingMng.activeCoffeeShop.topDrinks.Add(new SavingSystem.sDrink(topDrinks[i]));
		}

		List<Food> topFood = GetTopFood();
		savingMng.activeCoffeeShop.topFood.Clear();

		for(int i = 0; i < topFood.Count; i++) {
			savingMng.activeCoffeeShop.topFood.Add(new SavingSystem.sFood(topFood[i]));
		}

		//Customers Information
		savingMng.activeCoffeeShop.customers.Clear();
		// Every object tagged Client that has a Client component is saved; cashierCustomersRef
		// records the cashier queue as transform instance ids.
		GameObject[] customers = GameObject.FindGameObjectsWithTag("Client");

		foreach(GameObject o in customers) {
			Client c = o.GetComponent<Client>();
			if(c)
			{
				savingMng.activeCoffeeShop.customers.Add(new SavingSystem.sClient(c));
			}
		}

		savingMng.activeCoffeeShop.cashierCustomersRef.Clear();
		if(stationCashierScript != null) {
			foreach(Client client in stationCashierScript.clients) {
				savingMng.activeCoffeeShop.cashierCustomersRef.Add(client.transform.GetInstanceID());
			}
		}

		// The profile is written only after every field above is filled; the saved label is then
		// shown for two seconds.
		savingMng.SaveProfile();

		saving = false;
		this.savedTime = 2.0f;
		saved = true;
	}

	/**
	 * The NormalMode is the business as-usual mode, when the user will be able to manage the
	 * menus, employees and such kind of things.
	 */
	public void SetNormalMode()
	{
		// Leaving edit mode rescans the A* graph, so pathfinding uses furniture placed or moved
		// while editing.
		storeRef.ActivateTabs();
		aStar.Scan();

		// Every object with an EditShader switches back to its normal material.
		EditShader[] editShaders= FindObjectsOfType<EditShader>();

		for(int i = 0; i < editShaders.Length; i++)
		{
			editShaders[i].SetNormalShader();
		}

		this.gameCamera.backgroundColor = new Color(208f / 255f, 208f / 255f, 208f / 255f);
		activeScreen = Enumerators.overScreen.None;
	}

	/**
	 * The EditMode let the user to take away and place new furniture and elements in the 
	 * mapsection, this part is usually used just at the beginning and when adding something
	 * new to the map instead of modify current decoration or elements in screen.
	 */
	public void SetEditMode()
	{
		// Calling this again while already in edit mode does nothing.
		if(activeScreen == Enumerators.overScreen.Edit)
			return;

		storeRef.DeactivateTabsMode("Edit");

		EditShader[] editShaders= FindObjectsOfType<EditShader>();

		for(int i = 0; i < editShaders.Length; i++)
		{
			editShaders[i].SetEditShader();
		}

		this.gameCamera.backgroundColor = new Color(15f / 255f, 28f / 255f, 156f / 255f);	
		activeScreen = Enumerators.overScreen.Edit;
	}
	
	/**
	 * Draws a filled rectangle of the given color, using a cached 1x1 texture
	 * and style.
	 */
	public static void GUIDrawRect(Rect position, Color color)
	{
		// One 1x1 texture is reused for every call and recoloured each time; Apply uploads the new
		// pixel before the box stretches it over position.
		if (_staticRectTexture == null)
		{
			_staticRectTexture = new Texture2D(1, 1);
		}
		
		if (_staticRectStyle == null)
		{
			_staticRectStyle = new GUIStyle();
		}
		
		_staticRectTexture.SetPixel(0, 0, color);
		_staticRectTexture.Apply();
		
		_staticRectStyle.normal.background = _staticRectTexture;
		
		GUI.Box(position, GUIContent.none, _staticRectStyle);
	}
	
	/**
	 * Restores the state of the game from the values held by the saving
	 * system before the game starts using them.
	 */
	public void LoadProgress()
	{
		// Nothing is restored unless both a profile and a coffee shop record are present;
		// otherwise the new game defaults from Start remain.
		if(this.savingMng.activeProfile != null && this.savingMng.activeCoffeeShop != null)
		{
			clients = savingMng.activeCoffeeShop.clients;
			currentLevel = savingMng.activeProfile.currentLevel;
			levelProgress = savingMng.activeProfile.levelProgress;
			currentRepLevel = savingMng.activeCoffeeShop.currentRepLevel;
			repProgress = savingMng.activeCoffeeShop.repProgress;
			money = savingMng.activeProfile.money;
			open = savingMng.activeCoffeeShop.open;
			activeMissions = savingMng.activeCoffeeShop.missions;
			spawner.reviewerTime = savingMng.activeCoffeeShop.reviewerTime;
			spawner.spawnSpecialTime = savingMng.activeCoffeeShop.spawnSpecialTime;
			coffeeAwards.notificationSent = savingMng.activeCoffeeShop.awardsNotificationSent;

			// The clock is restored first; CalculateCurrentSeason then derives the season from the
			// saved month instead of reading a saved season.
			year = savingMng.activeCoffeeShop.year;
			month = savingMng.activeCoffeeShop.month;
			week = savingMng.activeCoffeeShop.week;
			currentWeekTime = savingMng.activeCoffeeShop.currentWeekTime;
			timeRunning = savingMng.activeCoffeeShop.timeRunning;

			//Calculate the state of the Season
			CalculateCurrentSeason();

			// Saved campaigns are matched to catalogue campaigns by name; catalogue entries with
			// no saved match keep their defaults, and saved names missing from the catalogue are
			// ignored.
			foreach(MarketingCampaign camp in basicMarketing) {
				foreach(MarketingCampaign savedCamp in savingMng.activeCoffeeShop.basicMarketing) {
					if(camp.name == savedCamp.name) {
						camp.campaignState = savedCamp.campaignState;
						camp.startBoost = savedCamp.startBoost;
						camp.timeHold = savedCamp.timeHold;
						camp.active = savedCamp.active;
						camp.remainingTime = savedCamp.remainingTime;
					} 
				}
			}

			foreach(MarketingCampaign camp in intermediateMarketing) {
				foreach(MarketingCampaign savedCamp in savingMng.activeCoffeeShop.intermediateMarketing) {
					if(camp.name == savedCamp.name) {
						camp.campaignState = savedCamp.campaignState;
						camp.startBoost = savedCamp.startBoost;
						camp.timeHold = savedCamp.timeHold;
						camp.active = savedCamp.active;
						camp.remainingTime = savedCamp.remainingTime;
					} 
				}
			}

			foreach(MarketingCampaign camp in advancedMarketing) {
				foreach(MarketingCampaign savedCamp in savingMng.activeCoffeeShop.advancedMarketing) {
					if(camp.name == savedCamp.name) {
						camp.campaignState = savedCamp.campaignState;
						camp.startBoost = savedCamp.startBoost;
						camp.timeHold = savedCamp.timeHold;
						camp.active = savedCamp.active;
						camp.remainingTime = savedCamp.remainingTime;
					} 
				}
			}

			repBoosts = savingMng.activeCoffeeShop.repBoosts;

			//Load pending supplies
			foreach(SavingSystem.sSupplyOrder order in savingMng.activeCoffeeShop.pendingSupplies) {
				// Pending orders are rebuilt from their records: type 0 creates a Bean and wraps
				// it in a CoffeeBatch, type 1 creates a FoodCrate whose servings SetFoodCrate
				// derives from quantity; any other type is skipped.
				switch(order.type) {
					case 0: //Beans
						Bean b = new Bean(order.beanOrder.bean.name, order.beanOrder.bean.assetId, order.beanOrder.bean.description, order.beanOrder.bean.price, order.beanOrder.bean.roast, AssetManager.CreatePreview(order.beanOrder.bean.assetId), order.beanOrder.bean.quality, order.beanOrder.bean.cups);

						this.pendingSupplies.Add(new SupplyOrder(order.remainingTime, new CoffeeBatch(order.beanOrder.quantity, b, order.beanOrder.freshness)));
						break;
					case 1: //Food
						FoodCrate f = new FoodCrate(order.foodOrder.name, order.foodOrder.assetId, order.foodOrder.description, order.foodOrder.price, AssetManager.CreatePreview(order.foodOrder.assetId), order.foodOrder.quality, order.foodOrder.servingsPerCrate);
						f.SetFoodCrate(order.foodOrder.quantity, order.foodOrder.freshness);
						this.pendingSupplies.Add(new SupplyOrder(order.remainingTime, f));
						break;
				}
			}

			//Load resupplied food
			foreach(SavingSystem.sFoodCrate crate in savingMng.activeCoffeeShop.foodOrders) {
				// Delivered crates are rebuilt with their saved servings, freshness and active
				// flag.
				foodOrders.Add(new FoodCrate(crate.name, crate.assetId, crate.description, crate.price, AssetManager.CreatePreview(crate.assetId), crate.quality, crate.servingsPerCrate, crate.quantity, crate.freshness, crate.servings, crate.active));
			}

			//Load CoffeeBatches
			for(int i = 0; i < savingMng.activeCoffeeShop.availableBatches.Count; i++) {
				Bean b = new Bean(savingMng.activeCoffeeShop.availableBatches[i].bean.name, savingMng.activeCoffeeShop.availableBatches[i].bean.assetId, savingMng.activeCoffeeShop.availableBatches[i].bean.description, savingMng.activeCoffeeShop.availableBatches[i].bean.price, savingMng.activeCoffeeShop.availableBatches[i].bean.roast, AssetManager.CreatePreview(savingMng.activeCoffeeShop.availableBatches[i].bean.assetId), savingMng.activeCoffeeShop.availableBatches[i].bean.quality, savingMng.activeCoffeeShop.availableBatches[i].bean.cups);

				// Batches are built with the parameterless constructor and filled field by field,
				// so saved cups and freshness are kept instead of being recomputed from quantity.
				CoffeeBatch o = new CoffeeBatch();
				o.active = savingMng.activeCoffeeShop.availableBatches[i].active;
				o.quantity = savingMng.activeCoffeeShop.availableBatches[i].quantity;
				o.cups = savingMng.activeCoffeeShop.availableBatches[i].cups;
				o.bean = b;
				o.freshness = savingMng.activeCoffeeShop.availableBatches[i].freshness;
				o.brewer = savingMng.activeCoffeeShop.availableBatches[i].brewer;
				o.espresso = savingMng.activeCoffeeShop.availableBatches[i].espresso;

				availableBatches.Add(o);
			}

			// Assigned after the batches above, so each reference list again pairs with its batch
			// by index.
			batchesReferences = savingMng.activeCoffeeShop.batchesReferences;
			showWelcome = savingMng.activeCoffeeShop.showWelcome;
			showTutorial = savingMng.activeProfile.showTutorial;

			//Modify Logo and Coffee Name References to the ones stored in the XMLs
			GameObject[] names = GameObject.FindGameObjectsWithTag("CoffeeName");

			// The logo and every object tagged CoffeeName take the saved branding; Start must
			// already have built logosTextures for the saved index to resolve.
			GameObject logo = GameObject.Find("Logo");
			logo.GetComponent<Renderer>().material.SetTexture("_MainTex", logosTextures[savingMng.activeCoffeeShop.brandingIndex].texture);
			logo.GetComponent<EditShader>().RefreshOriginalMaterial();

			brandingIndex = savingMng.activeCoffeeShop.brandingIndex;

			for(int i = 0; i < names.Length; i++)
			{
				names[i].GetComponent<TextMesh>().text = savingMng.activeCoffeeShop.coffeeShopName;
			}

			//Display Store Buttons if correct conditions
			if(!showWelcome)
			{
				storeRef.gameObject.SetActive(true);
			}

			//Load Items in scene, first load them, then positionate them
			activeItems = savingMng.activeCoffeeShop.activeItems;
			// Items are instantiated before chairs, grids, employees and customers, because each
			// of those later steps looks items up by itemId or needs the station that SetStation
			// registers here.
			List<DragObject> addedItems = new List<DragObject>();

			for(int i = 0; i < activeItems.Count; i++) {
				GameObject g = Instantiate(Resources.Load(activeItems[i].assetId, typeof(GameObject))) as GameObject;
				g.transform.position = activeItems[i].position;
				g.transform.rotation = activeItems[i].rotation;
				DragObject d = g.GetComponentInChildren<DragObject>();
				d.itemId = activeItems[i].id;
				Item obj = new Item();
				obj.assetId = activeItems[i].assetId;
				obj.name = activeItems[i].name;
				obj.description = activeItems[i].description;
				obj.price = activeItems[i].price;
				obj.preview = AssetManager.CreatePreview(activeItems[i].assetId);
				obj.level = activeItems[i].level;
				obj.socialGroup = activeItems[i].socialGroup;
				obj.type = activeItems[i].type;
				obj.grinderSlots = activeItems[i].grinderSlots;
				obj.brewerSlots = activeItems[i].brewerSlots;
				obj.espressoSlots = activeItems[i].espressoSlots;
				obj.blenderSlots = activeItems[i].blenderSlots;
				d.itemRef = obj;

				// Tables are registered and start available; customers restored later mark their
				// own table as taken.
				if(d.parentSlot.GetComponent<GridConfig>().type == Grid.GridType.Table)
				{
					tables.Add(g);
					g.GetComponentInChildren<Table>().available = true;
				}

				addedItems.Add(d);

				// Loading the station item is what sets activeStation, stationConfig, the cashier
				// and spawnPoints for the employee and machine steps that follow.
				if(d.type == Grid.GridType.Station)
				{
					SetStation(g.transform);
				}
			}

			activeChairs = savingMng.activeCoffeeShop.activeChairs;
			List<DragObject> addedChairs = new List<DragObject>();

			for(int i = 0; i < activeChairs.Count; i++) {
				GameObject g = Instantiate(Resources.Load(activeChairs[i].assetId, typeof(GameObject))) as GameObject;
				g.transform.position = activeChairs[i].position;
				g.transform.rotation = activeChairs[i].rotation;
				DragObject d = g.GetComponentInChildren<DragObject>();
				d.itemId = activeChairs[i].id;
				Item obj = new Item();
				obj.assetId = activeChairs[i].assetId;
				obj.name = activeChairs[i].name;
				obj.description = activeChairs[i].description;
				obj.price = activeChairs[i].price;
				obj.preview = AssetManager.CreatePreview(activeChairs[i].assetId);
				obj.level = activeChairs[i].level;
				obj.socialGroup = activeChairs[i].socialGroup;
				obj.type = activeChairs[i].type;
				obj.grinderSlots = activeChairs[i].grinderSlots;
				obj.brewerSlots = activeChairs[i].brewerSlots;
				obj.espressoSlots = activeChairs[i].espressoSlots;
				obj.blenderSlots = activeChairs[i].blenderSlots;
				d.itemRef = obj;

				// A chair whose saved tableIdRef matches a loaded item's itemId is added to that
				// table and parented under it; a chair with no match stays loose.
				for(int j = 0; j < addedItems.Count; j++) {
					if(addedItems[j].itemId == activeChairs[i].tableIdRef) {
						d.freeSpace = true;
						addedItems[j].GetComponentInChildren<Table>().AddChair(g.transform);
						g.transform.SetParent(addedItems[j].transform);
						break;
					}
				}

				addedChairs.Add(d);
			}

			//Load Grids Status
			if(savingMng.activeCoffeeShop.gridPoints.Count > 0)
			{
				// Only grids that have saved data are cleared; grids beyond the saved count keep
				// the slots from their scan.
				for(int i = 0; i < savingMng.activeCoffeeShop.gridPoints.Count; i++)
				{
					grid[i].gridPoints.Clear();
				}
			}

			for(int i = 0; i < savingMng.activeCoffeeShop.gridPoints.Count; i++)
			{
				for(int j = 0; j < savingMng.activeCoffeeShop.gridPoints[i].Count; j++)
				{
					List<Grid.GridSlot> gridSlots = new List<Grid.GridSlot>();

					for(int k = 0; k < savingMng.activeCoffeeShop.gridPoints[i][j].Count; k++)
					{
						gridSlots.Add(new Grid.GridSlot());
						gridSlots[gridSlots.Count - 1].pos = savingMng.activeCoffeeShop.gridPoints[i][j][k].pos;
						gridSlots[gridSlots.Count - 1].available = savingMng.activeCoffeeShop.gridPoints[i][j][k].available;
						gridSlots[gridSlots.Count - 1].used = savingMng.activeCoffeeShop.gridPoints[i][j][k].used;
						gridSlots[gridSlots.Count - 1].activeItem = savingMng.activeCoffeeShop.gridPoints[i][j][k].activeItem;
						gridSlots[gridSlots.Count - 1].type = savingMng.activeCoffeeShop.gridPoints[i][j][k].type;
						gridSlots[gridSlots.Count - 1].chair = savingMng.activeCoffeeShop.gridPoints[i][j][k].chair;
						gridSlots[gridSlots.Count - 1].fixedRotation = savingMng.activeCoffeeShop.gridPoints[i][j][k].fixedRotation;
						gridSlots[gridSlots.Count - 1].tableId = savingMng.activeCoffeeShop.gridPoints[i][j][k].tableId;

						// Chair slots link to their table component by matching the saved tableId
						// against the itemIds of the loaded items.
						if(savingMng.activeCoffeeShop.gridPoints[i][j][k].type == Grid.GridType.Chair) {
							for(int l = 0; l < addedItems.Count; l++) {
								if(addedItems[l].itemId == savingMng.activeCoffeeShop.gridPoints[i][j][k].tableId) {
									gridSlots[gridSlots.Count - 1].tableRef = addedItems[l].GetComponentInChildren<Table>();
									break;
								}
							}
						}
					}

					grid[i].gridPoints.Add(gridSlots);
				}
			}

			//Load employees data
			for(int i = 0; i < savingMng.activeCoffeeShop.employees.Count; i++) {
				// Assigned employees get a new avatar at their saved spawn point, offset by the
				// prefab's own position and facing like spawnPoints[0]; unassigned ones get a null
				// placeholder so employees and employeesStats stay index-aligned.
				if(!savingMng.activeCoffeeShop.employees[i].stats.unassigned) {
					GameObject gameObj = employeeMng.FindEmployeeAvatar(savingMng.activeCoffeeShop.employees[i].stats.avatarName);
					GameObject employeeInstance = Instantiate(gameObj, spawnPoints[savingMng.activeCoffeeShop.employees[i].stats.spawnPoint].transform.position + gameObj.transform.position, spawnPoints[0].transform.rotation) as GameObject;
					employeeInstance.transform.parent = activeStation.FindChild("Employees").transform;
					EmployeeController empScript = employeeInstance.GetComponent<EmployeeController>();
					empScript.SetStats(savingMng.activeCoffeeShop.employees[i].stats);
					empScript.currentType = spawnPoints[savingMng.activeCoffeeShop.employees[i].stats.spawnPoint].GetComponent<EmployeeSP>().eType;

					// A cashier employee is linked to the station's Cashier, so the queue restored
					// later can switch its state.
					if(empScript.currentType == EmployeeController.employeeType.Cashier) {
						stationCashierScript.cashierEmp = empScript;
					}

					empScript.currentCourse = savingMng.activeCoffeeShop.employees[i].currentCourse;
					empScript.startCourseTime = savingMng.activeCoffeeShop.employees[i].startCourseTime;
					empScript.trainingTime = savingMng.activeCoffeeShop.employees[i].trainingTime;

					employeeMng.employees.Add(empScript);
					employeeMng.employeesStats.Add(empScript.stats);
				}
				else {
					employeeMng.employees.Add(null);
					employeeMng.employeesStats.Add(savingMng.activeCoffeeShop.employees[i].stats);					
				}
			}

			//Load MachineSlots
			for(int i = 0; i < savingMng.activeCoffeeShop.availableMachines.Count; i++)
			{
				// Each saved machine is offered to the station again, and any machine the station
				// refuses goes to storage instead. This step needs activeStation, which the item
				// loop set.
				StationConfig sc = activeStation.GetComponent<StationConfig>();
				Machine mObj = new Machine(savingMng.activeCoffeeShop.availableMachines[i].name, savingMng.activeCoffeeShop.availableMachines[i].description, savingMng.activeCoffeeShop.availableMachines[i].price, savingMng.activeCoffeeShop.availableMachines[i].machineType, AssetManager.CreatePreview(savingMng.activeCoffeeShop.availableMachines[i].assetId), savingMng.activeCoffeeShop.availableMachines[i].quality, savingMng.activeCoffeeShop.availableMachines[i].speed, savingMng.activeCoffeeShop.availableMachines[i].maintenanceCost, savingMng.activeCoffeeShop.availableMachines[i].assetId, savingMng.activeCoffeeShop.availableMachines[i].capacity);

				bool added = sc.AddMachine(mObj);

				if(added)
				{
					availableMachines.Add(mObj);
                }
				else
				{
					//Machines Not added will be set to stored again
					StoreMachine(mObj);
				}
			}

			//Load storedMachines
			for(int i = 0; i < savingMng.activeProfile.storedMachines.Count; i++)
			{
				Machine m = new Machine(savingMng.activeProfile.storedMachines[i].machine.name, savingMng.activeProfile.storedMachines[i].machine.description, savingMng.activeProfile.storedMachines[i].machine.price, savingMng.activeProfile.storedMachines[i].machine.machineType, AssetManager.CreatePreview(savingMng.activeProfile.storedMachines[i].machine.assetId), savingMng.activeProfile.storedMachines[i].machine.quality, savingMng.activeProfile.storedMachines[i].machine.speed, savingMng.activeProfile.storedMachines[i].machine.maintenanceCost, savingMng.activeProfile.storedMachines[i].machine.assetId, savingMng.activeProfile.storedMachines[i].machine.capacity);

				storedMachines.Add(new MachineGroup(m, savingMng.activeProfile.storedMachines[i].count));
			}

			//Load storedItems
			for(int i = 0; i < savingMng.activeProfile.storedItems.Count; i++)
			{
				Item o = new Item();
				o.assetId = savingMng.activeProfile.storedItems[i].item.assetId;
				o.name = savingMng.activeProfile.storedItems[i].item.name;
				o.description = savingMng.activeProfile.storedItems[i].item.description;
			    o.preview = AssetManager.CreatePreview(savingMng.activeProfile.storedItems[i].item.assetId);
				o.price = savingMng.activeProfile.storedItems[i].item.price;
				o.level = savingMng.activeProfile.storedItems[i].item.level;
				o.socialGroup = savingMng.activeProfile.storedItems[i].item.socialGroup;
				o.type = savingMng.activeProfile.storedItems[i].item.type;
				o.grinderSlots = savingMng.activeProfile.storedItems[i].item.grinderSlots;
				o.brewerSlots = savingMng.activeProfile.storedItems[i].item.brewerSlots;
				o.espressoSlots = savingMng.activeProfile.storedItems[i].item.espressoSlots;
				o.blenderSlots = savingMng.activeProfile.storedItems[i].item.blenderSlots;
				storedItems.Add(new ItemGroup(o, savingMng.activeProfile.storedItems[i].count));
			}

			//Load OwnedDrinks
			for(int i = 0; i < savingMng.activeProfile.ownedDrinks.Count; i++)
			{
				ownedDrinks.Add(savingMng.activeProfile.ownedDrinks[i]);
			}

			//Load OwnedFoods
			for(int i = 0; i < savingMng.activeProfile.ownedFood.Count; i++)
			{
				ownedFood.Add(savingMng.activeProfile.ownedFood[i]);
			}

			//Load NormalDrinks
			List<Drink> inMenu = new List<Drink>();
			// Drinks come from the AssetManager catalogue by asset id with the saved inMenu and
			// active flags and a fresh preview; those marked inMenu are collected to rebuild the
			// menus below.
			for(int i = 0; i < savingMng.activeCoffeeShop.availableDrinks.Count; i++)
			{
				Drink o = AssetManager.GetDrink(savingMng.activeCoffeeShop.availableDrinks[i].assetId);
				o.inMenu = savingMng.activeCoffeeShop.availableDrinks[i].inMenu;
				o.active = savingMng.activeCoffeeShop.availableDrinks[i].active;
				o.preview = AssetManager.CreateDrinkPreview(o.assetId);
				availableDrinks.Add(o);

				if(o.inMenu) {
					inMenu.Add(o);
				}
			}

			//Add missing drinks - This are the seasonal missing drink for the loading process, they where not store in the XML
			foreach(string drink in ownedDrinks) {
				if(availableDrinks.Find(x => x.assetId == drink) == null) {
					availableDrinks.Add(AssetManager.GetDrink(drink));
				}
			}

			useSeasonalMenus = savingMng.activeCoffeeShop.useSeasonalMenus;
 
			// No saved menus means a new or older save: the current empty menus are written into
			// the save data, the inMenu drinks fill Normal, and SetActiveMenu(true) forces it
			// live.
			if(savingMng.activeCoffeeShop.drinkMenus.Count == 0) {
				//this is initial load, or migrated game
				foreach(DrinkMenu menu in this.drinkMenus) {
					savingMng.activeCoffeeShop.drinkMenusNames.Add(menu.name);
					List<string> drinkLST = new List<string>();

					foreach(Drink drink in menu.drinks) {
						drinkLST.Add(drink.assetId);
					}
					savingMng.activeCoffeeShop.drinkMenus.Add(drinkLST);
					savingMng.activeCoffeeShop.drinkMenusCreated.Add(menu.createdMenu);
					savingMng.activeCoffeeShop.drinkMenusActive.Add(menu.active);
				}

				DrinkMenu normalMenu = drinkMenus.Find(x => x.name == "Normal");
				if(normalMenu != null) {
					//all the drinks in the menu will just be the normal menu
					foreach(Drink drink in inMenu) {
						normalMenu.drinks.Add(drink);
					}
					this.SetActiveMenu(true);
				}
			}
			else {
				// new menus loaded
				for(int i = 0; i < savingMng.activeCoffeeShop.drinkMenus.Count; i++) {
					// Saved lists are parallel, so index i gives one menu's name, drink ids,
					// created flag and active flag. Menus are matched by name and drinks by asset
					// id; ids that no longer resolve are dropped.
					DrinkMenu menu = drinkMenus.Find(x => x.name == savingMng.activeCoffeeShop.drinkMenusNames[i]);					
					if(menu != null) {
						foreach(string assetId in savingMng.activeCoffeeShop.drinkMenus[i]) {
							Drink drink = availableDrinks.Find(x => x.assetId == assetId);
							if(drink != null) {
								menu.drinks.Add(drink);
							}
						}
						menu.createdMenu = savingMng.activeCoffeeShop.drinkMenusCreated[i];
						menu.active = savingMng.activeCoffeeShop.drinkMenusActive[i];
					}
				}
				
				//Load Menu Drinks
				foreach(Drink drink in inMenu) {
					menuDrinks.Add(drink);
				}
				// Not forced: SetActiveMenu rebuilds menuDrinks only when the menu chosen for the
				// season is not already active.
				this.SetActiveMenu(false);
			}

			//Load FoodItems
			for(int i = 0; i < savingMng.activeCoffeeShop.availableFood.Count; i++)
			{
				// Food records are rebuilt from name, id, description, price and level; other
				// fields keep their defaults.
				Food o = new Food();
				o.name = savingMng.activeCoffeeShop.availableFood[i].name;
				o.assetId = savingMng.activeCoffeeShop.availableFood[i].assetId;
				o.description = savingMng.activeCoffeeShop.availableFood[i].description;
				o.price = savingMng.activeCoffeeShop.availableFood[i].price;
				o.preview = AssetManager.CreatePreview(savingMng.activeCoffeeShop.availableFood[i].assetId);
				o.level = savingMng.activeCoffeeShop.availableFood[i].level;
				availableFood.Add(o);
			}

			// Display food available in slots
			if(activeStation) {
				// Food slots are restored only with a station; each saved slot number is matched
				// against the station's FoodSlot components, and a match gets the food model at
				// its add button, which is then hidden.
				Transform foodSlotsTransform = activeStation.FindChild("FoodSlots");
				FoodSlot[] foodSlotsIndexed = foodSlotsTransform.GetComponentsInChildren<FoodSlot>();

				for(int i = 0; i < savingMng.activeCoffeeShop.foodSlots.Count; i++) {
					foodSlots.Add(new FoodSlotConfig(savingMng.activeCoffeeShop.foodSlots[i].food, savingMng.activeCoffeeShop.foodSlots[i].slot));

					for(int j = 0; j < foodSlotsIndexed.Length; j++) {
						if(foodSlots[i].slot == foodSlotsIndexed[j].slot) {
							GameObject foodInstance = Instantiate(Resources.Load("Food/" + foodSlots[i].food.assetId, typeof(GameObject))) as GameObject;
							foodInstance.transform.position = foodSlotsIndexed[j].transform.FindChild("AddFoodButton").position;
							foodInstance.transform.parent = foodSlotsIndexed[j].transform;
							foodInstance.transform.localEulerAngles = Vector3.zero;
							foodSlotsIndexed[j].transform.FindChild("AddFoodButton").gameObject.SetActive(false);
							break;
						}
					}

				}
			}

			//Add missing food - This are the seasonal missing food for the loading process, they where not store in the XML
			foreach(string food in ownedFood) {
				if(availableFood.Find(x => x.assetId == food) == null) {
					availableFood.Add(AssetManager.GetFood(food));
				}
			}

			//Definition of StationConfig. This needs to be done after the machines and employees
			if(stationConfig)
			{
				// A reference to a brewer index the station no longer has is removed, and j--
				// makes the loop read the entry that shifted into that position; a valid reference
				// points that brewer at the batch.
				for(int i = 0; i < batchesReferences.Count; i++) {
					for(int j = 0; j < batchesReferences[i].Count; j++) {
						if(stationConfig.brewerControllers.Count > batchesReferences[i][j]) {
							stationConfig.brewerControllers[batchesReferences[i][j]].activeBean = availableBatches[i];
						}
						else {
							batchesReferences[i].RemoveAt(j--);
						}
					}
				}

				// Airpot states are copied by index; the bean is looked up in the bean catalogue
				// by asset id and left unset when the saved airpot has none.
				for(int i = 0; i < savingMng.activeCoffeeShop.airpotControllers.Count; i++) {
					stationConfig.airpotControllers[i].active = savingMng.activeCoffeeShop.airpotControllers[i].active;
					stationConfig.airpotControllers[i].state = savingMng.activeCoffeeShop.airpotControllers[i].state;
					stationConfig.airpotControllers[i].remainingBrew = savingMng.activeCoffeeShop.airpotControllers[i].remainingBrew;
					stationConfig.airpotControllers[i].remainingCoffee = savingMng.activeCoffeeShop.airpotControllers[i].remainingCoffee;
					stationConfig.airpotControllers[i].freshness = savingMng.activeCoffeeShop.airpotControllers[i].freshness;
					stationConfig.airpotControllers[i].coffeeQuality = savingMng.activeCoffeeShop.airpotControllers[i].coffeeQuality;

					if(savingMng.activeCoffeeShop.airpotControllers[i].airpotBean != null) {
						stationConfig.airpotControllers[i].airpotBean = availableBeans.Find(x => x.assetId == savingMng.activeCoffeeShop.airpotControllers[i].airpotBean.assetId);
					}
				}


				for(int i = 0; i < savingMng.activeCoffeeShop.brewerControllers.Count; i++) {
					
					stationConfig.brewerControllers[i].active = savingMng.activeCoffeeShop.brewerControllers[i].active;
					stationConfig.brewerControllers[i].state = savingMng.activeCoffeeShop.brewerControllers[i].state;
					stationConfig.brewerControllers[i].remainingBrew = savingMng.activeCoffeeShop.brewerControllers[i].remainingBrew;
					stationConfig.brewerControllers[i].remainingCoffee = savingMng.activeCoffeeShop.brewerControllers[i].remainingCoffee;
					stationConfig.brewerControllers[i].freshness = savingMng.activeCoffeeShop.brewerControllers[i].freshness;
					stationConfig.brewerControllers[i].airpotReferences = savingMng.activeCoffeeShop.brewerControllers[i].airpotReferences;
					stationConfig.brewerControllers[i].toBrewCount = savingMng.activeCoffeeShop.brewerControllers[i].toBrewCount;

					// tempAirpots turns the saved airpot indices into references to this station's
					// airpot controllers.
					List<MachineController> aux = new List<MachineController>();
					
					for(int j = 0; j < savingMng.activeCoffeeShop.brewerControllers[i].airpotReferences.Count; j++) {
						aux.Add(stationConfig.airpotControllers[savingMng.activeCoffeeShop.brewerControllers[i].airpotReferences[j]]);
					}
					stationConfig.brewerControllers[i].tempAirpots = aux;
				}
			}

			totalClients = savingMng.activeCoffeeShop.totalClients;
			totalDrinks = savingMng.activeCoffeeShop.totalDrinks;
			totalFood = savingMng.activeCoffeeShop.totalFood;

			monthStatus = savingMng.activeCoffeeShop.monthStatus;
			lastMonthStatus = savingMng.activeCoffeeShop.lastMonthStatus;

			totalProfit = savingMng.activeCoffeeShop.totalProfit;

			rndEventMng.nextRandom = savingMng.activeCoffeeShop.nextRandom;

			// Trending data is restored only after the welcome screen; a preview is created only
			// when a trending drink id is set.
			if(!showWelcome) {
				trendingMng.trendingDrink = savingMng.activeCoffeeShop.trendingDrink;
				if(savingMng.activeCoffeeShop.trendingDrink.assetId != String.Empty) {
					trendingMng.trendingPreview = AssetManager.CreateDrinkPreview(savingMng.activeCoffeeShop.trendingDrink.assetId).texture;
				}
				trendingMng.nextTrending = savingMng.activeCoffeeShop.nextTrending;
				trendingMng.trendingDuration = savingMng.activeCoffeeShop.trendingDuration;
			}

			// Each asset id appears once in the saved top lists, because those lists were built
			// from the keys of these same hashtables.
			for(int i = 0; i < savingMng.activeCoffeeShop.topDrinks.Count; i++) {
				soldDrinks.Add(savingMng.activeCoffeeShop.topDrinks[i].assetId, new KeyValuePair<string, int>(savingMng.activeCoffeeShop.topDrinks[i].name, savingMng.activeCoffeeShop.topDrinks[i].count));
			}

			for(int i = 0; i < savingMng.activeCoffeeShop.topFood.Count; i++) {
				soldFood.Add(savingMng.activeCoffeeShop.topFood[i].assetId, new KeyValuePair<string, int>(savingMng.activeCoffeeShop.topFood[i].name, savingMng.activeCoffeeShop.topFood[i].count));
			}

			// Grids are rescanned now that placed items and grid slots are back.
			for(int i = 0; i < grid.Length; i++) { 
				grid[i].ScanWalkable();
			}

			if(!showWelcome)
			{
				// First Time Notification is Displayed when gameplay is different to welcomeScreen
				if(showTutorial) {
					// The tutorial starts at message 1 when the save asks for it and the welcome
					// is over.
					onTutorial = true;
					notificationMng.ShowMessage(1, true);
				}
			}


			//Create all the customers and place them where they were
			Hashtable customerHash = new Hashtable();
			// customerHash maps each saved instanceId to a pair of its position in the saved
			// customers list and the new Client, so the later passes can reach both the record and
			// the object.
			int customCounter = 0;

			//Add Customers and sClient -> Client
            if (this.savingMng.activeCoffeeShop.customers != null)
            {
                foreach (SavingSystem.sClient customer in savingMng.activeCoffeeShop.customers)
                {
                    GameObject sObject = null;

                    // Normal customers pick a male or female prefab by sex; Reviewer and Special
                    // both use specialClient; avatarIdx selects the prefab within the array.
                    switch (customer.avatarType)
                    {
                        case "Normal":
                            if (customer.sex == 0)
                                sObject = Instantiate(spawner.clientMale[customer.avatarIdx], customer.position, customer.rotation) as GameObject;
                            else
                                sObject = Instantiate(spawner.clientFemale[customer.avatarIdx], customer.position, customer.rotation) as GameObject;
                            break;
                        case "Reviewer":
                            sObject = Instantiate(spawner.specialClient[customer.avatarIdx], customer.position, customer.rotation) as GameObject;
                            break;
                        case "Special":
                            sObject = Instantiate(spawner.specialClient[customer.avatarIdx], customer.position, customer.rotation) as GameObject;
                            break;
                    }

                    Client c = sObject.GetComponent<Client>();
                    AIPath cAIPath = sObject.GetComponent<AIPath>();

                    customerHash.Add(customer.instanceId, new KeyValuePair<int, Client>(customCounter++, c));

                    c.skipStartSet = true; //Skip Client Start method
                    c.currentState = customer.currentState;
                    c.queue = customer.queue;
                    c.waitTime = customer.waitTime;
                    //avatarType
                    c.avatarType = customer.avatarType;
                    c.avatarIdx = customer.avatarIdx;

                    c.name = customer.name;
                    c.sex = customer.sex;
                    c.socialGroup = customer.socialGroup;
                    c.favoriteDrink = customer.favoriteDrink;
                    c.favoriteFood = customer.favoriteFood;
                    c.speedHappiness = customer.speedHappiness;
                    c.serviceHappiness = customer.serviceHappiness;
                    c.qualityHappiness = customer.qualityHappiness;
                    c.extraHappiness = customer.extraHappiness;
                    c.totalHappiness = customer.totalHappiness;
                    c.thought = customer.thought;
                    c.thoughtReview = customer.thoughtReview;

                    c.currentPatience = customer.currentPatience;
                    c.tableId = customer.tableId;
                    c.hitLine = customer.hitLine;
                    c.setNegTimeThought = customer.setNegTimeThought;
                    c.secondOrder = customer.secondOrder;
                    c.removedTable = customer.removedTable;
                    c.instanceId = customer.instanceId;

                    //links
                    if (customer.currentTable != 0)
                    {
                        // A saved table id of 0 means no table; otherwise the loaded table with
                        // that itemId is marked taken and becomes the customer's path target.
                        foreach (DragObject o in addedItems)
                        {
                            if (o.itemId == customer.currentTable)
                            {
                                c.currentTable = o.transform.GetComponentInChildren<Table>();
                                c.currentTable.available = false;
                                c.tableId = c.currentTable.GetInstanceID();
                                c.GetComponent<AIPath>().target = c.currentTable.transform;
                                break;
                            }
                        }
                    }
                    // A seated customer is placed on the chair's SitPivot with the sit animation,
                    // and the matching entry in the parent table's usedChairs is set.
                    if (customer.chair != 0)
                    {
                        foreach (DragObject o in addedChairs)
                        {
                            if (o.itemId == customer.chair)
                            {
                                c.transform.FindChild("MainAvatar").GetComponent<Animator>().SetBool("Sit", true);
                                if (o.transform.parent)
                                {
                                    Table table = o.transform.parent.GetComponentInChildren<Table>();
                                    if (table)
                                    {
                                        for (int i = 0; i < table.chairs.Count; i++)
                                        {
                                            if (table.chairs[i] == o.transform)
                                            {
                                                table.usedChairs[i] = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                Transform sit = o.transform.FindChild("SitPivot");
                                c.chair = sit;
                                c.chairTransform = o.transform;
                                c.gameObject.transform.position = new Vector3(sit.position.x, sit.position.y, sit.position.z);
                                c.gameObject.transform.rotation = sit.rotation;
                                break;
                            }
                        }
                    }

                    c.review = customer.review;
                    c.targetType = customer.targetType;
                    c.holdingItem = customer.holdingItem;

                    // A held drink or bag is recreated in the right index finger bone with fixed
                    // local offsets and the shop's branding; holding a drink also turns on
                    // animator layer 1.
                    switch (c.holdingItem)
                    {
                        case "Drink":                       
                            GameObject cup = AssetManager.CreateCup("cup1", brandingIndex);
                            cup.transform.parent = CommonHelpers.GetFirstChildByNameRecursive(c.transform, "bind_r_index01");
                            cup.transform.localPosition = new Vector3(0.13f, 0.1f, 0f);
                            cup.transform.localRotation = Quaternion.Euler(new Vector3(277f, 260f, 118f));
                            c.GetComponentInChildren<Animator>().SetLayerWeight(1, 1f);
                            break;
                        case "Food":
                            GameObject food = AssetManager.CreateBag("FoodBag", brandingIndex);
                            food.transform.parent = CommonHelpers.GetFirstChildByNameRecursive(c.transform, "bind_r_index01");
                            food.transform.localPosition = new Vector3(0.05f, 0.02f, 0f);
                            food.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                            break;
                    }

                    cAIPath.canMove = customer.canMove;
                }
            }

			//Rebuild the customer groups and restore the customer targets
			int grpCtr = 0;
			// Groups and targets are rebuilt in a second pass because they refer to other
			// customers, who must all exist first. The first member visited creates the group from
			// the saved member ids; later members already have a group and are skipped.
			foreach(DictionaryEntry element in customerHash)
			{
				SavingSystem.sClient savedCustomer = savingMng.activeCoffeeShop.customers[((KeyValuePair<int, Client>)element.Value).Key];
				if(savedCustomer.group != null)
				{					
					Client client = ((KeyValuePair<int, Client>)element.Value).Value;

					// expectedMembers is lowered to the number of members actually saved, so a
					// group expecting 3 with 2 saved members becomes a group of 2.
					if(savedCustomer.group.members.Count != savedCustomer.group.expectedMembers)
						savedCustomer.group.expectedMembers = savedCustomer.group.members.Count;

					if(client.group == null) {
						client.group = new Groups.CustomerGroup(savedCustomer.group.expectedMembers);
						client.group.debugId = grpCtr++;
						foreach(int cId in savedCustomer.group.members) {
							client.group.members.Add(((KeyValuePair<int, Client>)customerHash[cId]).Value);
							client.group.members[client.group.members.Count - 1].group = client.group;
						}
	                }
				}

				// Cashier targets go back to the station cashier and Customer targets to the
				// restored client under the saved id unless it is -1; Table targets were already
				// set while linking tables.
				switch(((KeyValuePair<int, Client>)element.Value).Value.targetType)
				{
					case "Cashier":
						((KeyValuePair<int, Client>)element.Value).Value.SetTarget(this.stationCashier);
						break;
					case "Customer":
						if(savingMng.activeCoffeeShop.customers[((KeyValuePair<int, Client>)element.Value).Key].target != -1)
						{
							((KeyValuePair<int, Client>)element.Value).Value.SetTarget(((KeyValuePair<int, Client>)customerHash[savingMng.activeCoffeeShop.customers[((KeyValuePair<int, Client>)element.Value).Key].target]).Value);
						}
						break;
					case "Table":
						break;
				}
			}

			// The cashier queue is refilled in saved order from ids found in customerHash; ids
			// that are not found are skipped.
			if(stationCashierScript)
			{
				foreach(int idx in savingMng.activeCoffeeShop.cashierCustomersRef)
				{
					if(customerHash.ContainsKey(idx)) {
						stationCashierScript.clients.Add(((KeyValuePair<int, Client>)customerHash[idx]).Value);
					}
				}

				// The last client becomes lastInLine; if the first is in the order state, it is
				// moved to the order spot, and the cashier, plus its employee if any, switch to
				// cashier state.
				if(stationCashierScript.clients.Count > 0)
				{
					stationCashierScript.lastInLine = stationCashierScript.clients[stationCashierScript.clients.Count - 1].transform;

					if(stationCashierScript.clients[0].currentState == Client.state.order)
					{
						stationCashierScript.customerOrdering = stationCashierScript.clients[0].transform;
						stationCashierScript.customerOrdering.SetParent(stationCashierScript.orderSpot); 
						stationCashierScript.customerOrdering.localRotation = Quaternion.identity;
						stationCashierScript.cashierState = EmployeeController.state.cashier;

						if(stationCashierScript.cashierEmp)
						{
							stationCashierScript.cashierEmp.SwitchState(stationCashierScript.cashierState);
						}
					}
				}
			}
		}
	}

	/**
	 * The method ModifyRep is handling everything related to the Reputation (level) of the shop, managing
	 * all the numbers around the bar and setting the texts and values in the upper left area of the screen. 
	 */
	public void ModifyRep(float modification)
	{
		// Positive changes raise both levelProgress and repProgress, while negative ones lower
		// only repProgress, so the player level never goes down.
		this.repLastModification = modification;

		if(modification > 0)
		{
			levelProgress = Mathf.Clamp(levelProgress + modification, 0, levels[levels.Length - 1]);

			// At most one level per call: with currentLevel 1, levels[1] = 700 and progress 650, a
			// +60 change gives 710 and moves to level 2. The level never exceeds levels.Length -
			// 1.
			if(levelProgress > levels[currentLevel] && currentLevel < levels.Length - 1)
			{
				currentLevel++;
				storeRef.SetNewItemsTag();
				notificationMng.ShowMessage(2, true);
				soundMng.PlaySound(1);
				storeRef.RefreshTabs();
			}
		}
		// repProgress is clamped between 0 and the last threshold, 10500, and the new total is
		// passed to the Reputation mission check.
		repProgress = Mathf.Clamp(repProgress + modification, 0, repLevels[repLevels.Length - 1]);
		CheckIsMissionCompleted(Enumerators.ObjectiveType.Reputation, (int)repProgress);

		// Reputation also moves one level per call: it rises when repProgress passes
		// repLevels[currentRepLevel], e.g. 520 > 500 at level 1, and falls below the previous
		// threshold, e.g. 90 < 100 at level 1.
		if(repProgress > repLevels[currentRepLevel] && currentRepLevel < repLevels.Length - 1)
		{
			currentRepLevel++;
			notificationMng.ShowMessage(4, true);
			soundMng.PlaySound(2);
		}

		if(currentRepLevel > 0 && repProgress < repLevels[currentRepLevel - 1]) {
			currentRepLevel--;
			notificationMng.ShowMessage(7, true);
		}
	}

	/**
	 * Which inputs are allowed for the user in the game: space toggles pause and 1-3 change the speed.
	 */
	private void HandleInput()
	{
		// Each shortcut is ignored while IsUINotBlocked returns false; keys 1 to 3 pass speed
		// indices 0 to 2 to the main UI.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(IsUINotBlocked())
				TogglePausePlay();
		}

		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			if(IsUINotBlocked())
				mainUIController.ChangeTime(0);
		}

		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			if(IsUINotBlocked())
				mainUIController.ChangeTime(1);
		}

		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			if(IsUINotBlocked())
				mainUIController.ChangeTime(2);
		}
		
	}

	/**
	 * The method IsUINotBlocked is accessed from the HandleInput method for checking if the UI is currently being
	 * updated or something and if not the resulting value of the condition.
	 */
	private bool IsUINotBlocked()
	{
		// False during the tutorial, in edit mode, under a Block or Settings notification, or
		// while the awards run.
		return !onTutorial && (activeScreen != Enumerators.overScreen.Edit) && activeNotification != Enumerators.Notification.Block && activeNotification != Enumerators.Notification.Settings && !coffeeAwards.AwardsRunning();
	}

	/**
	 * The MONEY! Remove Money will simply take care o the money so far and decrease and reflect it in the
	 * month status.
	 */
	public bool RemoveMoney(float m, bool checkMoney, Enumerators.PurchaseType type)
	{
		// With checkMoney, a purchase that would leave money below zero is refused, e.g. a cost of
		// 500 with 300 in hand; without it money may go negative, and HandleTime declares
		// bankruptcy below -10000.
		if(checkMoney && money - m < 0)
		{
			iconNotificationsMng.StartNotification("You don't have enough money", null, true);
			return false;
		}

		money -= m;
		// Every charge counts in expenses and, by type, in at most one category; a type not listed
		// counts in expenses only.
		monthStatus.expenses += m;

		switch(type) {
			case Enumerators.PurchaseType.Item:
			case Enumerators.PurchaseType.Drink:
			case Enumerators.PurchaseType.Food:
			case Enumerators.PurchaseType.Machine:
				monthStatus.purchasesCost += m;
				break;
			case Enumerators.PurchaseType.Misc:
				monthStatus.miscCost += m;
				break;
			case Enumerators.PurchaseType.Interviews:
				monthStatus.interviewCost += m;
				break;
			case Enumerators.PurchaseType.Marketing:
				monthStatus.marketingCost += m;
				break;
			case Enumerators.PurchaseType.Supplies:
				monthStatus.suppliesCost += m;
				break;
			case Enumerators.PurchaseType.Training:
				monthStatus.trainingCost += m;
				break;
		}


		soundMng.PlaySound(0);
		// The notification shows the amount as negative at a fixed screen position scaled like the
		// GUI.
		iconNotificationsMng.StartMoneyNotification(m * -1, new Vector3(400 * scale, 140 * scale, 0));

		return true;
	}

	/**
	 * The method AddMoney will incremenet the amount of money for the CoffeShop and update all the GUI
	 * components related to this matter.
	 */
	public void AddMoney(float m)
	{
		// Counted as income for the month, including the refunds that SellItem and SellMachine
		// pass in.
		money += m;
		monthStatus.income += m;

		soundMng.PlaySound(0);
		iconNotificationsMng.StartMoneyNotification(m, new Vector3(400 * scale, 140 * scale, 0));
	}

	/**
	 * The ShowEditName opens the logo screen to change the name and the logo of the shop.
	 */
	public void ShowEditName()
	{
		logoScreen.SetActive(true);	
		// Opens with the saved shop name and branding index and makes Name the active overlay.
		logoScreen.GetComponent<NameLogoController>().Show(savingMng.activeCoffeeShop.coffeeShopName, savingMng.activeCoffeeShop.brandingIndex);

		activeScreen = Enumerators.overScreen.Name;
	}

	/**
	 * The GetTopDrinks method is basically retrieving the top sold drinks with access and sorted
	 * to show later on that in score.
	 */
	public List<Drink> GetTopDrinks()
	{
		List<Drink> aList = new List<Drink>();
			
		foreach(DictionaryEntry entry in soldDrinks) {
			// Builds small Drink records holding only name, asset id and count from the soldDrinks
			// entries, then sorts by count descending, so counts 3, 9, 5 come out as 9, 5, 3.
			aList.Add(new Drink(((KeyValuePair<string, int>)entry.Value).Key, entry.Key as string, ((KeyValuePair<string, int>)entry.Value).Value));
		}
		
		aList.Sort((d1, d2) => d2.count.CompareTo(d1.count));
		
		return aList;
	}

	/**
	 * GetTopfood widely identical to the getDrinks with the updates related to Food and so. 
	 */
	public List<Food> GetTopFood()
	{
		List<Food> aList = new List<Food>();
		
		foreach(DictionaryEntry entry in soldFood) {
			// Same as GetTopDrinks, built from the soldFood entries.
			aList.Add(new Food(((KeyValuePair<string, int>)entry.Value).Key, entry.Key as string, ((KeyValuePair<string, int>)entry.Value).Value));
		}
		
		aList.Sort((d1, d2) => d2.count.CompareTo(d1.count));
		
		return aList;
	}

	/// <summary>
	/// Maps month to season: 2 to 4 Spring, 5 to 8 Summer, 9 and 10 Autumn, 11, 12 and 1 Winter. A
	/// month outside 1 to 12 leaves currentSeason unchanged.
	/// </summary>
	private void CalculateCurrentSeason()
	{
		if(this.month >= 2 && this.month <= 4)
		{
			this.currentSeason = Enumerators.Seasons.Spring;
		}
		else if(this.month >= 5 && this.month <= 8)
		{
			this.currentSeason = Enumerators.Seasons.Summer;
		}
		else if(this.month >= 9 && this.month <= 10)
		{
			this.currentSeason = Enumerators.Seasons.Autumn;
		}
		else if((this.month >= 11 && this.month <= 12) || this.month == 1)
		{
			this.currentSeason = Enumerators.Seasons.Winter;
		}
	}

	/**
	 * The Maintenance and gameplay wrapper Method HandleTime in which everything related to the gameplay in the CoffeeShopGame at the 
	 * different time controllers, different dates and so forth. This method will handle and control the different variables to change 
	 * from one month to another at which the expenses must be subtracted in a later call to a separate method and all the other functions 
	 * related to the campaings, supplies orders and so forth.
	 */
	private void HandleTime()
	{
		// Bankruptcy is checked every frame, even while paused; once money is below -10000 the
		// clock stops and the game over overlay takes the screen.
		if(money < -10000) { //bankrupt
			bankrupt = true;
			timeRunning = false;
			activeScreen = Enumerators.overScreen.Gameover;
			Pause();
		}

		// During the tutorial this block runs even when paused, but order timers and the week
		// clock advance only while timeRunning is true.
		if(timeRunning || onTutorial)
		{
			if(pendingSupplies.Count > 0) {
				bool deleted = false;

				// Removing from pendingSupplies inside the foreach would break the enumeration, so
				// the loop stops right after one delivery; other orders that are due arrive on
				// later frames.
				foreach(SupplyOrder order in pendingSupplies) {
					if(timeRunning) {
						order.remainingTime -= Time.deltaTime;
					}

					if(order.remainingTime <= 0) {
						soundMng.PlaySound(5); //Play sound to alert user that there is a delivery
						switch(order.type) {
							case 0: //Beans
								notificationMng.ShowCoffeeSupplyNotification();
								
								// A delivered bean order becomes a new batch at freshness 100, and
								// an empty reference list is added at the same index to keep
								// batchesReferences aligned.
								availableBatches.Add(new CoffeeBatch(order.beanOrder.quantity, order.beanOrder.bean, 100));
								batchesReferences.Add(new List<int>());
								pendingSupplies.Remove(order);

								// The Supply screen is redrawn if it is open, so the new stock
								// shows.
								if(activeScreen == Enumerators.overScreen.Manager && activeManagerScreen == Enumerators.managerScreen.MainMenu && activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Supply) {
									managerMenu.SetActive(true);
									managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);
								}

								deleted = true;
								break;
							case 1: //Food
								notificationMng.ShowFoodSupplyNotification();
								
								// Food orders are delivered as the same crate object that was
								// ordered.
								foodOrders.Add(order.foodOrder);
								pendingSupplies.Remove(order);

								if(activeScreen == Enumerators.overScreen.Manager && activeManagerScreen == Enumerators.managerScreen.MainMenu && activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Supply) {
									managerMenu.SetActive(true);
									managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);
								}

								deleted = true;
								break;
						}
					}

					if(deleted) {
						break;
					}
				}
			}

			if(timeRunning) {
				currentWeekTime -= Time.deltaTime;
			}

			// Week rollover: four weeks make a month, so with a weekTime of 45, for example, a
			// month lasts 180 scaled seconds.
			if(this.currentWeekTime <= 0)
			{	
				this.currentWeekTime = this.weekTime;

				if(week < 4) { 
					week++;
				}
				else {					
					Enumerators.Seasons oldSeason = currentSeason;

					if(this.month < 12) {
						this.month++;
						CalculateCurrentSeason();

						// On the step into July with repProgress above 2000 the awards invitation
						// is sent and its mission checked; the step into August starts the awards.
						// The year rollover sets month to 1 without these checks.
						if(month == 7 && repProgress > 2000) {
							CheckIsMissionCompleted(Enumerators.ObjectiveType.AwardsInvitation, 1);
							coffeeAwards.SendAwardsNotification();
						}

						if(month == 8) {
							coffeeAwards.StartAwards();
						}
					}					
					else {
						this.year++;
						this.month = 1;
						CalculateCurrentSeason();
					}

					// A popup announces the season only when the month change moved into a new
					// season.
					if(oldSeason != currentSeason) {
						notificationMng.popupsMng.AddPopup("Change of Season", currentSeason.ToString() + " is here!", seasons[CommonHelpers.GetSeasonIndex(currentSeason)].logo, Enumerators.Effects.None);
					}

					// Each month end picks the live menu for the season without forcing it,
					// updates drink reputation, resets the week to 1 and charges the monthly
					// expenses.
					SetActiveMenu(false);

					drinkReputationMng.UpdateDrinksReputation();

					this.week = 1;

					//Expenses
					SubstractExpenses();
				}
			}

			// Freshness drops by rate times scaled delta time and is clamped to 0 to 100, so
			// faster game speeds age stock faster in real time.
			for(int i = 0; i < availableBatches.Count; i++) {
				availableBatches[i].freshness -= freshnessRate * Time.deltaTime;
				availableBatches[i].freshness = Mathf.Clamp(availableBatches[i].freshness, 0, 100);
			}

			// An empty batch is detached from any brewer still using it and removed together with
			// the reference list at its index; only one per frame, because each removal shifts the
			// later indices.
			for(int i = 0; i < availableBatches.Count; i++) {
				if(availableBatches[i].cups <= 0) {
					if(stationConfig) {
						for(int j = 0; j < stationConfig.brewerControllers.Count; j++) {
							if(stationConfig.brewerControllers[j].activeBean == availableBatches[i]) {
								stationConfig.brewerControllers[j].activeBean = null;
							}
						}
					}

					availableBatches.RemoveAt(i);
					batchesReferences.RemoveAt(i);
					
					if(activeScreen == Enumerators.overScreen.Manager && activeManagerScreen == Enumerators.managerScreen.MainMenu && activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Supply) {
						managerMenu.SetActive(true);
						managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);
					}

					break;
				}
			}

			for(int i = 0; i < foodOrders.Count; i++) {
				foodOrders[i].freshness -= foodFreshnessRate * Time.deltaTime;
				foodOrders[i].freshness = Mathf.Clamp(foodOrders[i].freshness, 0, 100);
			}

			// Empty food crates are removed one per frame in the same way.
			for(int i = 0; i < foodOrders.Count; i++) {
				if(foodOrders[i].servings <= 0) {
					foodOrders.RemoveAt(i);

					if(activeScreen == Enumerators.overScreen.Manager && activeManagerScreen == Enumerators.managerScreen.MainMenu && activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Supply) {
						managerMenu.SetActive(true);
						managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);
					}

					break;
				}
			}

			// Extra boosts decay in steps: each time the timer runs out the boost loses 2 to 4
			// points and, if still positive, the timer restarts at 4 to 6 seconds. A boost of 10
			// takes three to five steps to reach 0, and RemoveAll then drops it.
			foreach(ExtraBoost boost in repBoosts) {
				boost.time -= Time.deltaTime;

				if(boost.time <= 0) {
					boost.boost -= UnityEngine.Random.Range(2, 5);
					if(boost.boost <= 0) {
						boost.boost = 0;
					}
					else {
						boost.time = UnityEngine.Random.Range(4, 7);
					}
				}
			}

			repBoosts.RemoveAll(x => x.boost == 0);

			// Each active campaign advances its boost curve, then CalculateBoost sums the campaign
			// and extra boosts into boost.
			foreach(MarketingCampaign c in basicMarketing) {
				if(c.active) {
					c.UpdateBoost();
				}
			}

			foreach(MarketingCampaign c in intermediateMarketing) {
				if(c.active) {
					c.UpdateBoost();
				}
			}

			foreach(MarketingCampaign c in advancedMarketing) {
				if(c.active) {
					c.UpdateBoost();
				}
			}

			activeMktCampaigns = basicMarketing.FindAll(x => x.active).Count + intermediateMarketing.FindAll(x => x.active).Count + advancedMarketing.FindAll(x => x.active).Count;

			CalculateBoost();
		}

		// Stock counters are recomputed every frame, paused or not; ChargeDrink and ChargeFood
		// read them as quick availability checks.
		int mAvail = 0;
		int cAvail = 0;
		int fAvail = 0;

		if(stationConfig) {
			for(int i = 0; i < stationConfig.airpotControllers.Count; i++) {
				mAvail += stationConfig.airpotControllers[i].remainingCoffee;
			}

			// Only batches with a nonzero espresso count add their cups to the espresso stock.
			for(int i = 0; i < availableBatches.Count; i++) {
				if(availableBatches[i].espresso > 0) {
					cAvail += availableBatches[i].cups;
				}
			}

			for(int i = 0; i < foodOrders.Count; i++) {
				if(foodOrders[i].active) {
					fAvail += foodOrders[i].servings;
				}
			}
		}

		remainingRegular = mAvail;
		remainingEspresso = cAvail;
		remainingFood = fAvail;
	}

	/**
	 * The method TogglePausePlay is called from the HandleInput of the game whenever the a toggle between play
	 * and pause is required, outside of the tutorial.
	 */
	public void TogglePausePlay()
	{
		// Ignored during the tutorial; otherwise it switches between Pause and Play.
		if(!onTutorial)
		{
			if(timeRunning)
			{
				Pause();
			}
			else
			{
				Play();
			}
		}
	}

	/**
	 * The method Play() will restore the controllers and settings at the normal speed set and play status for the entire universe
	 * of the GameScene: The employees, the customers and so.  
	 */
	public void Play(bool checkBeforePauseState = false)
	{
		// With checkBeforePauseState, Play resumes only if time was running when Pause last ran,
		// so a game that was already paused stays paused. Play never starts time in edit mode.
		if(!checkBeforePauseState || timeWasRunning)
		{
			if(!timeRunning && activeScreen != Enumerators.overScreen.Edit)
			{
				// Restores the speed saved by Pause, then re-enables client pathing and unpauses
				// the animation of clients and employees.
				Time.timeScale = speedBeforePause;
				timeRunning = true;
				
				// PauseMecanim script on each character will do this now...
				GameObject[] npcs = GameObject.FindGameObjectsWithTag("Client");
				for(int i = 0; i < npcs.Length; i++) {
					npcs[i].GetComponent<AIPath>().enabled = true;
					npcs[i].GetComponentInChildren<PauseMecanim>().Pause = false;
				}
				
				GameObject[] np = GameObject.FindGameObjectsWithTag("Employee");
				for(int i = 0; i < np.Length; i++) {
					np[i].GetComponentInChildren<PauseMecanim>().Pause = false;
				}
			}
		}
	}

	/**
	 * The method Pause will stop the normal speed of the game itself and force all the controllers to stop and stay whereever they are
	 * at the moment, this is useful in some cases when changing the windows or whatsoever. It does simply that, disables all the controllers
	 * and stop the time and keep it in a safe memory in memory in order to restore it later on at the togglePausePlay or Play methods.   
	 */
	public void Pause()
	{
		// Records whether time was running before doing anything else, so Play(true) can decide
		// later; a second Pause while already paused records false.
		timeWasRunning = timeRunning;

		if(timeRunning)
		{
			// The chosen speed is saved and timeScale reset to 1 while paused, so game logic stops
			// through timeRunning rather than a zero time scale; client AIPath components are
			// disabled and animations paused.
			speedBeforePause = Time.timeScale;
			Time.timeScale = 1;

			timeRunning = false;
			
			// PauseMecanim script on each character will do this now...
			GameObject[] npcs = GameObject.FindGameObjectsWithTag("Client");
			for(int i = 0; i < npcs.Length; i++) {
				npcs[i].GetComponent<AIPath>().enabled = false; 
				npcs[i].GetComponentInChildren<PauseMecanim>().Pause = true;
			}
			
			GameObject[] np = GameObject.FindGameObjectsWithTag("Employee");
			for(int i = 0; i < np.Length; i++) {
				np[i].GetComponentInChildren<PauseMecanim>().Pause = true;
			}
		}
	}

	/**
	 * At every end of month, all the expenses will be substracted from your income in the aggregated status
	 * in which will behave the rest of methods and processes. But in this one precisely, all 
	 * the inconvinients will be taken away from the cash.
	 */
	private void SubstractExpenses()
	{
		// Salary is multiplied by 1000: a salary of 2.5 costs 2500 per month. Example month:
		// salaries 2 and 3 (5000), two machines with maintenance 300 and 200, and the building's
		// 1000 remove 6500 from money.
		for(int i = 0; i < employeeMng.employeesStats.Count; i++)
		{
			money -= employeeMng.employeesStats[i].salary * 1000;
			monthStatus.expenses += employeeMng.employeesStats[i].salary * 1000;
			monthStatus.salaryCost += employeeMng.employeesStats[i].salary * 1000;
		}

		for(int i = 0; i < availableMachines.Count; i++)
		{
			money -= availableMachines[i].maintenanceCost;
			monthStatus.expenses += availableMachines[i].maintenanceCost;
			monthStatus.maintenanceCost += availableMachines[i].maintenanceCost;
		}

		//General maintenance of the building
		money -= 1000;
		monthStatus.expenses += 1000;
		monthStatus.maintenanceCost += 1000;

		// The snapshot copy computes profit as income minus expenses; the same difference is added
		// to totalProfit before the month restarts from zero.
		lastMonthStatus = new MonthStatus(monthStatus);
		totalProfit += monthStatus.income - monthStatus.expenses;

		monthStatus = new MonthStatus();
	}

	/**
	 * Method UpdateMenu will find correct drinks to display, ie when the machine configuration has just changed, the UUpdateMenu method
	 * will detect this situation and proceed with the actions in order to keep the consistency in the game.
	 */
	public void UpdateMenu()
	{
		// Requires a station: each drink's active flag becomes whether the station has the
		// machines it needs, whether or not the drink is on the menu.
		for(int i = 0; i < availableDrinks.Count; i++)
		{
            availableDrinks[i].active = stationConfig.EnoughMachinesForDrink(availableDrinks[i]);
		}
	}	

	/**
	 * Quite self explanatory, the method removes some drinks when something has been changed in the configuration of the machineSlots
	 * or some big deal has taken place in the CoffeeShop.
	 */
	public bool RemoveFromMenu(int index)
	{
		// Matches the menu entry by asset id; returns false and changes nothing when the drink at
		// index is not on the menu.
		for(int i = 0; i < menuDrinks.Count; i++) {
			if(menuDrinks[i].assetId == availableDrinks[index].assetId) {
				availableDrinks[index].inMenu = false;
				availableDrinks[index].active = false;
				menuDrinks.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	/**
	 * Quite self explanatory, the method removes some drinks when something has been changed in the configuration of the machineSlots
	 * or some big deal has taken place in the CoffeeShop.
	 */
	public void RemoveFromMenu(Drink d)
	{
		// Finds the drink by reference in availableDrinks, clears its flags and removes it from
		// the live menu.
		Drink a = availableDrinks.Find(x => x == d);
		a.inMenu = false;
		a.active = false;
		menuDrinks.Remove(d);
	}

    /// <summary>
    /// For editing a menu list: the drink's flags change only when liveMenu says menuRef is the
    /// menu currently served.
    /// </summary>
    public void RemoveFromMenu(Drink d, List<Drink> menuRef, bool liveMenu)
    {
        Drink a = availableDrinks.Find(x => x == d);
        if (liveMenu)
        {
            a.inMenu = false;
            a.active = false;
        }
        menuRef.Remove(d);
    }

	/**
	 * AddtoMenu self explanatory method who fills some drinks that are supposed to be added due to the management change in the
	 * MachineSlots
	 */
	public bool AddToMenu(int index)
	{
		// The drink is added even when the station lacks its machines; it is then on the menu but
		// inactive. The result is always true.
		availableDrinks[index].inMenu = true;

        if(stationConfig && stationConfig.EnoughMachinesForDrink(availableDrinks[index]))
		{
			availableDrinks[index].active = true;
		}
		else
		{
			availableDrinks[index].active = false;
		}

		menuDrinks.Add(availableDrinks[index]);

		// Redraws the manager Menu screen if it is open.
		if(activeScreen == Enumerators.overScreen.Manager && activeManagerScreen == Enumerators.managerScreen.MainMenu && activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Menu)
		{
			managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);			
		}

		return true;
	}

	/// <summary>
	/// Same as the index version, without redrawing the manager screen.
	/// </summary>
	public bool AddToMenu(Drink drink)
    {
        drink.inMenu = true;

        if (stationConfig && stationConfig.EnoughMachinesForDrink(drink))
        {
            drink.active = true;
        }
        else
        {
            drink.active = false;
        }

        menuDrinks.Add(drink);
        return true;
    }

    /// <summary>
    /// Flags are set only for the live menu; any other menu list just receives the drink.
    /// </summary>
    public bool AddToMenu(Drink drink, List<Drink> menuRef, bool liveMenu)
    {
        if (liveMenu)
        {
            drink.inMenu = true;

            if (stationConfig && stationConfig.EnoughMachinesForDrink(drink))
            {
                drink.active = true;
            }
            else
            {
                drink.active = false;
            }
        }

        menuRef.Add(drink);
        return true;
    }

	public void SetActiveMenu(bool forceUpdate) 
	{
		// Normal is the fallback; with seasonal menus on, the menu named after currentSeason
		// replaces it only if it holds at least one drink, so in Summer with an empty Summer menu,
		// Normal stays live.
		DrinkMenu newMenu = this.drinkMenus.Find(x => x.name == "Normal");

        if (this.useSeasonalMenus)
        {
            DrinkMenu searchMenu = this.drinkMenus.Find(x => x.name == this.currentSeason.ToString()); 

			if(searchMenu != null && searchMenu.drinks.Count > 0) {
				newMenu = searchMenu;
			}
        }

        // Nothing changes if the chosen menu is already active, unless forceUpdate is set;
        // otherwise every menu is deactivated, menuDrinks is rebuilt from the chosen one, and only
        // that one is marked active.
        if (!newMenu.active || forceUpdate)
        {
            foreach(DrinkMenu menu in this.drinkMenus) {
                menu.active = false;
            }
            AddListOfDrinksToOtherMenu(ref this.menuDrinks, ref newMenu.drinks, true);

			newMenu.active = true;

			if(activeScreen == Enumerators.overScreen.Manager && activeManagerScreen == Enumerators.managerScreen.MainMenu && activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Menu)
			{
				managerMenu.GetComponent<ManagerMenuController>().GoToScreen(activeManagerScreen);            
			}
        }
	}

    public void AddListOfDrinksToOtherMenu(ref List<Drink> destinationMenu, ref List<Drink> originMenu, bool updateMenuStatus)
    {
        // The ref parameter lets the destination be replaced by a new list, so code still holding
        // the old list keeps the old contents.
        destinationMenu = new List<Drink>();

        // With updateMenuStatus every available drink is cleared first, then only the copied
        // drinks are marked inMenu and set active when the station has their machines; without a
        // station they stay inactive.
        if (updateMenuStatus)
        {               
            foreach (Drink a in this.availableDrinks)
            {
                a.inMenu = false;
                a.active = false;
            }
        }

        foreach (Drink d in originMenu)
        {
            destinationMenu.Add(d);

            if (updateMenuStatus)
            {
                d.inMenu = true;
                if (stationConfig)
                {
                    if (stationConfig.EnoughMachinesForDrink(d))
                        d.active = true;
                }
            }
        }   
    }

	/**
	 * Missions related
	 */
	public void CheckIsMissionCompleted(Enumerators.ObjectiveType key, int value = 0, string item = "")
	{
		// A non-empty item selects the item-based check and ignores value; otherwise value is
		// passed on, such as the reputation total from ModifyRep.
		if(item != string.Empty)
		{
			missionsMng.IsMissionCompleted(key, activeMissions, this, 0, item);
		}
		else
		{
			missionsMng.IsMissionCompleted(key, activeMissions, this, value);
		}
	}

	/**
	 * DrinkBuy/food will check if you can and if so removes the money from your
	 * wallet and adds the new item to the drinks catalogue with something in the tab
	 * for the development
	 */
	public bool BuyDrink(Drink d)
	{
		// Fails with no change at all when the cash check refuses the price.
		if(!RemoveMoney(d.price, true, Enumerators.PurchaseType.Drink))
		{
			return false;
		}

		notificationMng.popupsMng.AddPopup("New Drink", "You unlocked " + d.name, d.preview, Enumerators.Effects.None);
		CheckIsMissionCompleted(Enumerators.ObjectiveType.ResearchDrink, 0, d.assetId);
		ownedDrinks.Add(d.assetId);
		availableDrinks.Add(d);
		// The new drink is last in availableDrinks, so its index is Count - 1; it goes onto the
		// live menu at once.
		AddToMenu(availableDrinks.Count - 1);

		// At tutorial message 1, conversation step 12, buying a drink closes the store and
		// advances the tutorial.
		if(this.onTutorial && this.notificationMng.messageIdx == 1 && this.notificationMng.conversationIdx == 12) {
			storeRef.Hide();
			notificationMng.ClickPrimary();
		}

		drinkReputationMng.UpdateDrinksReputation();
		return true;
	}

	/**
	 * Update the quantities in batches, the espresso and the rest so
	 * we can handle that in the nicest way possible
	 */
	public bool RemoveFromBatch(int cups)
	{
		// Cups always come from the first batch in the list; the result of RemoveCups is not
		// passed on, so true only means a batch existed.
		if(availableBatches.Count > 0)
		{
			availableBatches[0].RemoveCups(cups);
			return true;
		}
		return false;
	}
	
	/**
	 * Method DropCoffee drops the coffee of the airpot waiting for an action,
	 * or cancels that action.
	 */
	public void DropCoffee(bool drop)
	{
		// Acts on the first airpot whose action flag is set: drop pours it through DropCoffee,
		// otherwise the pending action is cancelled. Such an airpot must exist.
		if(drop)
			this.stationConfig.airpotControllers.Find(x => x.action == true).DropCoffee();
		else
			this.stationConfig.airpotControllers.Find(x => x.action == true).action = false;
	}

	//This is called from the beans assignment to reset machines with beans not assigned
	public void CheckBeansAssigned()
	{
		// Only clears values: a batch's brewer count becomes 0 when no controller holding it has a
		// Brewer machine, and its espresso count 0 when no controller of any other type holds it.
		// Without a station both are cleared for every batch.
		for(int i = 0; i < availableBatches.Count; i++)
		{
			if(stationConfig)
			{
				bool brewer = false;
				bool espresso = false;

				for(int j = 0; j < stationConfig.brewerControllers.Count; j++)
				{
					if(stationConfig.brewerControllers[j].activeBean != null && stationConfig.brewerControllers[j].activeBean == availableBatches[i])
					{
						if(stationConfig.brewerControllers[j].activeMachine.machineType == "Brewer")
							brewer = true;
						else
							espresso = true;
					}
				}

				if(!brewer) 
				{
					availableBatches[i].brewer = 0;
				}
				if(!espresso)
				{
					availableBatches[i].espresso = 0;
				}
			}
			else
			{
				availableBatches[i].brewer = 0;
				availableBatches[i].espresso = 0;
			}
		}
	}

	/**
	 * Buy Food, very similar to the BuyDrink method but in this case, we need
	 * to insert into a different array the object (Food)
	 */
	public bool BuyFood(Food f)
	{
		// Unlike BuyDrink, nothing is added to a menu; the food only joins ownedFood and
		// availableFood.
		if(!RemoveMoney(f.price, true, Enumerators.PurchaseType.Food))
			return false;

		CheckIsMissionCompleted(Enumerators.ObjectiveType.ResearchFood, 0, f.assetId);
		notificationMng.popupsMng.AddPopup("New Food", "You unlocked " + f.name, f.preview, Enumerators.Effects.None);
		ownedFood.Add(f.assetId);
		availableFood.Add(f);

		return true;
	}

	/**
	 * Unlock drink is when you reach a new level and you forcefully unlock a new drink for the menu
	 * in this case we need to set some tabs up in the different categories
	 */
	public void UnlockDrink()
	{
		//find a none unlocked drink at random
		int i = -1;
		// Picks random store drinks until one not yet owned turns up, and skips the loop when
		// availableDrinks already has as many entries as the store. The unlock costs 5000 with no
		// cash check, counted as a misc cost, and goes straight onto the live menu.
		while(availableDrinks.Count < this.storeRef.drinks.Count && i == -1)
		{
			i = UnityEngine.Random.Range(0, this.storeRef.drinks.Count);
			if(ownedDrinks.Contains(this.storeRef.drinks[i].assetId)) { //keep trying until we find one not owned)
				i = -1; 
			}
			else {
				money -= 5000;
				monthStatus.expenses += 5000;
				monthStatus.miscCost += 5000;

				soundMng.PlaySound(0);
				iconNotificationsMng.StartMoneyNotification(-5000, new Vector3(400 * scale, 140 * scale, 0));
				notificationMng.popupsMng.AddPopup("New Drink", "You unlocked " + this.storeRef.drinks[i].name, this.storeRef.drinks[i].preview, Enumerators.Effects.None);
				ownedDrinks.Add(this.storeRef.drinks[i].assetId);
				availableDrinks.Add(this.storeRef.drinks[i]);
				AddToMenu(availableDrinks.Count - 1);
			}
		}		

        drinkReputationMng.UpdateDrinksReputation();
	}

	/**
	 * Again, another piece of code that handles the machines, checking if its low level and also
	 * needs to check if the machineSlot is full. Will remove some if it is and will determine the
	 * slot to add it to if number of slots is not current
	 */
	public bool BuyMachine(Machine m)
	{
		// During the tutorial only one grinder, one brewer and one airpot may be bought; a second
		// of any of these is refused before money is taken.
		if(onTutorial)
		{
			if(m.machineType == "Grinder" && stationConfig && stationConfig.grinderSlots.Count > 0)
			{
				return false;
			}
			else if(m.machineType == "Brewer" && stationConfig && stationConfig.brewerSlots.Count > 0)
			{
				return false;
			}
			else if(m.machineType == "Airpot" && stationConfig && stationConfig.airpotSlots.Count > 0)
			{
				return false;
			}
		}

		if(!RemoveMoney(m.price, true, Enumerators.PurchaseType.Machine))
			return false;

		iconNotificationsMng.StartNotification("+1 " + m.name, m.preview.texture);

		CheckIsMissionCompleted(Enumerators.ObjectiveType.BuyMachineType, 0, m.machineType);

		if(this.activeStation != null)
		{
			StationConfig sc = activeStation.GetComponent<StationConfig>();

			// A full slot type opens the replacement screen with the new machine instead of adding
			// it here; otherwise the machine is added or, if the station refuses it, stored, and
			// drink availability is refreshed.
			if(sc.MachineTypeFull(m.machineType))
			{
				this.MachineReplaceScreen.GetComponent<MachineReplaceController>().Open(m);
			}
			else
			{
				bool added = sc.AddMachine(m);

				if(added)
				{				
					availableMachines.Add(m);
				}
				else
				{
					StoreMachine(m);
				}

				UpdateMenu();
			}
		}
		else
		{
			// Without a station every bought machine goes to storage.
			StoreMachine(m);
		}

		if(this.onTutorial)
		{
			// Once the station has all three tutorial machine types during message 1, step 10, the
			// store closes and the tutorial advances.
			if(stationConfig && stationConfig.brewerSlots.Count > 0 && stationConfig.grinderSlots.Count > 0 && stationConfig.airpotSlots.Count > 0) 
			{
				if(this.notificationMng.messageIdx == 1 && this.notificationMng.conversationIdx == 10)
				{
					storeRef.Hide();
					notificationMng.ClickPrimary();
				}
			}
		}

		return true;
	}

	/**
	 * Replace Station will handle when you are introducing a new station in the place and
	 * you need to automatically remove/store some machines/employees that actually do not support
	 * a specific model of machine that is not added yet to the new station.
	 * 
	 * This methods also allow to unassign employees when the amount of employees deceased or
	 * protect against a flawed reorganization by the user.
	 */
	public void ReplaceStation(GameObject instance)
	{
		//Backup current station Information
		List<EmployeeManager.CourseTime> backupCourses = new List<EmployeeManager.CourseTime>();

		// Every assigned employee loses its spawn point and avatar; a course in progress is backed
		// up by stats index so it can be restored after reassignment.
		for(int i = 0; i < employeeMng.employeesStats.Count; i++) {
			if(!employeeMng.employeesStats[i].unassigned) {
				employeeMng.employeesStats[i].spawnPoint = -1;

				if(employeeMng.employees[i].currentCourse != null) {
					backupCourses.Add(new EmployeeManager.CourseTime(i, employeeMng.employees[i].currentCourse, employeeMng.employees[i].startCourseTime, employeeMng.employees[i].trainingTime));
				}
				UnityEngine.Object.Destroy(employeeMng.employees[i].gameObject);
			}
		}
		
		StationConfig oldConfig = stationConfig;
		Cashier oldCashier = stationCashierScript;
	
		// SetStation switches activeStation, stationConfig, the cashier and spawnPoints to the new
		// station; the old config and cashier are kept in locals to copy from.
		SetStation(instance.transform);

		// The customer queue moves to the new cashier. A customer being served is detached from
		// the old station's hierarchy and reattached to the new OrderSpot near the end.
		stationCashierScript.lastInLine = oldCashier.lastInLine;
		stationCashierScript.clients = oldCashier.clients;
		stationCashierScript.cashierState = oldCashier.cashierState;
		stationCashierScript.customerOrdering = oldCashier.customerOrdering;
		if(stationCashierScript.customerOrdering)
		{
			stationCashierScript.customerOrdering.SetParent(null);
		}

		int cnt = 0;
		
		// Employees are reassigned in stats order while the new station has room; the rest become
		// unassigned and leave training, and their count drives a single notification.
		for(int i = 0; i < employeeMng.employeesStats.Count; i++)
		{
			if(!employeeMng.employeesStats[i].unassigned)
			{
				if(employeeMng.AvailableSpace())
				{
					employeeMng.Assign(i);
					// Employee Station has changed, time to load employee stats now
					EmployeeManager.CourseTime tmpCourse = backupCourses.Find(x => x.index == i);
					if(tmpCourse != null) {
						employeeMng.employees[i].currentCourse = tmpCourse.currentCourse;
						employeeMng.employees[i].startCourseTime = tmpCourse.startCourseTime;
						employeeMng.employees[i].trainingTime = tmpCourse.trainingTime;
					}
				}
				else
				{
					employeeMng.employeesStats[i].unassigned = true;
                    employeeMng.employeesStats[i].onTraining = false;
					cnt++;
				}
			}
		}

        if (cnt == 1)
        {
            iconNotificationsMng.StartNotification("1 employee was unassigned.", null, true);
        }
        else if (cnt > 1)
        {
            iconNotificationsMng.StartNotification(cnt + " employees were unassigned.", null, true);
        }

		// availableMachines is rebuilt from the old slots type by type; a machine keeps its scene
		// object when the new station accepts it and goes to storage when it does not.
		availableMachines.Clear();

		for(int i = 0; i < oldConfig.grinderSlots.Count; i++)
		{
			if(!stationConfig.AddMachine(oldConfig.grinderSlots[i].machineStats, oldConfig.grinderSlots[i].machineRef))
			{	
				StoreMachine(oldConfig.grinderSlots[i].machineStats);
			}
			else
			{
				availableMachines.Add(oldConfig.grinderSlots[i].machineStats);
			}
		}

		for(int i = 0; i < oldConfig.espressoSlots.Count; i++)
		{
			if(!stationConfig.AddMachine(oldConfig.espressoSlots[i].machineStats, oldConfig.espressoSlots[i].machineRef))
			{
				StoreMachine(oldConfig.espressoSlots[i].machineStats);
			}
			else
			{
				availableMachines.Add(oldConfig.espressoSlots[i].machineStats);
			}
		}

		for(int i = 0; i < oldConfig.brewerSlots.Count; i++)
		{
			if(!stationConfig.AddMachine(oldConfig.brewerSlots[i].machineStats, oldConfig.brewerSlots[i].machineRef))
			{
				StoreMachine(oldConfig.brewerSlots[i].machineStats);
			}
			else
			{
				availableMachines.Add(oldConfig.brewerSlots[i].machineStats);
			}
		}

		for(int i = 0; i < oldConfig.blenderSlots.Count; i++)
		{
			if(!stationConfig.AddMachine(oldConfig.blenderSlots[i].machineStats, oldConfig.blenderSlots[i].machineRef))
			{
				StoreMachine(oldConfig.blenderSlots[i].machineStats);
			}
			else
			{
				availableMachines.Add(oldConfig.blenderSlots[i].machineStats);
			}
		}

		for(int i = 0; i < oldConfig.airpotSlots.Count; i++)
		{
			// An airpot that does not fit is removed from every brewer's airpot list together with
			// the entry at the same position in toBrewCount, so the two lists stay parallel.
			if(!stationConfig.AddMachine(oldConfig.airpotSlots[i].machineStats, oldConfig.airpotSlots[i].machineRef))
			{
				for(int j = 0; j < oldConfig.brewerControllers.Count; j++)
				{
					for(int k = 0; k < oldConfig.brewerControllers[j].airpotReferences.Count; k++)
					{
						if(oldConfig.brewerControllers[j].airpotReferences[k] == i)
						{
							oldConfig.brewerControllers[j].airpotReferences.RemoveAt(k);
							oldConfig.brewerControllers[j].toBrewCount.RemoveAt(k);
						}
					}
				}
				StoreMachine(oldConfig.airpotSlots[i].machineStats);
			}
			else
			{
				availableMachines.Add(oldConfig.airpotSlots[i].machineStats);
			}
		}

		// Old airpot controllers beyond the new station's airpot count are dropped; the rest copy
		// their state by index.
		if(stationConfig.airpot.Length < oldConfig.airpotControllers.Count) {
			oldConfig.airpotControllers.RemoveRange(stationConfig.airpot.Length, oldConfig.airpotControllers.Count - stationConfig.airpot.Length);
		}

		for(int i = 0; i < oldConfig.airpotControllers.Count; i++)
		{
			if(i < stationConfig.airpotControllers.Count)
			{
				stationConfig.airpotControllers[i].active = oldConfig.airpotControllers[i].active;
				stationConfig.airpotControllers[i].state = oldConfig.airpotControllers[i].state;
				stationConfig.airpotControllers[i].remainingBrew = oldConfig.airpotControllers[i].remainingBrew;
				stationConfig.airpotControllers[i].remainingCoffee = oldConfig.airpotControllers[i].remainingCoffee;
				stationConfig.airpotControllers[i].freshness = oldConfig.airpotControllers[i].freshness;
			}
		}

		// Brewer controllers copy their state by index, up to the smaller of the two counts, and
		// rebuild tempAirpots from the airpot indices that were kept.
		for(int i = 0; i < oldConfig.brewerControllers.Count; i++)
		{
			if(i < stationConfig.brewerControllers.Count)
			{
				stationConfig.brewerControllers[i].active = oldConfig.brewerControllers[i].active;
				stationConfig.brewerControllers[i].remainingCoffee = oldConfig.brewerControllers[i].remainingCoffee;
				stationConfig.brewerControllers[i].freshness = oldConfig.brewerControllers[i].freshness;
				stationConfig.brewerControllers[i].airpotReferences = oldConfig.brewerControllers[i].airpotReferences;
				stationConfig.brewerControllers[i].toBrewCount = oldConfig.brewerControllers[i].toBrewCount;
				stationConfig.brewerControllers[i].activeBean = oldConfig.brewerControllers[i].activeBean;
				stationConfig.brewerControllers[i].remainingBrew = oldConfig.brewerControllers[i].remainingBrew;
                //reassign state
                //state = 0; not ready
                //state = 1; running
                //state = 2; coffee ready                
                if (oldConfig.brewerControllers[i].state == 1 && oldConfig.brewerControllers[i].airpotReferences.Count == 0)
                {
                    //this state was not valid, so change it to not ready state=0
                    stationConfig.brewerControllers[i].state = 0;
                }
                else
                {
                    stationConfig.brewerControllers[i].state = oldConfig.brewerControllers[i].state;
                }
				//assign values in tempAirpots
				List<MachineController> aux = new List<MachineController>();
			
				for(int j = 0; j < oldConfig.brewerControllers[i].airpotReferences.Count; j++) {
					aux.Add(stationConfig.airpotControllers[oldConfig.brewerControllers[i].airpotReferences[j]]);
				}

				stationConfig.brewerControllers[i].tempAirpots = aux;
			}
		}

		// make sure foods remain in their Food Slots
		Transform foodSlotsTransform = activeStation.FindChild("FoodSlots");
		// Food whose slot number exists on the new station is placed again at that slot's add
		// button, which is hidden; configs for slots beyond the new count are removed from
		// foodSlots.
		FoodSlot[] foodSlotsIndexed = foodSlotsTransform.GetComponentsInChildren<FoodSlot>();
		List<FoodSlotConfig> foodSlotToRemove = new List<FoodSlotConfig>();
		
		for(int j = 0; j < foodSlots.Count; j++)
		{
			if(foodSlots[j].slot < foodSlotsIndexed.Length)
			{
				GameObject foodInstance = Instantiate(Resources.Load("Food/" + foodSlots[j].food.assetId, typeof(GameObject))) as GameObject;
				Transform addFoodBtn = foodSlotsIndexed[foodSlots[j].slot].transform.FindChild("AddFoodButton");
				foodInstance.transform.position = addFoodBtn.position;
				foodInstance.transform.parent = foodSlotsIndexed[foodSlots[j].slot].transform;
				foodInstance.transform.localEulerAngles = Vector3.zero;
				addFoodBtn.gameObject.SetActive(false);
			}
			else
			{
				foodSlotToRemove.Add(foodSlots[j]);
			}
			
		}
		foodSlots.RemoveAll(x => foodSlotToRemove.Contains(x));

		// The old station is marked unused and sent to storage.
		oldConfig.gameObject.GetComponent<DragObject>().SetUnused();
		oldConfig.gameObject.GetComponent<DragObject>().StoreItem();

		if(stationCashierScript.customerOrdering)
		{
			Transform orderSpot = activeStation.FindChild("OrderSpot");
			stationCashierScript.customerOrdering.SetParent(orderSpot);
			stationCashierScript.customerOrdering.localPosition = Vector3.zero;
			stationCashierScript.customerOrdering.localRotation = Quaternion.identity;
		}

		// Drink availability is recomputed for the new set of machines.
		UpdateMenu();
	}

	/**
	 * Same as the ReplaceStation but in this case we only need to set some offs, the functionallity
	 * is exactly the same but without storing the machine, we just want to get rid of some of them
	 */
	public void StoreSellStation(bool store)
	{
		// Every assigned employee is unassigned and its avatar destroyed; nobody is reassigned.
		for(int i = 0; i < employeeMng.employeesStats.Count; i++) {
			if(!employeeMng.employeesStats[i].unassigned) {
				employeeMng.employeesStats[i].spawnPoint = -1;
				employeeMng.employeesStats[i].unassigned = true;
				Destroy(employeeMng.employees[i].gameObject);
			}
		}

		if(stationCashierScript.customerOrdering)
		{
			stationCashierScript.customerOrdering.SetParent(null);
		}

		// Each loop keeps handling slot 0 until the type is empty, relying on StoreSellMachine to
		// shrink the list; when store is set the call gets an extra true argument.
		while(stationConfig.grinderSlots.Count > 0)
		{
			if(store)
				stationConfig.StoreSellMachine("Grinder", 0, true);
			else
				stationConfig.StoreSellMachine("Grinder", 0);
		}
		stationConfig.grinderSlots.Clear();

		while(stationConfig.espressoSlots.Count > 0)
		{
			if(store)
				stationConfig.StoreSellMachine("Espresso", 0, true);
			else
				stationConfig.StoreSellMachine("Espresso", 0);
		}
		stationConfig.espressoSlots.Clear();

		while(stationConfig.brewerSlots.Count > 0)
		{
			if(store)
				stationConfig.StoreSellMachine("Brewer", 0, true);
			else
				stationConfig.StoreSellMachine("Brewer", 0);
		}
		stationConfig.brewerSlots.Clear();

		while(stationConfig.blenderSlots.Count > 0)
		{
			if(store)
				stationConfig.StoreSellMachine("Blender", 0, true);
			else
				stationConfig.StoreSellMachine("Blender", 0);
		}
		stationConfig.blenderSlots.Clear();

		while(stationConfig.airpotSlots.Count > 0)
		{
			if(store)
				stationConfig.StoreSellMachine("Airpot", 0, true);
			else
				stationConfig.StoreSellMachine("Airpot", 0);
		}

		// Finally the station object itself is stored or sold.
		if(store)
			stationConfig.gameObject.GetComponent<DragObject>().StoreItem();
		else
			stationConfig.gameObject.GetComponent<DragObject>().SellItem();
	}	

	/**
	 * Again, very similar to the BuyMachine, this method retrieves a new Item for the CoffeeShop and
	 * might create a new Station in the structure. In the later scenario, the ReplaceStation method 
	 * will be called in order to alloow a fluent transition between one Station and the other. 
	 */
	public void BuyItem(Item i, bool replace)
	{
		// Placing a second station asks for confirmation first; the Yes callback calls BuyItem
		// again with replace set, and the warning mentions unassigned employees when there are
		// more active employees than the new station's employee slots.
		if(i.type == "station" && activeStation != null && !replace)
		{
			notificationMng.ShowMessage(10, employeeMng.GetActiveEmployees() > i.employeeSlots ? "You have more employees than the supported by this workstation, remaining employees will be unassigned, do you want to replace it?" : "There is already a working station in your Coffee Shop, do you want to replace it?", () => {BuyItem(i, true);}, () => { return; }, true);
			return;
		}

		// Money is taken only after the confirmation step.
		if(!RemoveMoney(i.price, true, Enumerators.PurchaseType.Item))
				return;

		CheckIsMissionCompleted(Enumerators.ObjectiveType.BuyItem, 1, i.assetId);

		GameObject instance = Instantiate(Resources.Load(i.assetId, typeof(GameObject))) as GameObject;
		// New items spawn at x 2.84 and z 100, keeping the prefab's own height.
		instance.transform.position = new Vector3(2.84f, instance.transform.position.y, 100);
		
		if(i.type == "station")
		{
			if(activeStation != null && replace)
			{
				ReplaceStation(instance);
			}
			else
			{
				SetStation(instance.transform);
			}
		}

		DragObject d = instance.GetComponentInChildren<DragObject>();
		d.itemRef = i;
		d.Grab(true);

		if(d.parentSlot.GetComponent<GridConfig>().type == Grid.GridType.Table)
		{
			tables.Add(instance);
		}

		storeRef.Hide();
		SetEditMode();

		// Outside the tutorial the game pauses while the new item is placed in edit mode.
		if(!onTutorial)
			Pause();
	}

	/**
	 * Method SetStation in which we retrieve a new Station and introduce 
	 * its associated with the Coffeeshop 
	 */
	public void SetStation(Transform s)
	{
		// spawnPoints is rebuilt in the hierarchy order of the EmployeeSpawnPoints children, which
		// is the order that saved spawnPoint indices refer to.
		spawnPoints = new List<Transform>();
		activeStation = s;
		stationConfig = s.GetComponent<StationConfig>();
		stationCashier = s.FindChild("Cashier");
		stationCashierScript = s.FindChild("Cashier").GetComponent<Cashier>();
		Transform spawners = activeStation.FindChild("EmployeeSpawnPoints");

		foreach(Transform t in spawners)
		{
			spawnPoints.Add(t);
		}
	}

	/**
	 * Any in the game item here for to be stored is simply collected and 
	 * created a specific collection type elements for the new items to 
	 * be added to the storedItems to later on append it to the common 
	 * store Items
	 */
	public void StoreItem(Item i)
	{
		iconNotificationsMng.StartNotification("Stored " + i.name, i.preview.texture);

		// Items group by asset id: storing a second copy raises the existing group's count to 2
		// instead of adding an entry.
		for(int j = 0; j < storedItems.Count; j++)
		{
			if(storedItems[j].item.assetId == i.assetId)
			{
				storedItems[j].count++;
				return;
			}
		}

		storedItems.Add(new ItemGroup(i, 1));
	}

	public void StoreMachine(Machine m)
	{
		iconNotificationsMng.StartNotification("Stored " + m.name, m.preview.texture);

		// Machines group by name rather than by asset id.
		for(int j = 0; j < storedMachines.Count; j++)
		{
			if(storedMachines[j].machine.name == m.name)
			{
				storedMachines[j].count++;
				return;
			}
		}

		storedMachines.Add(new MachineGroup(m, 1));
	}

	// Lower Prices at item sell
	public void SellItem(Item i)
	{
		// Refunds 70% of the price as income: a 2000 item returns 1400.
		AddMoney(i.price*0.7f);
	}

	public void SellMachine(Machine i)
	{
		AddMoney(i.price*0.7f);
	}

	/**
	 * Tells whether any of the grids has an active item.
	 */
	public bool GridHasActiveItem()
	{
		// True as soon as one grid reports a nonzero activeItem.
		for(int i = 0; i < grid.Length; i++)
		{
			if(grid[i].activeItem != 0)
			{
				return true;
			}
		}

		return false;
	}

	/**
	 * The Method SetBrewer will be assigned a new brew system in which will
	 * fit and activeMachineController in a main global variable to handle the 
	 * method at the brewingScreen accordingly
	 */
	public void SetBrewer(MachineController mcontrol)
	{	
		// Opens only when no overlay is active and the food camera is off; every airpot's
		// selection is cleared before the brewing screen builds its items.
		if(activeScreen == Enumerators.overScreen.None && !this.foodCameraEnabled)
		{
			this.activeMachineController = mcontrol;

			for(int i = 0; i < this.stationConfig.airpotControllers.Count; i++)
			{
				this.stationConfig.airpotControllers[i].selection = false;
			}

			activeScreen = Enumerators.overScreen.Brewing;

			brewingScreen.SetActive(true);
			brewingScreen.GetComponent<BrewingController>().CreatItems();
		}
	}

	/**
	 * GetExpected method will retrieve some closer to realistic quality
	 * regarding the quality you just took out fromt the deposit
	 */
	public float GetExpected()
	{
		// A random float within the current reputation level's range: at level 2 it lies between 7
		// and 14. Unity's float Random.Range includes both ends.
		return UnityEngine.Random.Range(expectedQuality[currentRepLevel].x, expectedQuality[currentRepLevel].y);
	}

	/**
	 * ChargeDrink method is responsible for retireving the amount of money the user will be charged with after
	 * the expected drink is poured in the cup and delivererd to the user.
	 */
	public void ChargeDrink(Drink d, Transform clientPos, out bool success, out float freshness, out int quality)
	{
		// Freshness and quality get defaults before any early return, and success is false on
		// every failure path: a null drink, no station, or no stock.
		freshness = 100;
		quality = 0;
		if(d == null)
		{
			success = false;
			return;
		}

		if(stationConfig)
		{
			// RegularCoffee pours from a random airpot that still has coffee, which supplies
			// freshness and quality.
			if(d.assetId == "RegularCoffee")
			{
				if(remainingRegular > 0)
				{
					List<MachineController> available = stationConfig.airpotControllers.FindAll(x => x.remainingCoffee > 0);
					
					if(available.Count > 0)
					{
						available[UnityEngine.Random.Range(0, available.Count)].ConsumeCoffee(1, out freshness, out quality);
					}
					else
					{
						success = false;
						return;
					}
				}
				else
				{
					success = false;
					return;
				}
			}
			else
			{
				if(remainingEspresso > 0)
				{
					// Any other drink uses a random espresso controller with a batch assigned;
					// quality comes from the bean, one cup is taken, and freshness stays at 100.
					List<MachineController> available = stationConfig.brewerControllers.FindAll(x => x.activeMachine.machineType == "Espresso" && x.activeBean != null);
					
					if(available.Count > 0)
					{
						MachineController chosen = available[UnityEngine.Random.Range(0, available.Count)];
						quality = chosen.activeBean.bean.quality;
						chosen.activeBean.RemoveCups(1);
					}
					else
					{
						success = false;
						return;
					}
					
					// The machine sound depends on the drink: blended espresso drinks play Frappe,
					// Espresso and Americano play Espresso, and the rest play EspressoWithMilk.
					if(d.blender && d.espresso)
						stationConfig.PlayMachineSounds("Frappe");
					else if(d.assetId == "Espresso" || d.assetId == "Americano")
						stationConfig.PlayMachineSounds("Espresso");
					else
						stationConfig.PlayMachineSounds("EspressoWithMilk");
				}
				else
				{
					success = false;
					return;
				}
			}
		}
		else
		{
			success = false;
			return;
		}

		totalDrinks++;

		// The charge ignores the drink's own price: 800 for RegularCoffee and 1000 for every other
		// drink.
		float m = 0;

		if(d.assetId == "RegularCoffee")
		{
			m = 800; 
		}
		else
		{
			m = 1000;
		}

		money += m;
		monthStatus.income += m;

		soundMng.PlaySound(0);
		iconNotificationsMng.StartMoneyNotification(m, gameCamera.WorldToScreenPoint(clientPos.position));

		// The tally keeps the first name stored for an asset id and adds 1 to its count; the
		// Hashtable holds a KeyValuePair struct, so the entry is replaced rather than changed in
		// place.
		if(soldDrinks.ContainsKey(d.assetId))
		{
			soldDrinks[d.assetId] = new KeyValuePair<string, int>(((KeyValuePair<string, int>)soldDrinks[d.assetId]).Key, ((KeyValuePair<string, int>)soldDrinks[d.assetId]).Value + 1);
		}
		else
		{
			soldDrinks.Add(d.assetId, new KeyValuePair<string, int>(d.name, 1));
		}

		//Add exp to employees
		employeeMng.AddExperienceToActiveEmployees();

		//First sale: explain the prices once
		if(!savingMng.activeProfile.acknowledgePrice)
		{
			notificationMng.ShowMessageAvatar(Enumerators.Characters.MrDanger, string.Format("Holy mermaids! {0} $bucks for a drink? Well... considering months only last {1} minutes here I guess you have to make fast money some way.", m.ToString(), "three"), true, false, true, true, "Ok", string.Empty);
			savingMng.activeProfile.acknowledgePrice = true;
		}

		success = true;
	}

	/**
	 * ChargeFood method is responsible for retireving the amount of money the user will be charged with after
	 * the food is delivererd to the user.
	 */
	public void ChargeFood(Food f, Transform clientPos, out bool success, out float freshness, out int quality)
	{
		success = false;
		freshness = 100;
		quality = 0;
		if(f == null)
		{
			success = false;
			return;
		}

		if(stationConfig)
		{
			// Serves from the first active crate in foodOrders; success follows RemoveFood, so a
			// crate with no servings left gives false.
			if(remainingFood > 0)
			{
				for(int i = 0; i < foodOrders.Count; i++) {
					if(foodOrders[i].active) {
						freshness = foodOrders[i].freshness;
						quality = foodOrders[i].quality;
						success = foodOrders[i].RemoveFood(1);
						break;
					}
				}
			}
			else
			{
				success = false;
				return;
			}
		}
		else
		{
			success = false;
			return;
		}

		// Each food sale earns a flat 1100 and is counted only when success is true.
		if(success) {
			totalFood++;

			float m = 1100;
			money += m;
			monthStatus.income += m;
			
			soundMng.PlaySound(0);
			iconNotificationsMng.StartMoneyNotification(m, gameCamera.WorldToScreenPoint(clientPos.position));
			
			if(soldFood.ContainsKey(f.assetId))
			{
				soldFood[f.assetId] = new KeyValuePair<string, int>(((KeyValuePair<string, int>)soldFood[f.assetId]).Key, ((KeyValuePair<string, int>)soldFood[f.assetId]).Value + 1);
			}
			else
			{
				soldFood.Add(f.assetId, new KeyValuePair<string, int>(f.name, 1));
			}
			
			//Add exp to employees
			employeeMng.AddExperienceToActiveEmployees();
		}
	}

	/**
	 * The method Remove Table in which some tables are removed from the tables list in our main coffeeshop scene.
	 */
	public void RemoveTable(GameObject table)
	{
		// Removes entries equal to table by reference.
		for(int i = 0; i < this.tables.Count; i++)
		{
			if(tables[i] == table)
			{
				tables.RemoveAt(i);
			}
		}
	}

	/**
	 * The GetTable method retrieve a table able to support more or equals
	 * the total amount of customers in our table
	 */
	public GameObject GetTable(int requiredChairs)
	{
		// First checks that at least one available table has enough chairs, and only then retries
		// random indices until it hits one, so the loop always ends. With no such table, or no
		// tables at all, it returns null.
		int r = UnityEngine.Random.Range(0, tables.Count);
		bool enough = false;

		for(int i = 0; i < tables.Count; i++) {
			Table t = tables[i].GetComponentInChildren<Table>();
			if(t.available && t.chairs.Count >= requiredChairs) {
				enough = true;
				break;
			}
		}

		if(enough) {
			while(true) {
				Table t = tables[r].GetComponentInChildren<Table>();
				if(t.available && t.chairs.Count >= requiredChairs) {
					return tables[r];
				}
				else {
					r = UnityEngine.Random.Range(0, tables.Count);
				}
			}
		}
		else {
			return null;
		}
	}

	/**
	 * The method ClientDetail will provide some insight information regarding the clients
	 * themselves and the needs they have in order to later on delivers the right products
	 * for each type of client and personality within the game.
	 */
	public void ClientDetail(Client c)
	{
		// Marks Happiness as the active overlay and shows the customer's details on the emotions
		// screen.
		activeScreen = Enumerators.overScreen.Happiness;
		emotionsScreen.SetActive(true);
		emotionsScreen.GetComponent<EmotionsController>().ShowCustomerInfo(c);
	}

	/**
	 * The method GetRandomThought will retrieve a custom proper thought for the client
	 * depending on their behavior and the time they have to wait, if they were happy, who 
	 * was their favorite type of item, if it was that or not and so forth.
	 */
	public string GetRandomThought(string typeThought, bool positive)
	{
		// typeThought picks a pool and positive picks its good or bad variant; random and the
		// noCoffee kinds ignore positive. Unity's int Random.Range excludes the upper bound, so
		// the index stays below Length. An unknown kind returns an empty string.
		int i = 0;

		switch(typeThought)
		{
			case "random":
				i = UnityEngine.Random.Range(0, randomThoughts.Length);
				return randomThoughts[i];
			case "favorite":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, favoritePosThoughts.Length);
					return favoritePosThoughts[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, favoriteNegThoughts.Length);
					return favoriteNegThoughts[i];
				}
			case "favoriteFood":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, favoriteFoodPosThoughts.Length);
					return favoriteFoodPosThoughts[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, favoriteFoodNegThoughts.Length);
					return favoriteFoodNegThoughts[i];
				}
			case "speed":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, speedPosThoughts.Length);
					return speedPosThoughts[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, speedNegThoughts.Length);
					return speedNegThoughts[i];
				}
			case "quality":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, qualityPosThoughts.Length);
					return qualityPosThoughts[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, qualityNegThoughts.Length);
					return qualityNegThoughts[i];
				}
			case "service":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, servicePosThoughts.Length);
					return servicePosThoughts[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, serviceNegThoughts.Length);
					return serviceNegThoughts[i];
				}
			case "freshness":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, freshThoughts.Length);
					return freshThoughts[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, oldThoughts.Length);
					return oldThoughts[i];
				}
			case "noCoffee":
				i = UnityEngine.Random.Range(0, noCoffeeThoughts.Length);
				return noCoffeeThoughts[i];
			case "noRegularCoffee":
				i = UnityEngine.Random.Range(0, noRegularCoffeeThoughts.Length);
				return noRegularCoffeeThoughts[i];
			case "speedReview":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, speedPosThoughtsReview.Length);
					return speedPosThoughtsReview[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, speedNegThoughtsReview.Length);
					return speedNegThoughtsReview[i];
				}
			case "qualityReview":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, qualityPosThoughtsReview.Length);
					return qualityPosThoughtsReview[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, qualityNegThoughtsReview.Length);
					return qualityNegThoughtsReview[i];
				}
			case "serviceReview":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, servicePosThoughtsReview.Length);
					return servicePosThoughtsReview[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, serviceNegThoughtsReview.Length);
					return serviceNegThoughtsReview[i];
				}
			case "freshnessReview":
				if(positive)
				{
					i = UnityEngine.Random.Range(0, freshThoughtsReview.Length);
					return freshThoughtsReview[i];
				}
				else
				{
					i = UnityEngine.Random.Range(0, oldThoughtsReview.Length);
					return oldThoughtsReview[i];
				}
			case "noCoffeeReview":
				i = UnityEngine.Random.Range(0, noCoffeeThoughtsReview.Length);
				return noCoffeeThoughtsReview[i];
			case "noRegularCoffeeReview":
				i = UnityEngine.Random.Range(0, noRegularCoffeeThoughtsReview.Length);
				return noRegularCoffeeThoughtsReview[i];
		}

		return string.Empty;
	}

	public void StartBoost(int boostLevel)
	{
		// The boost runs 60 to 99 seconds at full strength before HandleTime starts reducing it.
		repBoosts.Add(new ExtraBoost(boostLevel, UnityEngine.Random.Range(60, 100)));
	}

	public void CalculateBoost()
	{
		int aux = 0;

		foreach(MarketingCampaign c in basicMarketing) {
			if(c.active) {
				aux += c.boost;
			}
		}

		foreach(MarketingCampaign c in intermediateMarketing) {
			if(c.active) {
				aux += c.boost;
			}
		}

		foreach(MarketingCampaign c in advancedMarketing) {
			if(c.active) {
				aux += c.boost;
			}
		}

		// Extra boosts count whether or not any campaign is active.
		foreach(ExtraBoost boost in repBoosts) {
			aux += boost.boost;
		}

		boost = aux;
	}

	//tmp values
	public class Drink
	{
		/// <summary>
		/// inMenu marks a drink on the live menu; active also requires the station to have its
		/// machines, as set by UpdateMenu and AddToMenu.
		/// </summary>
		public bool inMenu;
		public bool active;
		public string name;
		public string assetId;
		public string description;
		public Sprite preview;
		public bool grinder;
		public bool espresso;
		public bool brewer;
		public bool blender;
		public float price;
		public int count;
		public string drinkTemperature;
		public int level;
		public Enumerators.DrinkType type;
		public Enumerators.Seasons seasonality;
		public float modifier;
		public Drink() { }
		/// <summary>
		/// Short form used by GetTopDrinks for sales records; only name, asset id and count are
		/// set.
		/// </summary>
		public Drink(string name, string assetId, int count) {
			this.name = name;
			this.assetId = assetId;
			this.count = count;
		}
		public Drink(string name, string assetId, string description, float price, Sprite preview, bool grinder, bool espresso, bool brewer, bool blender, string temperature, int level, Enumerators.DrinkType type, Enumerators.Seasons seasonality)
		{
			inMenu = false;
			active = false;
			this.name = name;
			this.assetId = assetId;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.grinder = grinder;
			this.espresso = espresso;
			this.brewer = brewer;
			this.blender = blender;
			drinkTemperature = temperature;
			this.level = level;
			this.type = type;
			this.seasonality = seasonality;
			this.modifier = 0.0f;
		}
	}

	/// <summary>
	/// A named drink list; SetActiveMenu keeps one menu active at a time and copies its drinks into
	/// menuDrinks.
	/// </summary>
	public class DrinkMenu
	{
		public string name;
		public List<Drink> drinks;
		public bool createdMenu;
        public bool active;

		public DrinkMenu(string name) {
			this.name = name;
			this.drinks = new List<Drink>();
			this.createdMenu = false;			
			this.active = false;
		}
	}

	/// <summary>
	/// Same shape as Drink without machine requirements; the three-argument constructor builds
	/// top-sales records.
	/// </summary>
	public class Food
	{
		public bool active;
		public string name;
		public string assetId;
		public string description;
		public Sprite preview;
		public float price;
		public int count;
		public int level;
		public Food() { }
		public Food(string name, string assetId, int count) {
			this.name = name;
			this.assetId = assetId;
			this.count = count;
		}
		public Food(string name, string assetId, string description, float price, Sprite preview, int level)
		{
			active = false;
			this.name = name;
			this.assetId = assetId;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.level = level;
		}
	}

	/// <summary>
	/// cups is how many cups one unit of this bean yields; a batch multiplies it by its quantity.
	/// </summary>
	public class Bean
	{
		public string name;
		public string assetId;
		public string description;
		public Sprite preview;
		public string roast;
		public int quality;
		public float price;
		public int cups;

		public Bean() { }
		public Bean(string name, string assetId, string description, float price, string roast, Sprite preview, int quality, int cups)
		{
			this.name = name;
			this.assetId = assetId;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.quality = quality;
			this.roast = roast;
			this.cups = cups;
		}
	}

	/// <summary>
	/// A bean stock in use; brewer and espresso are tested for zero and cleared by
	/// CheckBeansAssigned when no machine of that kind holds the batch.
	/// </summary>
	public class CoffeeBatch
	{
		public bool active;
		public int quantity;
		public int cups;
		public Bean bean;
		public float freshness;
		public int brewer;
		public int espresso;

		public CoffeeBatch() { }
		public CoffeeBatch(int quantity, Bean bean, float freshness)
		{
			active = false;
			this.quantity = quantity;
			this.bean = bean;
			// cups = quantity * bean.cups, so 3 units of a 20-cup bean give 60 cups.
			this.cups = this.quantity * this.bean.cups;
			this.freshness = freshness;
			this.brewer = 0;
			this.espresso = 0;
		}
		public bool RemoveCups(int cupsN)
		{
			// Refuses a removal larger than what is left. quantity becomes the units still holding
			// cups, rounded up: at 20 cups per unit, 41 cups left gives 3 units. Zero is set
			// explicitly because (0 - 1) / 20 + 1 is 1 in integer division.
			if(this.cups - cupsN >= 0) {				
				this.cups -= cupsN;
				this.quantity = ((this.cups - 1) / this.bean.cups) + 1;

				if(this.cups == 0)
				{
					this.quantity = 0;
				}

				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Ordered food; servings count down as food sells, and quantity follows in whole crates.
	/// </summary>
	[Serializable]
	public class FoodCrate
	{
		public string assetId;
		public string name;
		public string description;
		public Sprite preview;
		public bool active;
		public int quantity;
		public int servings;
		public float freshness;
		public float price;
		public int servingsPerCrate;
		public int quality;		
		public FoodCrate() {}
		public FoodCrate(string name, string assetId, string description, float price, Sprite preview, int quality, int servingsPerCrate)
		{
			this.name = name;
			this.assetId = assetId;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.quality = quality;
			this.servingsPerCrate = servingsPerCrate;
		}
		public FoodCrate(string name, string assetId, string description, float price, Sprite preview, int quality, int servingsPerCrate, int quantity, float freshness, int servings, bool active)
		{
			this.name = name;
			this.assetId = assetId;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.quality = quality;
			this.servingsPerCrate = servingsPerCrate;
			this.quantity = quantity;
			this.servings = servings;
			this.freshness = freshness;
			this.active = active;
		}
		public void SetFoodCrate(int quantity, float freshness)
		{
			active = false;
			this.quantity = quantity;
			// servings = quantity * servingsPerCrate, so 4 crates of 12 give 48.
			this.servings = this.quantity * servingsPerCrate;
			this.freshness = freshness;
		}
		
		public bool RemoveFood(int foodN)
		{
			// Same rounding as CoffeeBatch.RemoveCups: 13 servings at 12 per crate make 2 crates,
			// and 0 servings is set to 0 crates explicitly.
			if(this.servings - foodN >= 0) {				
				this.servings -= foodN;
				this.quantity = ((this.servings - 1) / this.servingsPerCrate) + 1;
				
				if(this.servings == 0)
				{
					this.quantity = 0;
				}
				
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// machineType is compared in this file against the strings Grinder, Brewer, Airpot and
	/// Espresso.
	/// </summary>
	public class Machine
	{
		public string name;
		public string description;
		public Sprite preview;
		public int quality;
		public int speed;
		public string machineType;
		public float price;
		/// <summary>
		/// Charged once per month for each machine in availableMachines.
		/// </summary>
		public float maintenanceCost;
		public string assetId;
		public int capacity;

		public Machine() { }
		public Machine(string name, string description, float price, string machineType, Sprite preview, int quality, int speed, float maintenanceCost, string assetId, int capacity)
		{
			this.name = name;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.machineType = machineType;
			this.quality = quality;
			this.speed = speed;
			this.maintenanceCost = maintenanceCost;
			this.assetId = assetId;
			this.capacity = capacity;
		}
	}

	public class Item
	{
		public string assetId;
		public string name;
		public string description;
		public Sprite preview;
		public float price;
		public int level;
		public int socialGroup;
		public string type;
		public int grinderSlots;
		public int brewerSlots;
		public int espressoSlots;
		public int airpotSlots;
		public int blenderSlots;
		public int employeeSlots;

		public Item() { }
		/// <summary>
		/// slots is a '|' list of six integers in the order grinder, brewer, espresso, airpot,
		/// blender and employee slots, e.g. 1|1|0|2|0|3; an empty string leaves all of them at 0.
		/// </summary>
		public Item(string assetId, string name, string description, float price, Sprite preview, int level, string type, string slots)
		{
			this.assetId = assetId;
			this.name = name;
			this.description = description;
			this.price = price;
			this.preview = preview;
			this.level = level;
			this.type = type;

			if(slots != string.Empty)
			{
				string[] aux = slots.Split('|');
				grinderSlots = int.Parse(aux[0]);
				brewerSlots = int.Parse(aux[1]);
				espressoSlots = int.Parse(aux[2]);
				airpotSlots = int.Parse(aux[3]);
				blenderSlots = int.Parse(aux[4]);
				employeeSlots = int.Parse(aux[5]);
			}
		}
	}

	/// <summary>
	/// A stored item and how many copies of it are in storage.
	/// </summary>
	public class ItemGroup
	{
		public Item item;
		public int count;

		public ItemGroup() { }
		public ItemGroup(Item item, int count)
		{
			this.item = item;
			this.count = count;
		}
	}

	public class MachineGroup
	{
		public Machine machine;
		public int count;

		public MachineGroup() { }
		public MachineGroup(Machine machine, int count)
		{
			this.machine = machine;
			this.count = count;
		}
	}

	/// <summary>
	/// profit is filled only by the copy constructor; the live monthStatus accumulates income and
	/// cost categories and leaves it at 0.
	/// </summary>
	public class MonthStatus
	{
		public float profit;
		public float income;
		public float expenses;
		public float maintenanceCost;
		public float salaryCost;
		public float purchasesCost;
		public float suppliesCost;
		public float miscCost;
		public float interviewCost;
		public float trainingCost;
		public float marketingCost;

		public MonthStatus() { }
		public MonthStatus(MonthStatus month) {
			this.profit = month.income - month.expenses;
			this.income = month.income;
			this.expenses = month.expenses;
			this.maintenanceCost = month.maintenanceCost;
			this.salaryCost = month.salaryCost;
			this.purchasesCost = month.purchasesCost;
			this.suppliesCost = month.suppliesCost;
			this.miscCost = month.miscCost;
			this.interviewCost = month.interviewCost;
			this.trainingCost = month.trainingCost;
			this.marketingCost = month.marketingCost;
		}
	}

	[Serializable]
	public class Seasons
	{
		public Sprite background;
		public Sprite logo;
		public string name;
		public string description;

		public Seasons() { }  
	}

	[Serializable]
	public class Branding {
		public string logo;
		public string cup;

		public Branding(string logo, string cup) {
			this.logo = logo;
			this.cup = cup;
		}
	}

	[Serializable]
	public class FoodSlotConfig {
		public CommonObjects.AssetTuple food;
		public int slot;

		public FoodSlotConfig() { }

		public FoodSlotConfig(CommonObjects.AssetTuple food, int slot) {
			this.food = food;
			this.slot = slot;
		}
	}

	/// <summary>
	/// The boost rises linearly over the first half of timeImpact, holds at startBoost for timeHold
	/// seconds, then falls over the second half until the campaign finishes.
	/// </summary>
	[Serializable]
	public class MarketingCampaign
	{
		public bool active;
		public string name;
		public string description;
		public float cost;
		public int boost;
		public int startBoost;
		public float timeImpact;
		public float remainingTime;
		public float timeHold;
		private int lowerTrend;
		private int higherTrend;
		private float lowerTimeHold;
		private float higherTimeHold;

		public int campaignState;
		//0 Going up // First half
		//1 Grow time // Second half
		//2 Going down // End

		public MarketingCampaign() { }
		public MarketingCampaign(string name, string description, float cost, int lowerTrend, int higherTrend, float timeImpact, float lowerTimeHold, float higherTimeHold)
		{
			active = false;
			this.name = name;
			this.description = description;
			this.cost = cost;
			this.boost = 0;
			this.startBoost = 0;
			this.lowerTrend = lowerTrend;
			this.higherTrend = higherTrend;
			this.lowerTimeHold = lowerTimeHold;
			this.higherTimeHold = higherTimeHold;
			this.timeImpact = timeImpact;
			this.remainingTime = 0;
			this.timeHold = 0;
		}

		public void Activate()
		{
			campaignState = 0;
			// Unity's int Random.Range never returns higherTrend, while the float hold time can
			// reach higherTimeHold.
			startBoost = UnityEngine.Random.Range(lowerTrend, higherTrend);
			timeHold = UnityEngine.Random.Range(lowerTimeHold, higherTimeHold);
			active = true;
			remainingTime = timeImpact;
		}

		public void UpdateBoost()
		{
			switch(campaignState)
			{
				case 0://Growing				
					remainingTime -= Time.deltaTime;
					// Rising phase: with timeImpact 20 and startBoost 10, remaining 15 gives (20 -
					// 15) / 10 * 10 = 5; at remaining 10 the boost reaches 10 and the hold phase
					// begins.
					boost = (int)(startBoost * ((timeImpact - remainingTime)/(timeImpact * 0.5f)));

					if(remainingTime <= timeImpact * 0.5f)
					{
						campaignState = 1;
					}
				break;
				case 1: //Second phase
					// remainingTime stays still while holding, so the hold adds timeHold seconds
					// to the campaign's length.
					timeHold -= Time.deltaTime;
					boost = startBoost;

					if(timeHold <= 0)
					{
						campaignState = 2;
					}
				break;
				case 2: //Last phase (reducing boost)
					remainingTime -= Time.deltaTime;
					// The falling phase mirrors the rise: remaining 5 of 20 gives 5 / 10 * 10 = 5.
					boost = (int)(startBoost * (remainingTime/(timeImpact * 0.5f)));
				break;
			}

			// Any phase ends the campaign once remainingTime is at or below zero; Finish clears
			// active, so CalculateBoost stops counting it.
			if(remainingTime <= 0)
			{
				Finish();
			}
		}

		public void Finish()
		{
			active = false;
			remainingTime = 0;
		}
	}

	/// <summary>
	/// A temporary reputation boost; time counts down to its next decay step in HandleTime.
	/// </summary>
	[Serializable]
	public class ExtraBoost
	{
		public int boost;
		public float time;

		public ExtraBoost() { }
		public ExtraBoost(int boost, float time)
		{
			this.boost = boost;
			this.time = time;
		}
	}

	/// <summary>
	/// Holds either a bean batch or a food crate, with type telling which one is set, plus the
	/// seconds left until HandleTime delivers it.
	/// </summary>
	[Serializable]
	public class SupplyOrder
	{
		public float remainingTime;
		public CoffeeBatch beanOrder;
		public FoodCrate foodOrder;
		public int type; //0 for Bean Order / 1 for Food Order

		public SupplyOrder(float time, CoffeeBatch bean) {
			this.type = 0;
			this.remainingTime = time;
			this.beanOrder = bean;
		}

		public SupplyOrder(float time, FoodCrate food) {
			this.type = 1;
			this.remainingTime = time;
			this.foodOrder = food;
		}
	}
}
