/*
 * Keeps every player profile and the game settings as XML strings in PlayerPrefs, under the keys
 * "Saves" and "Settings", and tracks which profile and coffee shop are active. Awake loads both,
 * then restores the active pair from stored indexes, so the other methods expect savedProfiles to
 * be filled already. Only SaveProfile writes "Saves", and it rewrites the whole list. The nested
 * classes are flat, serializable copies of live game objects; most have a parameterless
 * constructor for XmlSerializer and a second one that copies from the live type.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;

public class SavingSystem : MonoBehaviour
{
    /// <summary>
    /// The "ActiveProfile" preference stores an index into this list, so removing or reordering
    /// entries must update that preference, as RemoveProfile does.
    /// </summary>
    public List<Profile> savedProfiles;
    /// <summary>
    /// Null when no profile is selected, and AddCoffeeShop does nothing in that case.
    /// </summary>
    public Profile activeProfile;
    /// <summary>
    /// Set only in Awake, from the stored "ActiveCoffeeshop" index. ActivateCoffeeshop stores the
    /// index but doesn't change this field.
    /// </summary>
    public CoffeeShop activeCoffeeShop;
    /// <summary>
    /// When ticked, Awake erases every PlayerPrefs key before loading, so all profiles, settings
    /// and active indexes start empty.
    /// </summary>
    public bool delete;

    //Settings
    public Settings mainSettings;

    void Awake()
    {
        if (delete)
        {
            // This runs before the loads below so that they see the emptied store.
            PlayerPrefs.DeleteAll();
        }
        // Profiles must be loaded before the index checks below, which read savedProfiles.Count.
        savedProfiles = LoadProfiles();
        LoadSettings();
        // Both start null and are filled only if the stored indexes fall inside their lists.
        activeProfile = null;
        activeCoffeeShop = null;

        // -1 is also the default for a missing key, so both mean that no profile was active.
        if (PlayerPrefs.GetInt("ActiveProfile", -1) != -1)
        {

            // Skips an index left over from a longer list. For example, with 2 profiles a stored 2
            // fails here and activeProfile stays null.
            if (PlayerPrefs.GetInt("ActiveProfile") < savedProfiles.Count)
            {
                activeProfile = savedProfiles[PlayerPrefs.GetInt("ActiveProfile")];
                // The shop index is checked against the active profile's own shop list. For
                // example, index 0 on a profile with no shops leaves activeCoffeeShop null.
                if (PlayerPrefs.GetInt("ActiveCoffeeshop", -1) != -1
                    && activeProfile.coffeeshops.Count > PlayerPrefs.GetInt("ActiveCoffeeshop"))
                {
                    activeCoffeeShop = activeProfile.coffeeshops[PlayerPrefs.GetInt("ActiveCoffeeshop")];
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns an empty list when nothing was ever saved, and also when the stored XML fails to
    /// deserialize, after reporting it.
    /// </summary>
    public List<Profile> LoadProfiles()
    {
        // Declared before the try so the catch block can still reach it. A missing key gives an
        // empty string, which the branch below turns into an empty list without deserializing.
        string LoadedSaves = PlayerPrefs.GetString("Saves");
        try
        {

            XmlSerializer ser = new XmlSerializer(typeof(List<Profile>));

            if (LoadedSaves != string.Empty)
            {
                using (TextReader r = new StringReader(LoadedSaves))
                {
                    return (List<Profile>)ser.Deserialize(r);
                }
            }
            else
            {
                // An empty store isn't treated as a failure, so nothing is reported.
                return new List<Profile>();
            }
        }
        catch (Exception)
        {
            // The raw save text goes with the report so the broken data can be inspected. Nothing
            // is overwritten here; the next SaveProfile replaces it.
            ExceptionHandling.ReportCrash("FAILED TO LOAD SAVE", LoadedSaves);
            return new List<Profile>();
        }
    }
    public void LoadSettings()
    {
        // The serializer is built for the Settings type alone, matching what SaveSettings writes
        // under the same key.
        XmlSerializer ser = new XmlSerializer(typeof(Settings));
        string LoadedSettings = PlayerPrefs.GetString("Settings");
        if (LoadedSettings != string.Empty)
        {
            using (TextReader r = new StringReader(LoadedSettings))
            {
                // Nothing here catches a deserialize error, so malformed "Settings" text throws
                // out of this method and out of Awake.
                mainSettings = (Settings)ser.Deserialize(r);
            }
        }
        else
        {
            // Fresh defaults from the Settings field initializers. They aren't stored until
            // SaveSettings runs.
            mainSettings = new Settings();
        }
    }
    public void CreateProfile(string name)
    {
        // Names aren't checked for duplicates. The new profile goes at the end, so existing
        // indexes stay valid, and the whole list is written right away.
        savedProfiles.Add(new Profile(name));
        SaveProfile();
    }
    /// <summary>
    /// The list change is written only when SaveProfile runs. Later profiles shift down by one,
    /// so the stored "ActiveProfile" index moves with the active profile, and is set to -1 when
    /// that profile is removed.
    /// </summary>
    public void RemoveProfile(int idx)
    {
        if (idx < savedProfiles.Count)
        {
            // This compares references, so only the same Profile object clears activeProfile, not
            // a different one with equal contents.
            if (activeProfile == savedProfiles[idx])
            {
                activeProfile = null;
            }
                savedProfiles.RemoveAt(idx);
            // IndexOf(null) gives -1, which Awake reads as no active profile. For example, with
            // profiles [A, B, C] and C active, removing index 0 leaves [B, C] and stores 1. The
            // "ActiveCoffeeshop" index is left as it was.
            PlayerPrefs.SetInt("ActiveProfile", savedProfiles.IndexOf(activeProfile));
        }
    }
    public void AddCoffeeShop(string name, int id, List<Missions.Mission> missions)
    {
        // Without an active profile the shop is neither added nor saved, and no error is raised.
        if (activeProfile != null)
        {
            // The shop is appended, so its index in coffeeshops equals the old Count, which is the
            // value ActivateCoffeeshop and Awake use for it.
            activeProfile.coffeeshops.Add(new CoffeeShop(name, id, missions));
            SaveProfile();
        }
    }
    public void ActivateProfile(int index)
    {
        // The index must be below savedProfiles.Count, or the lookup below throws after the
        // preference is already written. On the next start, Awake's range check discards such a
        // value.
        PlayerPrefs.SetInt("ActiveProfile", index);
        activeProfile = savedProfiles[index];
    }
    public void ActivateCoffeeshop(int index)
    {
        // Stores only the index and doesn't check it against the profile's shop list.
        // activeCoffeeShop picks it up only in the next Awake.
        PlayerPrefs.SetInt("ActiveCoffeeshop", index);
    }
    public void SaveProfile()
    {
        // Serializes the entire profile list on each call, so one call writes every profile and
        // shop, and the "Saves" string is replaced, never merged.
        XmlSerializer ser = new XmlSerializer(typeof(List<Profile>));
        var output = new StringWriter();
        ser.Serialize(output, savedProfiles);
        PlayerPrefs.SetString("Saves", output.ToString());
    }
    public void SaveSettings()
    {
        // The same whole-object replacement as SaveProfile, under the "Settings" key.
        XmlSerializer ser = new XmlSerializer(typeof(Settings));
        var output = new StringWriter();
        ser.Serialize(output, mainSettings);
        PlayerPrefs.SetString("Settings", output.ToString());
    }

    /// <summary>
    /// The field initializers give the defaults when no settings are stored. Because XmlSerializer
    /// starts from the parameterless constructor, they also cover fields that are missing from the
    /// stored XML.
    /// </summary>
    [System.Serializable]
    public class Settings
    {
        public float soundEffectsVolume = 0f;
        public float musicVolume = -8f;
        public bool autosave = true;
    }
    /// <summary>
    /// Per-player save record. The empty constructor exists for XmlSerializer, which fills the
    /// fields afterwards, while the named one sets up a new player.
    /// </summary>
    [System.Serializable]
    public class Profile
    {
        public string name;
        public string companyName;
        public bool tutorial;
        public List<CoffeeShop> coffeeshops;
        public float money;
        public int currentLevel;
        public float levelProgress;
        public bool showTutorial;
        public List<sMachineGroup> storedMachines;
        public List<sItemGroup> storedItems;
        /// <summary>
        /// Initialized at declaration, so this list exists under both constructors.
        /// </summary>
        public List<Enumerators.CoffeeShops> unlockedShops = new List<Enumerators.CoffeeShops>();
        public List<string> ownedDrinks;
        public List<string> ownedFood;

        public bool acknowledgePrice;
        public bool drinkMenuTutorial;
        public bool seasonalTutorial;
        public bool manageMenuTutorial;
        public bool addDrinksTutorial;

        public Profile()
        {

        }
        /// <summary>
        /// Starts a new player with 40000 money, level 0, showTutorial on, empty lists and
        /// StarterShop as the only unlocked shop. tutorial and the five specific tutorial flags
        /// stay false.
        /// </summary>
        public Profile(string name)
        {
            this.name = name;
            companyName = string.Empty;
            coffeeshops = new List<CoffeeShop>();
            storedMachines = new List<sMachineGroup>();
            storedItems = new List<sItemGroup>();
            money = 40000;
            currentLevel = 0;
            levelProgress = 0;
            showTutorial = true;
            ownedDrinks = new List<string>();
            ownedFood = new List<string>();
            unlockedShops.Add(Enumerators.CoffeeShops.StarterShop);
        }
    }


    /// <summary>
    /// Full saved state of one shop, covering layout, staff, stock, customers, time, marketing and
    /// missions. All of it is held in public fields so that XmlSerializer can write it.
    /// </summary>
    [System.Serializable]
    public class CoffeeShop
    {
        public int id;
        public bool showWelcome;
        public bool showTutorial;
        public string coffeeShopName;

        public List<sItem> activeItems;
        public List<sItem> activeChairs;
        /// <summary>
        /// Three nested list levels, written as nested XML arrays. The constructor starts it with
        /// no entries.
        /// </summary>
        public List<List<List<sGridSlot>>> gridPoints;

        public int clients;
        public int currentRepLevel;
        public float repProgress;
        public bool open;

        public List<EmployeeSave> employees;

        public List<sDrink> menuDrinks;
        public List<sFood> availableFood;
        public List<sMachine> availableMachines;
        public List<sDrink> availableDrinks;
        /// <summary>
        /// These four lists are created at declaration, so they exist even under the empty
        /// constructor. The named constructor doesn't touch them.
        /// </summary>
        public List<List<string>> drinkMenus = new List<List<string>>();
        public List<string> drinkMenusNames = new List<string>();
        public List<bool> drinkMenusCreated = new List<bool>();
        public List<bool> drinkMenusActive = new List<bool>();

        public List<Manager.FoodSlotConfig> foodSlots;

        public int totalClients;
        public int totalDrinks;
        public int totalFood;

        /// <summary>
        /// A new shop leaves lastMonthStatus null, while monthStatus always gets an instance from
        /// its initializer.
        /// </summary>
        public Manager.MonthStatus lastMonthStatus;

        public Manager.MonthStatus monthStatus = new Manager.MonthStatus();

        public float totalProfit;

        public int year;
        public int month;
        public int week;
        public float currentWeekTime;
        public bool timeRunning;

        //Seasonal Demand
        public Enumerators.Seasons currentSeasonEnum = Enumerators.Seasons.Spring;
        public int currentSeason;

        //Trending Drink
        public CommonObjects.AssetTuple trendingDrink;
        public float nextTrending;
        public float trendingDuration;
        //Frequent causes
        public float nextRandom;

        //Branding
        public int brandingIndex;
        public List<sDrink> topDrinks;
        public List<sFood> topFood;

        //Stock
        public bool waitingSupply;
        public float supplyTime;
        public sCoffeeBatch nextSupply;
        public List<sSupplyOrder> pendingSupplies;
        public List<sCoffeeBatch> availableBatches;
        public List<List<int>> batchesReferences;
        public List<sFoodCrate> foodOrders;

        //Machine Controller
        public List<sMachineController> airpotControllers;
        public List<sMachineController> brewerControllers;


        //Clients
        public List<sClient> customers;
        public List<int> cashierCustomersRef;

        //Missions
        public List<Missions.Mission> missions;

        //Marketing
        public List<Manager.MarketingCampaign> basicMarketing;
        public List<Manager.MarketingCampaign> intermediateMarketing;
        public List<Manager.MarketingCampaign> advancedMarketing;
        public List<Manager.ExtraBoost> repBoosts;

        //Special Customers
        public float reviewerTime;
        public float spawnSpecialTime;

        //Awards
        public bool awardsNotificationSent;

        //Drink Prices
        public bool useSeasonalMenus;

        /// <summary>
        /// Used by XmlSerializer. Only the declaration initializers run here, so every other list
        /// stays null until the stored XML fills it.
        /// </summary>
        public CoffeeShop()
        {

        }

        /// <summary>
        /// Builds a brand-new shop: closed, time stopped, week 1 of month 1 of year 1, counters at
        /// zero, and most lists created empty.
        /// </summary>
        public CoffeeShop(string name, int shopid, List<Missions.Mission> missions)
        {
            id = shopid;
            coffeeShopName = name;
            showWelcome = true;
            showTutorial = true;
            activeItems = new List<sItem>();
            activeChairs = new List<sItem>();
            gridPoints = new List<List<List<sGridSlot>>>();
            employees = new List<EmployeeSave>();
            availableMachines = new List<sMachine>();
            availableDrinks = new List<sDrink>();
            menuDrinks = new List<sDrink>();
            foodSlots = new List<Manager.FoodSlotConfig>();
            foodOrders = new List<sFoodCrate>();
            clients = 0;
            currentRepLevel = 0;
            repProgress = 0;
            open = false;

            totalClients = 0;
            totalDrinks = 0;
            totalFood = 0;
            lastMonthStatus = null;
            totalProfit = 0;

            year = 1;
            month = 1;
            week = 1;
            currentWeekTime = 30f;
            timeRunning = false;

            currentSeason = 3;
            trendingDrink = new CommonObjects.AssetTuple();
            nextTrending = 0;
            trendingDuration = 0;
            // Random.Range with int arguments excludes the maximum, so this stores a whole number
            // from 600 to 999 as a float.
            nextRandom = UnityEngine.Random.Range(600, 1000);
            brandingIndex = 0;
            topDrinks = new List<sDrink>();
            topFood = new List<sFood>();
            waitingSupply = false;
            supplyTime = 0;
            nextSupply = null;
            pendingSupplies = new List<sSupplyOrder>();
            availableBatches = new List<sCoffeeBatch>();
            batchesReferences = new List<List<int>>();
            airpotControllers = new List<sMachineController>();
            brewerControllers = new List<sMachineController>();
            customers = new List<sClient>();
            cashierCustomersRef = new List<int>();
            // Keeps the caller's list object instead of a copy, so the shop and the caller share
            // it.
            this.missions = missions;
            basicMarketing = new List<Manager.MarketingCampaign>();
            intermediateMarketing = new List<Manager.MarketingCampaign>();
            advancedMarketing = new List<Manager.MarketingCampaign>();
            repBoosts = new List<Manager.ExtraBoost>();
            // Evaluates to 2000 here, and to 1800 for spawnSpecialTime below.
            reviewerTime = 50f * 40;
            spawnSpecialTime = 45f * 40;
            awardsNotificationSent = false;
        }
    }

    /// <summary>
    /// Pairs an employee's stats with an optional course in progress. The one-argument constructor
    /// records no course and zero for both times.
    /// </summary>
    [System.Serializable]
    public class EmployeeSave
    {
        public EmployeeManager.Employee stats;
        public EmployeeManager.Course currentCourse;
        public float startCourseTime;
        public float trainingTime;
        public EmployeeSave()
        {

        }
        public EmployeeSave(EmployeeManager.Employee stats)
        {
            this.stats = stats;
            currentCourse = null;
            startCourseTime = 0;
            trainingTime = 0;
        }
        public EmployeeSave(EmployeeManager.Employee stats, EmployeeManager.Course currentCourse, float startCourseTime, float trainingTime)
        {
            this.stats = stats;
            this.currentCourse = currentCourse;
            this.startCourseTime = startCourseTime;
            this.trainingTime = trainingTime;
        }
    }
    /// <summary>
    /// A placed item: position, rotation and id, plus the catalogue fields that SetItem copies in.
    /// </summary>
    [System.Serializable]
    public class sItem
    {
        public Vector3 position;
        public Quaternion rotation;
        public int id;
        public string assetId;
        public string name;
        public string description;
        public float price;
        public int level;
        public int socialGroup;
        public string type;
        public int grinderSlots;
        public int brewerSlots;
        public int espressoSlots;
        public int blenderSlots;
        public int tableIdRef;

        /// <summary>
        /// The defaults are id -1, the origin and identity rotation, with tableIdRef left at 0. The
        /// three-argument constructor sets tableIdRef to -1 instead.
        /// </summary>
        public sItem()
        {
            position = Vector3.zero;
            rotation = Quaternion.identity;
            id = -1;
        }
        public sItem(Vector3 position, Quaternion rotation, int id)
        {
            this.position = position;
            this.rotation = rotation;
            this.id = id;
            tableIdRef = -1;
        }

        /// <summary>
        /// Copies only catalogue data from the live item. Position, rotation, id and tableIdRef
        /// keep their values.
        /// </summary>
        public void SetItem(Manager.Item i)
        {
            this.assetId = i.assetId;
            this.name = i.name;
            this.description = i.description;
            this.price = i.price;
            this.level = i.level;
            this.socialGroup = i.socialGroup;
            this.type = i.type;
            this.grinderSlots = i.grinderSlots;
            this.brewerSlots = i.brewerSlots;
            this.espressoSlots = i.espressoSlots;
            this.blenderSlots = i.blenderSlots;
        }
    }

    [System.Serializable]
    public class sItemGroup
    {
        public sItem item;
        public int count;

        public sItemGroup()
        {

        }
        /// <summary>
        /// Builds the item through the parameterless constructor, so the stored copy has id -1 and
        /// no placement, only catalogue fields and the count.
        /// </summary>
        public sItemGroup(Manager.ItemGroup group)
        {
            item = new sItem();
            item.SetItem(group.item);
            this.count = group.count;
        }
    }

    [System.Serializable]
    public class sMachine
    {
        public string name;
        public string description;
        public int quality;
        public int speed;
        public string machineType;
        public float price;
        public float maintenanceCost;
        public string assetId;
        public int capacity;

        public sMachine()
        {

        }

        public sMachine(Manager.Machine m)
        {
            this.name = m.name;
            this.description = m.description;
            this.quality = m.quality;
            this.speed = m.speed;
            this.machineType = m.machineType;
            this.price = m.price;
            this.maintenanceCost = m.maintenanceCost;
            this.assetId = m.assetId;
            this.capacity = m.capacity;
        }
    }

    [System.Serializable]
    public class sMachineGroup
    {
        public sMachine machine;
        public int count;

        public sMachineGroup()
        {

        }

        public sMachineGroup(Manager.MachineGroup group)
        {
            this.count = group.count;
            // The machine goes into a new sMachine object instead of being held from the live
            // group.
            machine = new sMachine(group.machine);
        }
    }

    [System.Serializable]
    public class sMachineController
    {
        public bool active;
        public int state;
        public float remainingBrew;
        public int remainingCoffee;
        public int coffeeQuality;
        public float freshness;
        public sBean airpotBean;
        public List<int> airpotReferences;
        public List<int> toBrewCount;

        public sMachineController()
        {

        }

        public sMachineController(MachineController mControl)
        {
            this.active = mControl.active;
            // The state enum is stored by its numeric value, so reordering that enum would change
            // what a loaded value means.
            this.state = (int)mControl.state;
            this.remainingBrew = mControl.remainingBrew;
            this.remainingCoffee = mControl.remainingCoffee;
            this.freshness = mControl.freshness;
            this.coffeeQuality = mControl.coffeeQuality;
            this.airpotReferences = mControl.airpotReferences;
            this.toBrewCount = mControl.toBrewCount;
            // airpotBean stays null when the controller holds no bean, because the sBean
            // constructor reads from its argument.
            if(mControl.airpotBean != null)
                this.airpotBean = new sBean(mControl.airpotBean);
        }
    }

    [System.Serializable]
    public class sGridSlot
    {
        public Vector3 pos;
        public bool available;
        public bool used;
        public int activeItem;
        public Grid.GridType type;
        public bool chair;
        public Vector3 fixedRotation;
        public int tableId;
        public sGridSlot()
        {

        }
        public sGridSlot(Grid.GridSlot gridS)
        {
            pos = gridS.pos;
            available = gridS.available;
            used = gridS.used;
            activeItem = gridS.activeItem;
            type = gridS.type;
            chair = gridS.chair;
            fixedRotation = gridS.fixedRotation;
            tableId = gridS.tableId;
        }
    }

    [System.Serializable]
    public class sDrink
    {
        public bool inMenu;
        public bool active;
        public string name;
        public string assetId;
        public string description;
        public bool grinder;
        public bool espresso;
        public bool brewer;
        public bool blender;
        public float price;
        public int count;
        public string drinkTemperature;
        public Enumerators.DrinkType type;
        public int level;

        public sDrink()
        {

        }

        public sDrink(Manager.Drink d)
        {
            this.inMenu = d.inMenu;
            this.active = d.active;
            this.name = d.name;
            this.assetId = d.assetId;
            this.description = d.description;
            this.price = d.price;
            this.grinder = d.grinder;
            this.espresso = d.espresso;
            this.brewer = d.brewer;
            this.blender = d.blender;
            this.drinkTemperature = d.drinkTemperature;
            this.type = d.type;
            this.level = d.level;
            this.count = d.count;
        }
    }
    /// <summary>
    /// Stores the menu's name, its created flag and its drinks as assetId strings only.
    /// </summary>
    [System.Serializable]
    public class sDrinkMenu
    {
        public string name;
        public List<string> drinks;
        public bool createdMenu;
        public sDrinkMenu(Manager.DrinkMenu menu)
        {
            this.name = menu.name;
            this.createdMenu = menu.createdMenu;
            this.drinks = new List<string>();
            foreach (var drink in menu.drinks)
            {
                drinks.Add(drink.assetId);
            }
        }
    }

    [System.Serializable]
    public class sFood
    {
        public bool active;
        public string name;
        public string assetId;
        public string description;
        public float price;
        public int level;
        public int count;

        public sFood()
        {

        }
        public sFood(Manager.Food f)
        {
            // The saved copy always starts inactive, whatever the live food's state.
            this.active = false;
            this.name = f.name;
            this.assetId = f.assetId;
            this.description = f.description;
            this.price = f.price;
            this.count = f.count;
            this.level = f.level;
        }
    }

    [System.Serializable]
    public class sBean
    {
        public string name;
        public string assetId;
        public string description;
        public string roast;
        public int quality;
        public float price;
        public int cups;

        public sBean()
        {

        }
        public sBean(Manager.Bean b)
        {
            this.name = b.name;
            this.assetId = b.assetId;
            this.description = b.description;
            this.price = b.price;
            this.quality = b.quality;
            this.roast = b.roast;
            this.cups = b.cups;
        }
    }
    [System.Serializable]
    public class sCoffeeBatch
    {
        public bool active;
        public int quantity;
        public int cups;
        public sBean bean;
        public float freshness;
        public int brewer;
        public int espresso;

        public sCoffeeBatch()
        {

        }
        public sCoffeeBatch(Manager.CoffeeBatch cb)
        {
            // Saved batches start inactive. cb.bean must be set, because the sBean constructor
            // reads its fields directly.
            this.active = false;
            this.quantity = cb.quantity;
            this.bean = new sBean(cb.bean);
            this.cups = cb.cups;
            this.freshness = cb.freshness;
            this.brewer = cb.brewer;
            this.espresso = cb.espresso;
        }
    }
    [System.Serializable]
    public class sFoodCrate
    {
        public bool active;
        public string assetId;
        public string name;
        public string description;
        public int quantity;
        public int servings;
        public float freshness;
        public float price;
        public int servingsPerCrate;
        public int quality;

        public sFoodCrate()
        {

        }

        public sFoodCrate(Manager.FoodCrate fc)
        {
            active = fc.active;
            assetId = fc.assetId;
            name = fc.name;
            description = fc.description;
            quantity = fc.quantity;
            servings = fc.servings;
            freshness = fc.freshness;
            price = fc.price;
            servingsPerCrate = fc.servingsPerCrate;
            quality = fc.quality;
        }
    }

    [System.Serializable]
    public class sSupplyOrder
    {
        public float remainingTime;
        public sCoffeeBatch beanOrder;
        public sFoodCrate foodOrder;
        public int type;
        public sSupplyOrder()
        {

        }
        public sSupplyOrder(Manager.SupplyOrder order)
        {
            remainingTime = order.remainingTime;
            // An order may carry a bean batch, a food crate, both or neither. A missing part is
            // saved as null instead of being copied.
            beanOrder = order.beanOrder != null ? new sCoffeeBatch(order.beanOrder) : null;
            foodOrder = order.foodOrder != null ? new sFoodCrate(order.foodOrder) : null;
            type = order.type;
        }
    }

    /// <summary>
    /// Snapshot of one live customer: state, mood values, seating, group, AI target, transform and
    /// carried item.
    /// </summary>
    [System.Serializable]
    public class sClient
    {
        public Client.state currentState;
        public int queue;
        public float waitTime;
        public string avatarType;
        public int avatarIdx;
        public string name;
        public int sex;
        public int socialGroup;
        public CommonObjects.AssetTuple favoriteDrink;
        public CommonObjects.AssetTuple favoriteFood;

        public float speedHappiness;
        public float serviceHappiness;
        public float qualityHappiness;
        public float extraHappiness;
        public float totalHappiness;
        public string thought;
        public string thoughtReview;
        public float currentPatience;
        public int currentTable;
        public int tableId;
        public bool hitLine;
        public bool setNegTimeThought;
        public bool secondOrder;
        public bool removedTable;
        public int chair;
        public bool review;
        public sCustomerGroup group;

        public int target;
        public string targetType;
        public bool canMove;
        public Vector3 position;
        public Quaternion rotation;

        public int instanceId;

        public string holdingItem;
        public sClient()
        {

        }
        public sClient(Client cl)
        {
            currentState = cl.currentState;
            queue = cl.queue;
            waitTime = cl.waitTime;
            avatarType = cl.avatarType;
            avatarIdx = cl.avatarIdx;
            name = cl.name;
            sex = cl.sex;
            socialGroup = cl.socialGroup;
            favoriteDrink = cl.favoriteDrink;
            favoriteFood = cl.favoriteFood;

            speedHappiness = cl.speedHappiness;
            serviceHappiness = cl.serviceHappiness;
            qualityHappiness = cl.qualityHappiness;
            extraHappiness = cl.extraHappiness;
            totalHappiness = cl.totalHappiness;
            thought = cl.thought;
            thoughtReview = cl.thoughtReview;
            currentPatience = cl.currentPatience;
            // The table is saved as the itemId of the DragObject on the table's parent, or 0 with
            // no table. Whenever a table is set, that parent and component must exist.
            currentTable = cl.currentTable != null ? cl.currentTable.transform.parent.GetComponent<DragObject>().itemId : 0;
            tableId = cl.tableId;
            hitLine = cl.hitLine;
            setNegTimeThought = cl.setNegTimeThought;
            secondOrder = cl.secondOrder;
            removedTable = cl.removedTable;
            // The chair uses the DragObject on the chair transform itself, not its parent, and is
            // 0 when there is no chair.
            chair = cl.chairTransform != null ? cl.chairTransform.GetComponent<DragObject>().itemId : 0;
            review = cl.review;
            // Stays null unless the client belongs to a group. A group is saved with its members'
            // transform instance IDs.
            group = null;
            if (cl.group != null)
            {
                group = new sCustomerGroup(cl.group);
            }

            //AI
            targetType = cl.targetType;
            // -1 when the AI has no target, otherwise the target object's instance ID.
            target = cl.ai.target != null ? cl.ai.target.GetInstanceID() : -1;
            canMove = cl.ai.canMove;

            //Transform
            position = cl.transform.position;
            rotation = cl.transform.rotation;

            //General Data
            instanceId = cl.transform.GetInstanceID();

            //Carried Objects
            holdingItem = cl.holdingItem;
        }
    }

    /// <summary>
    /// Members are recorded by transform instance ID, the same value that sClient saves as
    /// instanceId, so saved clients and groups can be matched.
    /// </summary>
    [System.Serializable]
    public class sCustomerGroup
    {
        public List<int> members;

        //For loading
        public int expectedMembers;

        public sCustomerGroup()
        {

        }
        public sCustomerGroup(Groups.CustomerGroup group)
        {
            // Copied unchanged from the live group, independent of how many members are listed
            // below.
            this.expectedMembers = group.expectedMembers;
            members = new List<int>();
            foreach (var member in group.members)
            {
                members.Add(member.transform.GetInstanceID());
            }
        }
    }
}
