// GameScene's UI: the HUD, store, dialog, popups, settings, loading overlay, and every overlay screen (closed at start),
// with the children the code FindChild's and the inspector fields wired to them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
	/// <summary>
	/// Builds the game's UI roots. The Missions object comes first, then the HUD and shared panels,
	/// and then the manager screens and the remaining overlays.
	/// </summary>
	static void Ui()
	{
		N(null, "Missions:MissionsManager");
		Hud();
		Store();
		Dialog();
		Popups();
		Settings();
		Loading();

		ManagerMenu();
		SupplyMenu();
		Overlays();
	}

	/// <summary>"a/Star0|a/Star1|..": n children of a path, for GameObject arrays.</summary>
	static string Many(string path, string child, int n)
	{
		// Many("Machine/Quality", "Star", 3) gives
		// "Machine/Quality/Star0|Machine/Quality/Star1|Machine/Quality/Star2", and n = 0 gives an
		// empty string.
		return string.Join("|", Enumerable.Range(0, n).Select(i => path + "/" + child + i));
	}

	/// <summary>An overlay closed by its Animator's "Close" state, whose exit runs CloseManagerMenu.</summary>
	static GameObject Overlay(string name, params string[] extraComponents)
	{
		// Extra components follow the fixed three in the spec: Overlay("X", "Foo") gives
		// "X:Canvas,CanvasGroup,Animator,Foo", and with no extras nothing is appended.
		GameObject go = U(null, name + ":Canvas,CanvasGroup,Animator" + (extraComponents.Length > 0 ? "," + string.Join(",", extraComponents) : ""));
		Animator a = go.GetComponent<Animator>();
		// Open has no next state, so it holds until another state is entered. Close lasts 0.25
		// seconds before moving to Closed, and Open is the state the overlay starts in.
		StandIn.AnimatorState(a, "Open", 0f, null);
		StandIn.AnimatorState(a, "Close", 0.25f, "Closed", new CloseManagerMenu());
		StandIn.AnimatorState(a, "Closed", 0f, null);
		StandIn.AnimatorDefault(a, "Open");
		return go;
	}

	// ---------------------------------------------------------------------------------------------------

	static void Hud()
	{
		GameObject ui = U(null, "MainUI:Canvas");
		// The HUD's texts and controls, with the components each carries; the field list below
		// names them by path relative to MainUI.
		Us(ui, "Top/Time:Text", "Top/Cash:Text", "Top/Clients:Text", "Top/Reputation:Text", "Top/ReputationChange:Text",
			"Top/RepProgress", "Top/Boost/BoostText:Text", "Top/Date:Text", "Top/Season:Image", "Top/Level:Text",
			"Top/LevelProgressBar", "Top/AirpotsCount:Text", "Top/CoffeeCount:Text", "Top/FoodCount:Text",
			"Bottom/OpenButton:Button", "Bottom/CloseButton:Button", "Bottom/PauseButton:Button", "Bottom/PlayButton:Button", "Bottom/SpeedButton:Button",
			"Bottom/CameraMode:Toggle", "Bottom/SaveButton:Button", "Bottom/ExitButton:Button", "Bottom/SettingsButton:Button",
			"Bottom/ManagerButton:Button", "Bottom/SupplyButton:Button", "Bottom/WorkstationButton:Button,WorkstationButton",
			"Edit:Button", "Normal:Button", "FoodBack:Button",
			"Top/Mission/MissionName:Text", "Top/Mission/MissionProgress:Text", "Top/Mission/MissionProgressBorder:Image",
			"Top/Mission/Objective:Animator", "Top/Mission/Objective/ObjectiveText:Text", "Top/Mission/Objective/CompletedCheck:Image");
		Set<MainUIController>(ui, "panels=Top|Bottom", "openButton=Bottom/OpenButton", "closeButton=Bottom/CloseButton",
			"pauseButton=Bottom/PauseButton", "playButton=Bottom/PlayButton", "editButton=Edit", "normalButton=Normal", "foodBackButton=FoodBack",
			"season=Top/Season", "date=Top/Date", "timeText=Top/Time", "cash=Top/Cash", "clients=Top/Clients",
			"reputation=Top/Reputation", "reputationChange=Top/ReputationChange", "repProgress=Top/RepProgress",
			"boost=Top/Boost", "boostText=Top/Boost/BoostText", "cameraMode=Bottom/CameraMode",
			"mission=Top/Mission", "missionName=Top/Mission/MissionName", "missionProgress=Top/Mission/MissionProgress",
			"missionProgressBorder=Top/Mission/MissionProgressBorder", "objectiveText=Top/Mission/Objective/ObjectiveText",
			"objective=Top/Mission/Objective", "completedCheck=Top/Mission/Objective/CompletedCheck",
			"missionCheck=#", "missionBorderCheck=#", "airpotsCount=Top/AirpotsCount", "coffeeCount=Top/CoffeeCount",
			"foodCount=Top/FoodCount", "levelProgress=Top/Level", "levelProgressBar=Top/LevelProgressBar");
		// The camera mode toggle starts on.
		ui.transform.FindChild("Bottom/CameraMode").GetComponent<Toggle>().isOn = true;
		// The workstation button's field names the Workstation overlay by its root address; that
		// overlay is built later, in Overlays.
		Set<WorkstationButton>(Path(ui, "Bottom/WorkstationButton"), "workstation=/Workstation");

		// The objective plays "CompleteObjective" on its trigger; leaving it hides the objective and tells MainUI.
		Animator objective = Path(ui, "Top/Mission/Objective").GetComponent<Animator>();
		// ObjectiveIdle has no next state, so the objective stays idle until its trigger fires.
		// After 1.5 seconds in CompleteObjective it returns to idle.
		StandIn.AnimatorState(objective, "ObjectiveIdle", 0f, null);
		StandIn.AnimatorState(objective, "CompleteObjective", 1.5f, "ObjectiveIdle", new ObjectiveComplete());
		StandIn.AnimatorDefault(objective, "ObjectiveIdle");
		StandIn.AnimatorTrigger(objective, "ObjectiveIdle", "CompleteObjective", "CompleteObjective");
	}

	// ---------------------------------------------------------------------------------------------------

	static void Store()
	{
		// The Store root carries the Animator whose states are set up at the end of this method.
		GameObject store = U(null, "Store:Canvas,Animator");
		// Tab buttons two levels below the Store; "Edit" disables the first four (drinks, food, machines, staff).
		string[] buttons = { "Drinks", "Food", "Machines", "Employees", "Stations", "Items" };
		GameObject tabs = U(store.transform, "Tabs:ToggleGroup");
		foreach (string id in buttons)
		{
			GameObject b = U(tabs.transform, "Tab" + id + ":Toggle,Tab");
			b.GetComponent<Tab>().tabID = id;
			// Every tab toggle joins the Tabs ToggleGroup, so at most one tab is on at a time.
			b.GetComponent<Toggle>().group = tabs.GetComponent<ToggleGroup>();
		}
		string[] tabNames = { "Drinks", "Food", "Stations", "Machines", "Employees", "Items" };
		// Every content panel starts inactive.
		foreach (string t in tabNames) U(store.transform, "Content/" + t).SetActive(false);
		SceneKit.C<EmployeeControlsManager>(Path(store, "Content/Employees"));

		GameObject detail = U(store.transform, "Detail");
		Us(detail, "Name:Text", "Description:Text", "Price:Text", "Requirements:Text", "Quality Text:Text", "Speed Text:Text",
			"Buy:Button,BuyItem", "Owned", "Slot:Image", "Preview:Image", "Seasonal:Image", "SeasonalText:Text",
			"Temperature:Image,ProductUITooltip", "Temperature/Text:Text", "AirpotCapacity/Text:Text");
		foreach (string m in new[] { "Grinder", "Brewer", "Espresso", "Airpot", "Blender", "Employees" }) U(detail.transform, m + "/Text:Text");
		// The quality and speed ratings each get ten bars, Bar0 to Bar9.
		for (int i = 0; i < 10; i++) { U(detail.transform, "Quality/Bar" + i); U(detail.transform, "Speed/Bar" + i); }
		// The detail panel, with all the children built above, starts hidden.
		detail.SetActive(false);

		// "." names the Store object itself, which carries the Animator.
		Set<Store>(store, "storeAnimator=.", "tabsButtons=" + string.Join("|", buttons.Select(b => "Tabs/Tab" + b)),
			"tabs=" + string.Join("|", tabNames.Select(t => "Content/" + t)), "slot=#", "slotCoffee=#",
			"slotPrefab=@StoreSlot", "slotPrefabCoffee=@StoreSlotCoffee", "EmployeeSlotPrefab=@EmployeeSlot",
			"AddEmployeePrefab=@AddEmployee", "toggleGroup=Tabs", "prevArrow=PrevArrow", "nextArrow=NextArrow", "detail=Detail");
		// Both page arrows start hidden.
		Path(store, "PrevArrow").SetActive(false);
		Path(store, "NextArrow").SetActive(false);

		// Closed is the starting state. Show and Hide have no duration and no next state, so each
		// holds until another state is entered.
		Animator a = store.GetComponent<Animator>();
		StandIn.AnimatorState(a, "Closed", 0f, null);
		StandIn.AnimatorState(a, "Show", 0f, null);
		StandIn.AnimatorState(a, "Hide", 0f, null);
		StandIn.AnimatorDefault(a, "Closed");
	}

	// ---------------------------------------------------------------------------------------------------

	/// <summary>NotificationScreen's dialog: a canvas named "Dialog" (left visible during the awards).</summary>
	static void Dialog()
	{
		GameObject dialog = U(null, "Dialog:Canvas");
		// The dialog's parts sit under Content, whose path the NotificationScreen wiring in
		// GameScene.cs names as /Dialog/Content.
		GameObject content = U(dialog.transform, "Content:Image,CanvasGroup");
		Us(content, "Title/Title:Text", "Title/TitleOutline:Text", "NewItems/Content", "Avatar:Image", "Badge/Image:Image",
			"Message:Text", "Message2:Text", "Name:Text", "PrimaryButton:Button,DialogButtonInteraction", "PrimaryButton/Text:Text",
			"SecondaryButton:Button,DialogButtonInteraction", "SecondaryButton/Text:Text");
		// BlockUI is a sibling of Content, directly under Dialog.
		U(dialog.transform, "BlockUI:Image");
		// The whole dialog starts inactive.
		dialog.SetActive(false);
	}

	static void Popups()
	{
		GameObject popups = U(null, "Popups");
		foreach (string p in new[] { "SmallPopup", "BigPopup" })
		{
			// The small and the big popup are built the same way and differ only in name.
			GameObject go = U(popups.transform, p + ":Canvas,CanvasGroup,Animator");
			Us(go, "TitleBase:Text", "TitleOverlay:Text", "Text:Text", "Preview:Image");
			// A popup shows for a while; leaving that state closes it (ClosePopup).
			Animator a = go.GetComponent<Animator>();
			// Popup is the starting state. After 3 seconds it moves to Hidden, and ClosePopup runs
			// when it leaves Popup.
			StandIn.AnimatorState(a, "Popup", 3f, "Hidden", new ClosePopup());
			StandIn.AnimatorState(a, "Hidden", 0f, null);
			StandIn.AnimatorDefault(a, "Popup");
			// Each popup starts inactive.
			go.SetActive(false);
		}
		// The small and big popups' parts are wired through parallel field sets.
		Set<PopupsManager>(popups, "popupGO=SmallPopup", "titleBase=SmallPopup/TitleBase", "titleOverlay=SmallPopup/TitleOverlay",
			"popupText=SmallPopup/Text", "preview=SmallPopup/Preview", "bigPopupGO=BigPopup", "bigTitleBase=BigPopup/TitleBase",
			"bigTitleOverlay=BigPopup/TitleOverlay", "bigPopupText=BigPopup/Text", "bigPreview=BigPopup/Preview");
	}

	/// <summary>The settings dialog (SoundManager.audioSettings): its screen closes through "Close" and CloseDialog.</summary>
	static void Settings()
	{
		GameObject settings = U(null, "Settings:Canvas,MainSettings");
		// Open, Close and Closed are set on the Screen child rather than on the Settings root, so
		// Overlay is not used here.
		GameObject screen = U(settings.transform, "Screen:Animator,CloseDialog,CanvasGroup");
		Us(screen, "SoundEffects:Slider", "Music:Slider", "Autosave:Toggle");
		// Only BlockMask and Screen start hidden; the Settings root stays active.
		U(settings.transform, "BlockMask:Image").SetActive(false);
		Set<MainSettings>(settings, "soundEffectsSlider=Screen/SoundEffects", "musicSlider=Screen/Music", "settingsBlockMask=BlockMask",
			"settingsScreen=Screen", "autosave=Screen/Autosave");
		// Gives MainSettings a mixer object for its mixer field.
		settings.GetComponent<MainSettings>().mixer = new UnityEngine.Audio.AudioMixer();
		Animator a = screen.GetComponent<Animator>();
		StandIn.AnimatorState(a, "Open", 0f, null);
		StandIn.AnimatorState(a, "Close", 0.25f, "Closed", new CloseManagerMenu());
		StandIn.AnimatorState(a, "Closed", 0f, null);
		StandIn.AnimatorDefault(a, "Open");
		screen.SetActive(false);
	}

	/// <summary>The loading overlay: once active, its animator reaches "Idle" and the level loads.</summary>
	static void Loading()
	{
		GameObject loading = U(null, "Loading:Canvas,Animator");
		Set<LoadingManager>(loading, "animator=.");
		Animator a = loading.GetComponent<Animator>();
		// No behaviour is attached here, so the 0.5-second FadeIn is only the delay before Idle.
		StandIn.AnimatorState(a, "FadeIn", 0.5f, "Idle");
		StandIn.AnimatorState(a, "Idle", 0f, null);
		StandIn.AnimatorDefault(a, "FadeIn");
		// The loading overlay starts inactive.
		loading.SetActive(false);
	}

	// ---------------------------------------------------------------------------------------------------

	static void ManagerMenu()
	{
		GameObject mm = Overlay("ManagerMenu");
		string[] sections = { "Menu", "Trending", "Items", "Machines", "Reports", "Marketing" };
		// One toggle per section, in the same order sectionsButtons uses below.
		foreach (string s in sections) U(mm.transform, "Sections/" + s + ":Toggle");
		Set<ManagerSectionController>(Path(mm, "Sections"), "menuController=/ManagerMenu");
		Set<ManagerMenuController>(mm, "menuSupplyController=MenuSupply", "trendingController=Trending", "itemsController=Items",
			"machinesController=Machines", "reportsController=Reports", "marketingController=Marketing", "mng=/Manager",
			"closeButton", "canvas=.", "sectionsButtons=" + string.Join("|", sections.Select(s => "Sections/" + s)));

		// MenuSupply holds both the drinks menu and the supply view, switched by
		// MenuAndSupplyController.
		GameObject ms = Path(mm, "MenuSupply");
		Set<MenuAndSupplyController>(ms, "drinksController=Drinks", "supplyController=Supply");

		// The drinks menu: the live menu list, the seasonal menus and the buttons between them.
		GameObject drinks = Path(ms, "Drinks");
		Set<DrinksMenuController>(drinks, "itemsPanel=DrinkMenu/Items", "drinkCategoryPrefab=@DrinkCategory",
			"drinkSlotPrefab=@DrinkControllerNewMenuUI", "scrollbar=DrinkMenu/Scrollbar:Scrollbar", "drinkMenu=DrinkMenu",
			"menuManage=MenuManage", "normalMenu=MenuManage/Normal", "springMenu=MenuManage/Spring", "summerMenu=MenuManage/Summer",
			"autumnMenu=MenuManage/Autumn", "winterMenu=MenuManage/Winter", "manageMenuButton=ManageMenu:Button",
			"useSeasonalButton=UseSeasonal:Toggle", "saveChangesButton=SaveChanges:Button", "revertChangesButton=RevertChanges:Button",
			"currentMenuText=CurrentMenu:Text", "addDrinksButton=AddDrinks:Button", "editText=EditText:Text",
			"editBackButton=EditBack:Button", "emptyText=DrinkMenu/Empty:Text");
		// Each of the five menus (normal and the four seasons) gets drink counts and an
		// EditCreateMenuButton with a caption.
		foreach (string m in new[] { "Normal", "Spring", "Summer", "Autumn", "Winter" })
			Us(Path(drinks, "MenuManage/" + m), "DrinkCount:Text", "SeasonalDrinks:Text", "OutOfSeasonDrinks:Text",
				"Button:Button,EditCreateMenuButton", "Button/Text:Text");

		// Supply: bean batches and food crates with their order buttons.
		GameObject supply = Path(ms, "Supply");
		// The bean and food groups each get an empty-list text and an order button; the fields
		// below name the button's Text child.
		Us(supply, "BeanGroup/Mask/Empty:Text", "BeanGroup/OrderButton:Button", "FoodGroup/Mask/Empty:Text", "FoodGroup/OrderButton:Button");
		Set<SupplyMenuController>(supply, "beansPanel=BeanGroup/Mask/Panel", "batchSlotPrefab=@BatchControllerUI",
			"beanScrollbar=BeanGroup/Scrollbar:Scrollbar", "foodPanel=FoodGroup/Mask/Panel", "foodSlotPrefab=@CrateControllerUI",
			"foodScrollbar=FoodGroup/Scrollbar:Scrollbar", "supplyRemainingPrefab=@SupplyRemainingControllerUI",
			"orderBeanEmpty=BeanGroup/Mask/Empty", "orderBean=BeanGroup/OrderButton/Text", "orderFoodEmpty=FoodGroup/Mask/Empty",
			"orderFood=FoodGroup/OrderButton/Text");

		GameObject trending = Path(mm, "Trending");
		// Many expands the slot lists to TopDrinks/Drink0 through Drink4 and TopFood/Food0 through
		// Food4.
		Set<TrendingMenuController>(trending, "seasonColor=Season:Image", "seasonImage=Season/Logo", "seasonName=Season/Name",
			"seasonDescription=Season/Description", "trendingDrink=Trend/Name", "trendingPreview=Trend/Preview",
			"drinksSlots=" + Many("TopDrinks", "Drink", 5), "foodSlots=" + Many("TopFood", "Food", 5));
		// Each of the ten trending slots gets an Image and a Text child.
		for (int i = 0; i < 5; i++)
			foreach (string slot in new[] { "TopDrinks/Drink" + i, "TopFood/Food" + i })
			{
				SceneKit.C<Image>(Path(trending, slot));
				U(Path(trending, slot).transform, "Text:Text");
			}

		// Items and Machines share one layout and differ only in their controller and slot prefab.
		foreach (string s in new[] { "Items", "Machines" })
		{
			GameObject go = Path(mm, s);
			U(go.transform, "Group/Empty Text:Text");
			if (s == "Items")
				Set<ItemsMenuController>(go, "itemsPanel=Group/Panel", "itemSlotPrefab=@ItemControllerUI", "itemsGroup=Group", "scrollbar=Group/Scrollbar:Scrollbar");
			else
				Set<MachinesMenuController>(go, "itemsPanel=Group/Panel", "itemSlotPrefab=@MachineControllerUI", "itemsGroup=Group", "scrollbar=Group/Scrollbar:Scrollbar");
		}

		GameObject reports = Path(mm, "Reports");
		// The current and last month panels each show income, expenses and profit.
		foreach (string p in new[] { "Summary/CurrentMonth", "Summary/LastMonth" }) Us(Path(reports, p), "Income:Text", "Expenses:Text", "Profit:Text");
		Set<ReportsMenuController>(reports, "clients=Summary/Clients", "drinks=Summary/Drinks", "food=Summary/Food", "money=Summary/Money",
			"profit=Summary/Profit", "currentMonthPanel=Summary/CurrentMonth", "lastMonthPanel=Summary/LastMonth", "summary=Summary",
			"detail=Detail", "detailMonth=Detail/Month", "detailIncome=Detail/Income", "detailMaintenance=Detail/Maintenance",
			"detailSalary=Detail/Salary", "detailPurchases=Detail/Purchases", "detailSupplies=Detail/Supplies", "detailMisc=Detail/Misc",
			"detailInterview=Detail/Interview", "detailTraining=Detail/Training", "detailMarketing=Detail/Marketing",
			"detailExpenses=Detail/Expenses", "detailProfit=Detail/Profit");
		// Detail starts hidden, so the reports open on the summary.
		Path(reports, "Detail").SetActive(false);

		Set<MarketingMenuController>(Path(mm, "Marketing"), "itemsPanel=Group/Panel", "itemSlotPrefab=@MarketingControllerUI",
			"itemsGroup=Group", "emptyText=Empty Text:Text");

		// Every section and the menu itself start inactive.
		foreach (string s in new[] { "MenuSupply", "Trending", "Items", "Machines", "Reports", "Marketing" }) Path(mm, s).SetActive(false);
		mm.SetActive(false);
	}

	static void SupplyMenu()
	{
		GameObject sm = Overlay("SupplyMenu");
		Set<SupplyScreenController>(sm, "beanController=Beans", "foodController=Food", "closeButton", "title=Title", "canvas=.");
		Set<BeanSupplyController>(Path(sm, "Beans"), "itemsPanel=Panel", "beanSlotPrefab=@BeanControllerUI", "scrollbar=Scrollbar:Scrollbar");
		// The food supply view reuses the beanSlotPrefab field name for its food prefab.
		Set<FoodSupplyController>(Path(sm, "Food"), "itemsPanel=Panel", "beanSlotPrefab=@FoodControllerUI", "scrollbar=Scrollbar:Scrollbar");
		sm.SetActive(false);
	}

	static void Overlays()
	{
		// Each overlay from here on is built, wired and then made inactive before the next one.
		GameObject assign = Overlay("AssignMachinesMenu");
		Set<AssignMachineController>(assign, "itemsPanel=Panel", "machineSlotPrefab=@AssignMachineControllerUI", "closeButton",
			"noMachines=NoMachines:Text", "scrollbar=Scrollbar:Scrollbar", "canvas=.");
		assign.SetActive(false);

		GameObject ws = Overlay("Workstation");
		Set<WorkstationController>(ws, "machinesController=Machines", "Empty=Empty", "mng=/Manager", "canvas=.");
		Set<WsMachinesController>(Path(ws, "Machines"), "grinderPanel=Grinders", "brewerPanel=Brewers", "airpotPanel=Airpots",
			"espressoPanel=Espressos", "blenderPanel=Blenders", "itemPrefab=@WsMachineControllerUI", "emptySlotPrefab=@WsEmptySlot",
			"scrollbar=Scrollbar:Scrollbar");
		ws.SetActive(false);

		GameObject brewer = Overlay("BrewerMenu");
		Set<BrewingController>(brewer, "airpotPanel=Airpots/Panel", "airpotPrefab=@AirpotControllerUI", "scrollbar=Airpots/Scrollbar:Scrollbar",
			"machinePreview=Machine/Preview", "machineName=Machine/Name", "beanName=Bean/Name", "beanPreview=Bean/Preview",
			"fresh=Bean/Freshness/Fresh", "arrow=Bean/Freshness/Arrow", "remaining=Bean/Remaining", "brew=Bean/Brew",
			"afterBrew=Bean/AfterBrew", "blonde=Bean/Blonde", "medium=Bean/Medium", "dark=Bean/Dark", "bean=Bean",
			"noBean=NoBean:Text", "noAirpots=NoAirpots:Text", "brewButton=BrewButton", "brewButtonText=BrewButton/Text",
			"closeButton", "qualityStars=" + Many("Machine/Quality", "Star", 10), "speedStars=" + Many("Machine/Speed", "Star", 10),
			"canvas=.");
		// The assign button is added after the wiring and carries BrewerAssign.
		U(brewer.transform, "AssignButton:Button,BrewerAssign");
		brewer.SetActive(false);

		GameObject nameLogo = Overlay("NameLogo");
		// The same Logos/Panel object backs both itemsPanel and itemsPanelToggle.
		Set<NameLogoController>(nameLogo, "itemsPanel=Logos/Panel:ToggleGroup", "itemsPanelToggle=Logos/Panel", "logoPrefab=@LogoControllerUI",
			"scrollbar=Logos/Scrollbar:Scrollbar", "nameInput=NameInput", "canvas=.");
		nameLogo.SetActive(false);

		GameObject emotions = Overlay("EmotionsMenu");
		// repModifierColor and repModifierTooltip both name the RepModifier object.
		Set<EmotionsController>(emotions, "customerName", "thought", "state", "emotion", "favoriteDrinkName=FavoriteDrink/Name",
			"favoriteDrinkPreview=FavoriteDrink/Preview", "favoriteFoodName=FavoriteFood/Name", "favoriteFoodPreview=FavoriteFood/Preview",
			"timeBar=Bars/Time", "serviceBar=Bars/Service", "qualityBar=Bars/Quality", "drinkVarietyBonus=Bonus/Drinks",
			"beanVarietyBonus=Bonus/Beans", "foodVarieryBonus=Bonus/Food", "canvas=.", "repModifierText=RepModifier/Text",
			"repModifierColor=RepModifier", "repModifierTooltip=RepModifier");
		emotions.SetActive(false);

		GameObject food = Overlay("FoodManagerMenu");
		Set<FoodManagerController>(food, "itemsPanel=Panel", "foodItem=@FoodItemManagerControllerUI", "scrollbar=Scrollbar:Scrollbar",
			"canvas=.", "emptyText=Empty:Text");
		food.SetActive(false);

		GameObject addDrinks = Overlay("AddDrinksMenu");
		Set<AddDrinksController>(addDrinks, "itemsPanel=Panel", "drinkSlotPrefab=@DrinkControllerUI", "scrollbar=Scrollbar:Scrollbar",
			"canvas=.", "emptyText=Empty:Text");
		addDrinks.SetActive(false);

		// Screens without a fixed name in the code (Manager holds them).
		GameObject hire = U(null, "Hire:Canvas,CanvasGroup");
		// Hire works in two steps: the budget and barista choice in Step1, and the candidates with
		// paging arrows in Step2.
		Set<HireController>(hire, "step1", "step2", "closeButton", "budgetSlider=Step1/Budget", "budgetText=Step1/Budget/Text",
			"baristaToggle=Step1/Barista", "name=Step2/Name", "level=Step2/Level", "hirePrefab=@EmployeeHireUI",
			"nextArrow=Step2/NextArrow", "prevArrow=Step2/PrevArrow", "candidatesPanel=Step2/Candidates", "canvas=.");
		hire.SetActive(false);

		GameObject training = U(null, "Training:Canvas,CanvasGroup");
		Set<TrainingController>(training, "itemsPanel=Courses/Panel", "coursePrefab=@CourseControllerUI", "scrollbar=Courses/Scrollbar:Scrollbar",
			"nameText=Employee/Name", "levelText=Employee/Level", "baristaText=Employee/Barista", "serviceText=Employee/Service",
			"speedText=Employee/Speed", "salaryText=Employee/Salary", "noTraining=NoTraining:Text", "activeTraining=ActiveTraining",
			"activeTrainingName=ActiveTraining/Name", "activeTrainingTime=ActiveTraining/Time",
			"activeTrainingProgress=ActiveTraining/Progress", "chart1=Employee/Chart1", "chart2=Employee/Chart2",
			"chart3=Employee/Chart3", "canvas=.", "progress=Employee/Progress");
		training.SetActive(false);

		GameObject welcome = U(null, "Welcome:Canvas");
		Set<WelcomeUIController>(welcome, "nameInput=Step1/NameInput", "continueButton=Step1/Continue", "step1", "step2",
			"logoPrefab=@LogoUI", "itemsPanel=Step2/Logos");
		// Step2 starts hidden, so the welcome screen opens on the name step.
		Path(welcome, "Step2").SetActive(false);
		welcome.SetActive(false);

		GameObject replace = U(null, "MachineReplace:Canvas,CanvasGroup");
		Set<MachineReplaceController>(replace, "itemsPanel=Panel", "machineSlotPrefab=@MachineReplaceControllerUI",
			"scrollbar=Scrollbar:Scrollbar", "canvas=.", "machinePreview=Machine/Preview", "machineName=Machine/Name",
			"machineQualityStars=" + Many("Machine/Quality", "Star", 10), "machineSpeedStars=" + Many("Machine/Speed", "Star", 10));
		replace.SetActive(false);

		GameObject drag = U(null, "DragOptions:Canvas");
		// The drag options hold only a store button and a sell button.
		Set<DragItemOptionsController>(drag, "storeButton=StoreButton", "sellButton=SellButton");
		drag.SetActive(false);

		GameObject context = U(null, "EmployeeContextMenu:Image,CanvasGroup,EmployeeContextMenuUI");
		// The employee context menu offers Train, Unassign and Fire, and it starts hidden.
		Us(context, "Train:Button", "Unassign:Button", "Fire:Button");
		context.SetActive(false);
	}
}
