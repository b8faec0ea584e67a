/*
 * Runs the in-game store panel. It loads the drink, food, machine, station, item and food crate
 * catalogues from AssetManager once, then rebuilds a tab's grid of slots each time that tab is
 * opened or refreshed. ShowTab and RefreshTabs pick the column width and call one of the builders,
 * which lay slots out in columns, set the lock, price and "New" badges, and hand each slot its
 * data through StoreSlot. PrevItems and NextItems move a target offset by whole columns, and
 * Update slides the open tab toward it. The SetDetail overloads fill one shared detail panel and
 * pass buyable entries on to BuyItem, while Show, Hide and the tab-button methods control the
 * panel's animation and which tabs can be clicked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class Store : MonoBehaviour {

	/// <summary>
	/// Animator whose layer-0 states "Show", "Hide" and "Closed" are used by name in Show and Hide.
	/// </summary>
	public Animator storeAnimator;
	/// <summary>
	/// Tab toggle buttons. DeactivateTabsMode and ActivateTabs match them by GameObject name, and
	/// the "Edit" mode relies on their order, locking the first four.
	/// </summary>
	public GameObject[] tabsButtons;
	/// <summary>
	/// Tab content roots. Their GameObject names ("Drinks", "Food", "Stations", "Machines",
	/// "Items", "Employees") select the builder in ShowTab and RefreshTabs.
	/// </summary>
	public GameObject[] tabs;
	/// <summary>
	/// Background for the detail panel's "Slot" image for food, machines and items; slotCoffee is
	/// used for drinks.
	/// </summary>
	public Sprite slot;
	public Sprite slotCoffee;
	public GameObject slotPrefab;
	public GameObject slotPrefabCoffee;
	public GameObject EmployeeSlotPrefab;
	public GameObject AddEmployeePrefab;
	public GUIStyle textStyleStatsGreen;
    public GUIStyle employeeSelectionStyle;
	/// <summary>
	/// Group of the tab toggles, which SetTabsIsOn loosens briefly so that every toggle can be
	/// switched off.
	/// </summary>
	public ToggleGroup toggleGroup;

	private EmployeeManager employeeMng;

	/// <summary>
	/// True while the panel is hidden or hiding. Show and Hide check it, so each plays its
	/// animation only on a real change of state.
	/// </summary>
	[HideInInspector]
	public bool hidden = true;
	/// <summary>
	/// Root of the tab now shown. It is null while the store is hidden, which keeps Update, the
	/// arrow methods and ActivateSlots from moving or changing any tab.
	/// </summary>
	[HideInInspector]
	public RectTransform currentTab;
	/// <summary>
	/// Name of the tab last built. ShowTab skips the rebuild when asked for the same name without
	/// reload, and Hide clears it so the next ShowTab always rebuilds.
	/// </summary>
	private string activeTab;
	public Transform prevArrow;
	public Transform nextArrow;
	public Transform detail;

	/// <summary>
	/// Ratio of screen height to a 768-pixel reference, e.g. 1080 / 768 = 1.40625. Start uses it to
	/// scale the two GUIStyle font sizes.
	/// </summary>
	private float scale = 1.0f;
	/// <summary>
	/// Scroll target, equal to startColumn times traverseOffset; Update applies it negated to the
	/// tab's x. It is declared as Vector2, so the Vector3 values assigned to it lose their z.
	/// </summary>
	private Vector2 nextTabLocation = new Vector3(0f,0,0);

	[HideInInspector]
	public string[] beans;
	[HideInInspector]
	public string[] foodCrates;
	[HideInInspector]
	public List<Manager.Drink> drinks;
	[HideInInspector]
	public List<Manager.Food> food;
	/// <summary>
	/// Like machines and storeObjects, each entry is one '/'-separated record read by field index
	/// in AddItems and SetNewItemsTag. Stations and items keep the preview id at field 1 and the
	/// level at field 3, machines at fields 7 and 8.
	/// </summary>
	[HideInInspector]
	public string[] stations;
	[HideInInspector]
	public string[] machines;
	[HideInInspector]
	public string[] storeObjects;
	[HideInInspector]
	public Manager mng;

	private Transform transformRef;

	[HideInInspector]
	public bool animate = false;
	public float yHidden;
	public float yVisible;
	private float sin;
	/// <summary>
	/// Width of one column in the tab's local units: 126 for catalogue tabs and 220 for employees.
	/// ShowTab or RefreshTabs sets it before each build.
	/// </summary>
	private float traverseOffset;
	/// <summary>
	/// Number of columns in the open tab, counted by the builders. Two slots share a column except
	/// on the employee tab, where the trailing add-employee slot also counts as a column.
	/// </summary>
	private int columns;
	/// <summary>
	/// Index of the leftmost visible column. Each build resets it to 0, and PrevItems and NextItems
	/// move it.
	/// </summary>
	private int startColumn;
	/// <summary>
	/// Asset ids that carry the "New" badge, filled by SetNewItemsTag and read only as keys. It is
	/// created in Start, so no tab can be built before Start has run.
	/// </summary>
	[HideInInspector]
	public Hashtable newItems;
	[HideInInspector]
	public Transform itemDetailRef;

	/// <summary>
	/// Awake runs before Start, so mng is already set when Start adds the food crates to it.
	/// </summary>
	private void Awake() {
		this.mng = GameObject.Find ("Manager").GetComponent<Manager> ();
	}

	// Use this for initialization
	void Start () {
		this.activeTab = string.Empty;
        this.scale = Screen.height / 768.0f;
		this.transformRef = this.transform;
		this.employeeMng = GameObject.Find ("Manager").GetComponent<EmployeeManager> ();

		this.foodCrates = AssetManager.GetFoodCrateCatalogue ();
		this.drinks = AssetManager.GetCoffeeCatalogue ();
		this.food = AssetManager.GetFoodCatalogue ();
		this.machines = AssetManager.GetMachineCatalogue ();
		this.stations = AssetManager.GetStationCatalogue ();
		this.storeObjects = AssetManager.GetItemCatalogue ();

		// Each crate string needs at least six '/'-separated fields. Fields 0 to 2 are passed as
		// text, field 3 is parsed as a float and fields 4 and 5 as ints, and field 1 also names
		// the preview. A short or malformed record throws here, which ends Start before newItems
		// is created.
		for (int x = 0; x < foodCrates.Length; x++) {
            string[] crate = foodCrates[x].Split('/');
			mng.availableFoodCrates.Add (new Manager.FoodCrate (crate[0], crate[1], crate[2], float.Parse(crate[3]), AssetManager.CreatePreview(crate[1]), int.Parse(crate[4]), int.Parse(crate[5])));
		}
        // The fonts are scaled once, from the screen height at start-up; the per-frame scale in
        // Update never resizes them again. Example: size 14 on a 1080-pixel screen becomes
        // (int)(14 × 1.40625) = 19.
        this.employeeSelectionStyle.fontSize = (int)(this.employeeSelectionStyle.fontSize * this.scale);
        this.textStyleStatsGreen.fontSize = (int)(this.textStyleStatsGreen.fontSize * this.scale);

        this.newItems = new Hashtable();
    }

    // Update is called once per frame
    void Update() {
        this.scale = Screen.height / 768.0f;

        // The tab covers half the remaining distance each frame. A move from 0 to a target of 252
        // passes through -126, -189, -220.5 and so on, settling without overshoot, and y is forced
        // to 0.
        if (this.currentTab != null) {
            this.currentTab.anchoredPosition = new Vector3(Mathf.Lerp(this.currentTab.anchoredPosition.x, -this.nextTabLocation.x, 0.5f), 0, 0);
        }
	}

	/// <summary>
	/// Steps one column left. The previous arrow is hidden once startColumn reaches 0, and the next
	/// arrow is shown again because a column now lies to the right.
	/// </summary>
	public void PrevItems() {
		if (currentTab != null) {
			nextArrow.gameObject.SetActive (true);
			startColumn -= 1;
			
			if (startColumn <= 0) {
				prevArrow.gameObject.SetActive(false);
			}

			nextTabLocation = new Vector3 (startColumn * traverseOffset, 0, 0);
		}
	}

	/// <summary>
	/// Steps one column right and hides the next arrow once seven or fewer columns remain from
	/// startColumn. With 10 columns, the third press gives 10 - 3 = 7, so the arrow goes away, and
	/// the target becomes 3 × 126 = 378.
	/// </summary>
	public void NextItems() {
		if (currentTab != null) {
			prevArrow.gameObject.SetActive (true);
			startColumn += 1;

			if ((columns - startColumn) <= 7) {
				nextArrow.gameObject.SetActive(false);
			}

			nextTabLocation = new Vector3 (startColumn * traverseOffset, 0, 0);
        }
	}

	/// <summary>
	/// Rebuilds the drinks tab from the drinks list in two rows. Even indexes open a new column at
	/// y -8; odd ones sit below it at y -133 and then advance x by traverseOffset. So drinks 0 and
	/// 1 sit at x 0, drinks 2 and 3 at x 126, and a fifth drink starts a third column at x 252.
	/// </summary>
	public void AddDrinkItems(GameObject tab) {
		// Destroy removes the old slots only at the end of the frame, so until then they still sit
		// under the tab alongside the new ones.
		foreach (Transform child in tab.transform) {
			GameObject.Destroy(child.gameObject);
		}

		float slotPos = 0;
		startColumn = 0;
		columns = 0;

		for (int x = 0; x < this.drinks.Count; x++)  {
			
			GameObject slot = Instantiate (this.slotPrefabCoffee);
			RectTransform rectTransform = slot.GetComponent<RectTransform>();	
			rectTransform.SetParent(tab.transform, false);
			
			if (x % 2 == 0) {
				columns ++;
				rectTransform.anchoredPosition = new Vector3 (slotPos, -8f, 0f);
			} else {
				rectTransform.anchoredPosition = new Vector3 (slotPos, -133f, 0f);
				slotPos += traverseOffset;
			}
			
			// Names longer than ten characters are cut to their first ten and end with "..", e.g.
			// a 14-character name shows ten characters plus "..".
			rectTransform.FindChild("Name").GetComponent<Text>().text = drinks[x].name.Substring(0, Mathf.Min(drinks[x].name.Length, 10)) + ((drinks[x].name.Length > 10) ? ".." : string.Empty);
			rectTransform.FindChild("Price").GetComponent<Text>().text = (this.mng.ownedDrinks.Contains (this.drinks [x].assetId)) ? "Owned": "$" + this.drinks[x].price;
			// Levels are stored from 0 and shown from 1, so level 2 reads "Level 3".
			rectTransform.FindChild("Locked").FindChild("Level").GetComponent<Text>().text = "Level " + (this.drinks[x].level + 1);
			
			// The lock overlay is only ever turned off, here, once the player's level has reached
			// the drink's level or the drink is already owned.
			if (mng.currentLevel >= this.drinks[x].level || (this.mng.ownedDrinks.Contains (this.drinks [x].assetId))) {
				rectTransform.FindChild("Locked").gameObject.SetActive(false);
			}
			
			rectTransform.FindChild("Preview").GetComponent<Image>().sprite = this.drinks[x].preview;

			if (this.newItems.ContainsKey (this.drinks [x].assetId)) {
				rectTransform.FindChild ("New").gameObject.SetActive (true);
			} else {
				rectTransform.FindChild ("New").gameObject.SetActive (false);
			}

            // x is the slot's position in the list, two per column, which is the numbering
            // ActivateSlots assumes for StoreSlot.idx.
            rectTransform.GetComponent<StoreSlot>().SetCoffee(x, this.drinks[x]);
		}
		
		if (columns >= 7) {
			nextArrow.gameObject.SetActive(true);
		} else {
			nextArrow.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Uses the same layout and badge rules as AddDrinkItems, but with the food list, the plain
    /// slot prefab, the owned-food list and StoreSlot.SetFood.
    /// </summary>
    public void AddFoodItems(GameObject tab) {
        foreach (Transform child in tab.transform) {
            GameObject.Destroy(child.gameObject);
        }

        float slotPos = 0;
        startColumn = 0;
        columns = 0;

		for (int x = 0; x < this.food.Count; x++)  {
			
			GameObject slot = Instantiate (this.slotPrefab);
			RectTransform rectTransform = slot.GetComponent<RectTransform>();	
			rectTransform.SetParent(tab.transform, false);
			
			if (x % 2 == 0) {
				columns ++;
				rectTransform.anchoredPosition = new Vector3 (slotPos, -8f, 0f);
			} else {
				rectTransform.anchoredPosition = new Vector3 (slotPos, -133f, 0f);
				slotPos += traverseOffset;
			}
			
			rectTransform.FindChild("Name").GetComponent<Text>().text = this.food[x].name.Substring(0, Mathf.Min(this.food[x].name.Length, 10)) + ((this.food[x].name.Length > 10) ? ".." : string.Empty);
			rectTransform.FindChild("Price").GetComponent<Text>().text = (this.mng.ownedFood.Contains (this.food [x].assetId)) ? "Owned": "$" + this.food[x].price;
			rectTransform.FindChild("Locked").FindChild("Level").GetComponent<Text>().text = "Level " + (this.food[x].level + 1);
			
			if (mng.currentLevel >= this.food[x].level || (this.mng.ownedFood.Contains (this.food[x].assetId))) {
				rectTransform.FindChild("Locked").gameObject.SetActive(false);
			}
			
			rectTransform.FindChild("Preview").GetComponent<Image>().sprite = this.food[x].preview;

			if (this.newItems.ContainsKey (this.food [x].assetId)) {
				rectTransform.FindChild ("New").gameObject.SetActive (true);
			} else {
				rectTransform.FindChild ("New").gameObject.SetActive (false);
			}

            rectTransform.GetComponent<StoreSlot>().SetFood(x, this.food[x]);
		}
		
		if (columns >= 7) {
			nextArrow.gameObject.SetActive(true);
		} else {
			nextArrow.gameObject.SetActive(false);
		}
    }

	/// <summary>
	/// Rebuilds a tab from '/'-separated catalogue strings, where name picks both the prefab (the
	/// coffee one only for "Drinks") and how the fields are read. Only "Machines", "Items" and
	/// "Stations" set a preview id. For any other name, a slot gets its name and position but no
	/// price, preview, badge or StoreSlot data.
	/// </summary>
	public void AddItems(GameObject tab, string[] items, string name) {
		foreach (Transform child in tab.transform) {
			GameObject.Destroy(child.gameObject);
		}
		
		float slotPos = 0;
		startColumn = 0;
		columns = 0;
		
		for (int x = 0; x < items.Length; x++)  {

			GameObject slot;

			if (name == "Drinks") {
				slot = Instantiate (this.slotPrefabCoffee);
			} else {
				slot = Instantiate (this.slotPrefab);
			}

			RectTransform rectTransform = slot.GetComponent<RectTransform>();	
			rectTransform.SetParent(tab.transform, false);

			if (x % 2 == 0) {
				columns ++;
				rectTransform.anchoredPosition = new Vector3 (slotPos, -8f, 0f);
			} else {
				rectTransform.anchoredPosition = new Vector3 (slotPos, -133f, 0f);
				slotPos += traverseOffset;
			}

			string[] item = items[x].Split('/');
			
			rectTransform.FindChild("Name").GetComponent<Text>().text = item[0].Substring(0, Mathf.Min(item[0].Length, 10)) + ((item[0].Length > 10) ? ".." : string.Empty);
			
			string previewId = null;

			// Machine records are read up to field 9, so each needs at least ten fields. Field 7
			// is both the preview id and the key for the "New" badge, and field 8 is the level.
			// Machines have no owned check, so only the level hides the lock.
			if (name == "Machines") {
				rectTransform.FindChild("Price").GetComponent<Text>().text = "$" + item[2];
				rectTransform.FindChild("Locked").FindChild("Level").GetComponent<Text>().text = "Level " + (int.Parse(item[8]) + 1);
				
				if (mng.currentLevel >= int.Parse(item[8])) {
					rectTransform.FindChild("Locked").gameObject.SetActive(false);
				}

				previewId = item[7];
			} else if (name == "Items" || name == "Stations") {
				rectTransform.FindChild("Price").GetComponent<Text>().text = "$" + item[2];
				rectTransform.FindChild("Locked").FindChild("Level").GetComponent<Text>().text = "Level " + (int.Parse(item[3]) + 1);
				
				if (mng.currentLevel >= int.Parse(item[3])) {
					rectTransform.FindChild("Locked").gameObject.SetActive(false);
				}

				previewId = item[1];
			}
			
			if (previewId != null) {
				// A new preview sprite is created for each slot on every rebuild.
				Sprite defaultPreview = AssetManager.CreatePreview(previewId);
				rectTransform.FindChild("Preview").GetComponent<Image>().sprite = defaultPreview;

				if (this.newItems.ContainsKey (previewId)) {
					rectTransform.FindChild ("New").gameObject.SetActive (true);
				} else {
					rectTransform.FindChild ("New").gameObject.SetActive (false);
				}

				if (name == "Machines") {
					rectTransform.GetComponent<StoreSlot>().SetMachine(x, item[0], item[3], float.Parse(item[2]), item[1], defaultPreview, int.Parse(item[4]), int.Parse(item[5]), float.Parse(item[6]), item[7], int.Parse(item[8]), int.Parse(item[9]));
				} else if (name == "Items") {
					// Items and stations pass the same fields to SetItem, with field 1 given
					// before field 0.
					rectTransform.GetComponent<StoreSlot>().SetItem(x, item[1], item[0], item[4], float.Parse(item[2]), defaultPreview, int.Parse(item[3]), item[5], item[6]);
				} else if (name == "Stations") {
					rectTransform.GetComponent<StoreSlot>().SetItem(x, item[1], item[0], item[4], float.Parse(item[2]), defaultPreview, int.Parse(item[3]), item[5], item[6]);
				}
			}
		}
		
		if (columns >= 7) {
			nextArrow.gameObject.SetActive(true);
		} else {
			nextArrow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the slots whose StoreSlot index falls in the twelve indexes from the first slot of
	/// startColumn, i.e. six two-slot columns; at startColumn 3 that is indexes 6 through 17.
	/// Children not tagged "Slot" are left as they are.
	/// </summary>
	private void ActivateSlots() {
		if (this.currentTab != null) {
			foreach (Transform child in this.currentTab) {
				if (child.tag == "Slot") {
					int idx = child.GetComponent<StoreSlot> ().idx;
					
					if (idx >= (startColumn * 2) && idx <= (11 + (startColumn * 2))) {
						child.gameObject.SetActive (true);
					} else {
						child.gameObject.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the employee tab as a single row, one column per entry in employeesStats at y -6,
	/// followed by one add-employee slot in the next column.
	/// </summary>
	private void AddEmployees(GameObject tab) {
		foreach (Transform child in tab.transform) {
			GameObject.Destroy(child.gameObject);
		}

		float slotPos = 0;
		startColumn = 0;
		columns = 0;

		for (int x = 0; x < mng.employeeMng.employeesStats.Count; x++) {
			GameObject slot = Instantiate(this.EmployeeSlotPrefab);
			RectTransform rectTransform = slot.GetComponent<RectTransform>();	
			rectTransform.SetParent(tab.transform, false);
			
			columns ++;
			rectTransform.anchoredPosition = new Vector3(slotPos, -6f, 0f);
			slotPos += traverseOffset;
			
			rectTransform.FindChild("Name").GetComponent<Text>().text = mng.employeeMng.employeesStats[x].name;
			rectTransform.FindChild("Level").GetComponent<Text>().text = "Level " + mng.employeeMng.employeesStats[x].level;
			rectTransform.FindChild("Speed").GetComponent<Text>().text = mng.employeeMng.employeesStats[x].speed.ToString();
			rectTransform.FindChild("Service").GetComponent<Text>().text = mng.employeeMng.employeesStats[x].service.ToString();
			rectTransform.FindChild("Barista").GetComponent<Text>().text = mng.employeeMng.employeesStats[x].barista.ToString();
			rectTransform.FindChild("Salary").GetComponent<Text>().text = "$" + mng.employeeMng.employeesStats[x].salary + "K";
			rectTransform.FindChild("State").GetComponent<Text>().text = mng.employeeMng.employeesStats[x].unassigned ? "Unassigned" : "Working";
			rectTransform.FindChild("Preview").GetComponent<Image>().sprite = mng.employeeMng.GetAvatarPreview(mng.employeeMng.employeesStats[x].avatarName);

			// The controls get a reference to this employee's stats entry and to the
			// EmployeeControlsManager on the tab root.
			Transform controls = rectTransform.FindChild("Controls");
			controls.GetComponent<EmployeeControlsUI>().controller = mng.employeeMng.employeesStats[x];
			controls.GetComponent<EmployeeControlsUI>().controlsMng = tab.transform.GetComponent<EmployeeControlsManager>();

			// The buttons are restacked 40 units apart from the top. Unassigned staff show Assign
			// and Fire at 83.5 and 123.5; assigned staff show Train, Unassign and Fire at 63.5,
			// 103.5 and 143.5.
			if (mng.employeeMng.employeesStats[x].unassigned) {
				controls.FindChild("Unassign").gameObject.SetActive(false);
				controls.FindChild("Train").gameObject.SetActive(false);
				
				controls.FindChild("Assign").GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 83.5f, 40f);
				controls.FindChild("Fire").GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 123.5f, 40f);
			} else {
				controls.FindChild("Assign").gameObject.SetActive(false);
				
				controls.FindChild("Train").GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 63.5f, 40f);
				controls.FindChild("Unassign").GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 103.5f, 40f);
				controls.FindChild("Fire").GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 143.5f, 40f);
			}
		}

		GameObject addEmployee = Instantiate(this.AddEmployeePrefab);
		RectTransform rectTransformAdd = addEmployee.GetComponent<RectTransform>();	
		rectTransformAdd.SetParent(tab.transform, false);
		
		// The add-employee slot counts as a column. With four employees, columns is 5 and no arrow
		// shows; five employees give 6, and the next arrow appears.
		columns ++;
		rectTransformAdd.anchoredPosition = new Vector3(slotPos, -6f, 0f);

		if (columns > 5) {
			nextArrow.gameObject.SetActive(true);
		} else {
			nextArrow.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Opens the hire screen in place of the store. At the tutorial step where messageIdx is 1 and
    /// conversationIdx is 8, it opens whatever screen is active and also hides the notification.
    /// Otherwise it opens only when no other screen is active and the food camera is off, and does
    /// nothing in any other case.
    /// </summary>
    public void showEmployeeSearch() {
		
		if (this.mng.onTutorial && this.mng.notificationMng.messageIdx == 1 && this.mng.notificationMng.conversationIdx == 8) {
			this.mng.activeScreen = Enumerators.overScreen.Recruiting;
			// SetScreen runs before the hire screen is activated.
			this.mng.hireScreen.GetComponent<HireController> ().SetScreen ();
			this.mng.hireScreen.SetActive (true);
			this.Hide ();
			this.mng.notificationMng.Hide ();
        } else {
			if (this.mng.activeScreen == Enumerators.overScreen.None && !mng.foodCameraEnabled) {
				this.mng.activeScreen = Enumerators.overScreen.Recruiting;
				this.mng.hireScreen.GetComponent<HireController> ().SetScreen ();
				this.mng.hireScreen.SetActive (true);
				
				this.Hide ();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the tab that is already open, for example after a purchase or a level change, and
	/// scrolls it back to the first column. Tabs are matched by GameObject name, and only the names
	/// listed in the switch get rebuilt. Every other tab is still activated or deactivated.
	/// </summary>
	public void RefreshTabs() {
        // The arrow and the scroll target are reset here, so Update slides the open tab back to x
        // 0 rather than snapping it there as ShowTab does.
        this.prevArrow.gameObject.SetActive(false);
        this.nextTabLocation = new Vector3(0, 0, 0);

		if (this.currentTab != null) {
			for (int x = 0; x < this.tabs.Length; x++) {
				if (this.tabs[x].name == this.currentTab.name) {
					string[] items;

					switch (this.tabs[x].name) {
					case "Drinks":
                        // traverseOffset has to be set before the builder runs, because the
                        // builder spaces columns by it.
                        this.traverseOffset = 126;
                        this.AddDrinkItems(this.tabs[x]);
						break;
					case "Food":
						this.traverseOffset = 126;
						this.AddFoodItems(this.tabs[x]);
						break;
					case "Stations":
						items = this.stations;
						this.traverseOffset = 126;
						this.AddItems(this.tabs[x], items, this.tabs[x].name);
						break;
					case "Machines":
						items = this.machines;
						this.traverseOffset = 126;
						this.AddItems(this.tabs[x], items, this.tabs[x].name);
						break;
					case "Items":
						items = this.storeObjects;
						this.traverseOffset = 126;
						this.AddItems(this.tabs[x], items, this.tabs[x].name);
						break;
					case "Employees":
						this.traverseOffset = 220;
						this.AddEmployees(this.tabs[x]);
						break;
					default:
						// Names outside this list are only activated; no slots are built for them.
						items = new string[0];
						break;
					}
					
					this.tabs[x].SetActive(true);
				} else {
					this.tabs[x].SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the named tab after closing the detail panel and showing the store. The tab is rebuilt
	/// only if it differs from the last one built or reload is true; otherwise its slots and scroll
	/// position stay as they were.
	/// </summary>
	public void ShowTab(string name, bool reload) {

        CloseDetail();
		Show();
		
		if (this.activeTab != name || reload) {
            this.prevArrow.gameObject.SetActive(false);
            this.activeTab = name;
            
            for (int x = 0; x < this.tabs.Length; x++) {
                if (this.tabs[x].name == name) {

                    // Unlike RefreshTabs, this snaps the tab to x 0, and the matching target keeps
                    // Update from sliding it.
                    this.currentTab = this.tabs[x].GetComponent<RectTransform>();
                    this.currentTab.anchoredPosition = new Vector3(0, 0, 0);
                    this.nextTabLocation = new Vector3(0, 0, 0);

                    string[] items;
                    
                    switch (name) {
                    case "Drinks":
                        this.traverseOffset = 126;
                        this.AddDrinkItems(this.tabs[x]);
                        break;
                    case "Food":
                        this.traverseOffset = 126;
                        this.AddFoodItems(this.tabs[x]);
                        break;
                    case "Stations":
                        items = this.stations;
                        this.traverseOffset = 126;
                        this.AddItems(this.tabs[x], items, name);
                        break;
                    case "Machines":
                        items = this.machines;
                        this.traverseOffset = 126;
                        this.AddItems(this.tabs[x], items, name);
                        break;
                    case "Employees":
                        this.traverseOffset = 220;
                        this.AddEmployees(this.tabs[x]);
                        break;
                    case "Items":
                        items = this.storeObjects;
                        this.traverseOffset = 126;
                        this.AddItems(this.tabs[x], items, name);
                        break;
                    default:
                        items = new string[0];
                        break;
                    }
                    
                    this.tabs[x].SetActive(true);
                } else {
                    this.tabs[x].SetActive(false);
                }
            }
        }
	}
	
	/// <summary>
	/// The close button is ignored during the tutorial, though code can still call Hide directly.
	/// </summary>
	public void HideButton() {
		if (!mng.onTutorial) {
			Hide();
		}
	}
	
	public void Show() {
        if (this.hidden) {
            this.hidden = false;

            // The Show animation plays only from the "Hide" or "Closed" state, so a store that is
            // already showing, or midway through showing, is not restarted. hidden is cleared
            // either way.
            if (this.storeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hide") || this.storeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Closed")) {
                this.storeAnimator.Play("Show");
            }
        }
    }

    public void Hide() {
        if (!this.hidden) {
            // Turning every tab toggle off and clearing activeTab and currentTab means the next
            // ShowTab always rebuilds, and Update stops moving a tab while the panel is away.
            SetTabsIsOn(false);
            this.hidden = true;
            this.storeAnimator.Play("Hide");
            this.detail.gameObject.SetActive(false);
            this.activeTab = string.Empty;
            this.currentTab = null;
        }
    }

	/// <summary>
	/// Fills the shared detail panel for a drink and shows it. Widgets for machines and items are
	/// switched off, since an earlier call may have left them on.
	/// </summary>
	public void SetDetail(int index, Manager.Drink drink, bool available) {
		this.detail.FindChild("Name").GetComponent<Text>().text = drink.name;
		this.detail.FindChild("Description").GetComponent<RectTransform>().sizeDelta = new Vector2(308, 64.5f);
		this.detail.FindChild("Description").GetComponent<Text>().text = drink.description;
		this.detail.FindChild("Price").GetComponent<Text>().text = "$" + drink.price;
		// Lists the needed equipment, each entry prefixed by "/". A drink needing grinder,
		// espresso and brewer reads "/Grinder/Espresso or Brewer", one needing only espresso reads
		// "/Espresso", and a blender drink adds "/Blender".
		this.detail.FindChild("Requirements").GetComponent<Text>().text = (drink.grinder ? "/Grinder" : string.Empty) + ((drink.espresso && drink.brewer) ? "/Espresso or Brewer" : (drink.espresso ? "/Espresso" : string.Empty) + (drink.brewer ? "/Brewer" : string.Empty)) + (drink.blender ? "/Blender" : string.Empty);
		
		this.detail.FindChild("Quality Text").gameObject.SetActive (false);
		this.detail.FindChild("Speed Text").gameObject.SetActive (false);
		
		this.detail.FindChild("Quality").gameObject.SetActive (false);
		this.detail.FindChild("Speed").gameObject.SetActive (false);
		
		this.detail.FindChild("Grinder").gameObject.SetActive (false);
		this.detail.FindChild("Brewer").gameObject.SetActive (false);
		this.detail.FindChild("Espresso").gameObject.SetActive (false);
		this.detail.FindChild("Airpot").gameObject.SetActive (false);
		this.detail.FindChild("Blender").gameObject.SetActive (false);
		this.detail.FindChild("Employees").gameObject.SetActive (false);
		this.detail.FindChild("AirpotCapacity").gameObject.SetActive (false);

		// Seasonal
		if (drink.seasonality != Enumerators.Seasons.None) {
			GameObject seasonality = this.detail.FindChild ("SeasonalText").gameObject;
			seasonality.GetComponent<Text> ().text = drink.seasonality.ToString () + " Drink";
			seasonality.SetActive (true);

			GameObject icon = this.detail.FindChild ("Seasonal").gameObject;
			// GetSeasonIndex maps the drink's season to its entry in mng.seasons, whose logo
			// becomes the icon.
			icon.GetComponent<Image> ().sprite = this.mng.seasons[CommonHelpers.GetSeasonIndex(drink.seasonality)].logo;
			icon.SetActive (true);
		} else {
			this.detail.FindChild ("SeasonalText").gameObject.SetActive (false);
			this.detail.FindChild ("Seasonal").gameObject.SetActive (false);
		}

		Transform temperature = this.detail.FindChild ("Temperature");
		temperature.FindChild ("Text").GetComponent<Text>().text = drink.drinkTemperature;
		// Only the value "H" counts as hot and gets the red badge; any other value, including an
		// empty one, is shown as a blue cold drink.
		temperature.GetComponent<Image> ().color = drink.drinkTemperature == "H" ? new Color (0.92f, 0.15f, 0.15f) : new Color (0.074f, 0.69f, 0.89f);
		temperature.GetComponent<ProductUITooltip> ().text = drink.drinkTemperature == "H" ? "Hot Drink" : "Cold Drink";
		temperature.gameObject.SetActive (true);
		
		this.detail.FindChild("Slot").GetComponent<Image>().sprite = this.slotCoffee;

		// Owned drinks show "Owned" in place of the price and Buy. Otherwise Buy receives the
		// drink only when it is available; when it is not, Buy is hidden and the equipment list is
		// replaced by the level needed, shown from 1.
		if (this.mng.ownedDrinks.Contains(drink.assetId)) {
			this.detail.FindChild ("Price").gameObject.SetActive (false);
			this.detail.FindChild ("Buy").gameObject.SetActive (false);
			this.detail.FindChild ("Owned").gameObject.SetActive (true);
		} else {
			this.detail.FindChild ("Buy").gameObject.SetActive (true);
			this.detail.FindChild ("Owned").gameObject.SetActive (false); 
			this.detail.FindChild ("Price").gameObject.SetActive (true);

			if (available) {
				this.detail.FindChild("Buy").gameObject.SetActive(true);
				this.detail.FindChild("Buy").GetComponent<BuyItem>().SetItem(drink);
			} else {
				this.detail.FindChild("Requirements").GetComponent<Text>().text = "Level " + (drink.level + 1) + " required" + "\n";
				this.detail.FindChild("Buy").gameObject.SetActive(false);
			}
		}
		
		// With no preview, the image keeps whatever sprite the previous call left there.
		if (drink.preview != null) {
			this.detail.FindChild("Preview").GetComponent<Image>().sprite = drink.preview;
		}
	
		this.detail.gameObject.SetActive(true);
	}

	/// <summary>
	/// Follows the same flow as the drink overload, but for food: there is no equipment list,
	/// season or temperature, and the plain slot sprite is used.
	/// </summary>
	public void SetDetail(int index, Manager.Food food, bool available) {
		this.detail.FindChild ("Name").GetComponent<Text> ().text = food.name;
		this.detail.FindChild ("Description").GetComponent<RectTransform> ().sizeDelta = new Vector2(308, 64.5f);
		this.detail.FindChild ("Description").GetComponent<Text> ().text = food.description;
		this.detail.FindChild ("Requirements").GetComponent<Text> ().text = string.Empty;
		this.detail.FindChild ("Price").GetComponent<Text> ().text = "$" + food.price;
		
		this.detail.FindChild ("Quality Text").gameObject.SetActive (false);
		this.detail.FindChild ("Speed Text").gameObject.SetActive (false);
		
		this.detail.FindChild ("Quality").gameObject.SetActive (false);
		this.detail.FindChild ("Speed").gameObject.SetActive (false);
		
		this.detail.FindChild ("Grinder").gameObject.SetActive (false);
		this.detail.FindChild ("Brewer").gameObject.SetActive (false);
		this.detail.FindChild ("Espresso").gameObject.SetActive (false);
		this.detail.FindChild ("Airpot").gameObject.SetActive (false);
		this.detail.FindChild ("Blender").gameObject.SetActive (false);
		this.detail.FindChild ("Employees").gameObject.SetActive (false);
		this.detail.FindChild ("AirpotCapacity").gameObject.SetActive (false);
		this.detail.FindChild ("Seasonal").gameObject.SetActive (false);
		this.detail.FindChild ("SeasonalText").gameObject.SetActive (false);
		this.detail.FindChild ("Temperature").gameObject.SetActive (false);

		this.detail.FindChild("Slot").GetComponent<Image>().sprite = this.slot;

		if (this.mng.ownedFood.Contains(food.assetId)) {
			this.detail.FindChild("Price").gameObject.SetActive(false);
			this.detail.FindChild("Buy").gameObject.SetActive(false);
			this.detail.FindChild("Owned").gameObject.SetActive(true);
		} else {
			this.detail.FindChild ("Buy").gameObject.SetActive (true);
			this.detail.FindChild ("Owned").gameObject.SetActive (false); 
			this.detail.FindChild ("Price").gameObject.SetActive (true);

			if (available) {
				this.detail.FindChild("Buy").gameObject.SetActive(true);
				this.detail.FindChild("Buy").GetComponent<BuyItem>().SetItem(food);
			} else {
				this.detail.FindChild("Requirements").GetComponent<Text>().text = "Level " + (food.level + 1) + " required" + "\n";
				this.detail.FindChild("Buy").gameObject.SetActive(false);
			}
		}
		
		if (food.preview != null) {
			this.detail.FindChild("Preview").GetComponent<Image>().sprite = food.preview;
		}
		
		this.detail.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Fills the detail panel for a machine. No owned check is made, so a machine always shows its
	/// price and, when available, Buy.
	/// </summary>
	public void SetDetail(int index, string name, string description, float price, string machineType, Sprite preview, int quality, int speed, float maintenanceCost, string assetId, int level, bool available, int capacity) {
		this.detail.FindChild ("Name").GetComponent<Text> ().text = name;
		this.detail.FindChild ("Description").GetComponent<RectTransform> ().sizeDelta = new Vector2(308, 64.5f);
		this.detail.FindChild ("Description").GetComponent<Text> ().text = description;
		this.detail.FindChild ("Price").GetComponent<Text> ().text = "$" + price.ToString ();
		this.detail.FindChild ("Price").gameObject.SetActive (true);
		this.detail.FindChild ("Slot").GetComponent<Image>().sprite = this.slot;
		this.detail.FindChild ("Owned").gameObject.SetActive (false);
		
		this.detail.FindChild ("Quality Text").gameObject.SetActive (true);
		this.detail.FindChild ("Speed Text").gameObject.SetActive (true);
		
		this.detail.FindChild ("Grinder").gameObject.SetActive (false);
		this.detail.FindChild ("Brewer").gameObject.SetActive (false);
		this.detail.FindChild ("Espresso").gameObject.SetActive (false);
		this.detail.FindChild ("Airpot").gameObject.SetActive (false);
		this.detail.FindChild ("Blender").gameObject.SetActive (false);
		this.detail.FindChild ("Employees").gameObject.SetActive (false);
		this.detail.FindChild ("Seasonal").gameObject.SetActive (false);
		this.detail.FindChild ("SeasonalText").gameObject.SetActive (false);
		this.detail.FindChild ("Temperature").gameObject.SetActive (false);

		// Only the machine type "Airpot" shows the capacity field.
		if (machineType == "Airpot") {
			Transform capacityText = this.detail.FindChild ("AirpotCapacity");
			capacityText.FindChild ("Text").GetComponent<Text>().text = capacity.ToString();
			capacityText.gameObject.SetActive (true);
		} else {
			this.detail.FindChild ("AirpotCapacity").gameObject.SetActive (false);
		}

		GameObject qualityGO = this.detail.FindChild ("Quality").gameObject;
		qualityGO.SetActive (true);
		
		int pos = 0;
		// Quality and speed are drawn as a bar of child images, one per ten points rounded down.
		// Quality 75 lights (int)(7.5) = 7 children and hides the rest, and a value below 10
		// lights none.
		foreach (Transform child in qualityGO.transform) {
			if (pos < (int)(quality * 0.1f)) {
				child.gameObject.SetActive (true);
			} else {
				child.gameObject.SetActive (false);
			}
			
			pos ++;
		}
		
		pos = 0;
		GameObject speedGO = this.detail.FindChild ("Speed").gameObject;
		speedGO.SetActive (true);
		foreach (Transform child in speedGO.transform) {
			if (pos < (int)(speed * 0.1f)) {
				child.gameObject.SetActive (true);
			} else {
				child.gameObject.SetActive (false);
			}
			
			pos ++;
		}

		if (available) {
			this.detail.FindChild ("Requirements").GetComponent<Text> ().text = string.Empty;
			this.detail.FindChild ("Buy").gameObject.SetActive (true);
			this.detail.FindChild("Buy").GetComponent<BuyItem>().SetItem(name, description, price, machineType, preview, quality, speed, maintenanceCost, assetId, capacity);
		} else {
			this.detail.FindChild ("Requirements").GetComponent<Text> ().text = "Level " + (level + 1) + " required" + "\n";
			this.detail.FindChild ("Buy").gameObject.SetActive (false);
		}
		
		if (preview != null) {
			this.detail.FindChild ("Preview").GetComponent<Image> ().sprite = preview;
		}
		
		this.detail.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills the detail panel for a store item or station, passing itemType and slots on to BuyItem
	/// unchanged.
	/// </summary>
	public void SetDetail(int index, string assetId, string name, string description, float price, Sprite preview, int level, bool available, string itemType, string slots) {
		this.detail.FindChild ("Name").GetComponent<Text> ().text = name;
		this.detail.FindChild ("Description").GetComponent<RectTransform> ().sizeDelta = new Vector2(308, 64.5f);
		this.detail.FindChild ("Description").GetComponent<Text> ().text = description;
		this.detail.FindChild ("Price").GetComponent<Text> ().text = "$" + price.ToString ();
		this.detail.FindChild ("Price").gameObject.SetActive (true);
		this.detail.FindChild ("Owned").gameObject.SetActive (false);
		
		this.detail.FindChild ("Quality Text").gameObject.SetActive (false);
		this.detail.FindChild ("Speed Text").gameObject.SetActive (false);
		
		this.detail.FindChild ("Quality").gameObject.SetActive (false);
		this.detail.FindChild ("Speed").gameObject.SetActive (false);
		// The six slot widgets show together whenever slots is non-empty.
		this.detail.FindChild ("Grinder").gameObject.SetActive (slots != string.Empty);
		this.detail.FindChild ("Brewer").gameObject.SetActive (slots != string.Empty);
		this.detail.FindChild ("Espresso").gameObject.SetActive (slots != string.Empty);
		this.detail.FindChild ("Airpot").gameObject.SetActive (slots != string.Empty);
		this.detail.FindChild ("Blender").gameObject.SetActive (slots != string.Empty);
		this.detail.FindChild ("Employees").gameObject.SetActive (slots != string.Empty);
		this.detail.FindChild ("AirpotCapacity").gameObject.SetActive (false);
		this.detail.FindChild ("Seasonal").gameObject.SetActive (false);
		this.detail.FindChild ("SeasonalText").gameObject.SetActive (false);
		this.detail.FindChild ("Temperature").gameObject.SetActive (false);

		// slots holds six '|'-separated labels in the order Grinder, Brewer, Espresso, Airpot,
		// Blender, Employees; fewer than six parts throws. The description is narrowed from 308 to
		// 180 to leave room for them, and every overload first sets it back to 308.
		if (slots != string.Empty) {
			string[] s = slots.Split ('|');
			this.detail.FindChild ("Description").GetComponent<RectTransform> ().sizeDelta = new Vector2(180, 64.5f);

			this.detail.FindChild ("Grinder").FindChild ("Text").GetComponent<Text> ().text = s [0];
			this.detail.FindChild ("Brewer").FindChild ("Text").GetComponent<Text> ().text = s [1];
			this.detail.FindChild ("Espresso").FindChild ("Text").GetComponent<Text> ().text = s [2];
			this.detail.FindChild ("Airpot").FindChild ("Text").GetComponent<Text> ().text = s [3];
			this.detail.FindChild ("Blender").FindChild ("Text").GetComponent<Text> ().text = s [4];
			this.detail.FindChild ("Employees").FindChild ("Text").GetComponent<Text> ().text = s [5];
		}
		
		this.detail.FindChild ("Slot").GetComponent<Image>().sprite = this.slot;
		
		if (available) {
			this.detail.FindChild ("Requirements").GetComponent<Text> ().text = string.Empty;
			this.detail.FindChild ("Buy").gameObject.SetActive (true);
			this.detail.FindChild("Buy").GetComponent<BuyItem>().SetItem(assetId, name, description, price, preview, level, itemType, slots);
		} else {
			this.detail.FindChild ("Requirements").GetComponent<Text> ().text = "Level " + (level + 1) + " required" + "\n";
			this.detail.FindChild ("Buy").gameObject.SetActive (false);
		}
		
		if (preview != null) {
			this.detail.FindChild ("Preview").GetComponent<Image> ().sprite = preview;
		}
		
		this.detail.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the detail panel and clears itemDetailRef. ShowTab calls it before every tab switch.
	/// </summary>
	public void CloseDetail() {
		itemDetailRef = null;
		this.detail.gameObject.SetActive(false);
	}

	public void SetTabsIsOn(bool state) {
        // With allowSwitchOff false, Unity's ToggleGroup keeps one toggle on, so the group is
        // relaxed while the toggles are set and restored afterwards. SetTabsIsOn(false) therefore
        // leaves every tab button off.
        this.toggleGroup.allowSwitchOff = true;

        for (int i = 0; i < this.tabsButtons.Length; i++) {
            this.tabsButtons[i].GetComponent<Toggle>().isOn = state;
        }

        this.toggleGroup.allowSwitchOff = false;
    }

	/// <summary>
	/// Locks tab buttons for a mode; ActivateTabs undoes this. "All" locks every button, "Edit"
	/// locks the first four in array order, and a tab name such as "TabFood" locks all buttons
	/// except the one with that name, which it unlocks. Unknown modes change nothing.
	/// </summary>
	public void DeactivateTabsMode(string mode) {
		switch (mode) {
		case "All":
			for (int x = 0; x < this.tabsButtons.Length; x++) {
				this.tabsButtons[x].GetComponent<Toggle>().interactable = false;
			}
			break;
		case "Edit":
            for (int x = 0; x < 4; x++) {
                this.tabsButtons[x].GetComponent<Toggle>().interactable = false;
            }
            break;
		case "TabFood":
		case "TabDrinks":
		case "TabMachines":
		case "TabStations":
		case "TabEmployees":
		case "TabItems":
			for (int x = 0; x < this.tabsButtons.Length; x++) {
				if (this.tabsButtons[x].name != mode) {
					this.tabsButtons[x].GetComponent<Toggle>().interactable = false;
				} else {
					this.tabsButtons[x].GetComponent<Toggle>().interactable = true;
				}
			}
			break;
		}
	}

    public void ActivateTabs() {
        // With the food camera on, only the TabFood button is unlocked, and the others keep their
        // current state.
        if (mng.foodCameraEnabled) {
            for (int x = 0; x < this.tabsButtons.Length; x++) {
                if (this.tabsButtons[x].name == "TabFood") {
                    this.tabsButtons[x].GetComponent<Toggle>().interactable = true;
                }
            }
        } else {
            for (int x = 0; x < this.tabsButtons.Length; x++) {
                this.tabsButtons[x].GetComponent<Toggle>().interactable = true;
            }
        }
    }

	/// <summary>
	/// Rebuilds the "New" set from every asset whose unlock level equals the current level exactly,
	/// so items from earlier levels lose the badge. Hashtable.Add throws on a key already present,
	/// so no id may reach the current level twice across the five catalogues.
	/// </summary>
	public void SetNewItemsTag() {
		this.newItems.Clear ();
		
		for (int x = 0; x < this.drinks.Count; x++) {
			if (this.mng.currentLevel == this.drinks[x].level) {
				this.newItems.Add(this.drinks[x].assetId, true);
			}
		}
		
		for (int x = 0; x < this.food.Count; x++) {
			if (this.mng.currentLevel == this.food[x].level) {
				this.newItems.Add(this.food[x].assetId, true);
			}
		}
		
		for (int x = 0; x < this.machines.Length; x ++) {
			string[] item = this.machines[x].Split('/');
			
			// Machine ids and levels come from fields 7 and 8, and those of items and stations
			// from fields 1 and 3, matching the keys AddItems checks.
			if (this.mng.currentLevel == int.Parse(item[8])) {
				this.newItems.Add(item[7], true);
			}
		}
		
		for (int x = 0; x < this.storeObjects.Length; x ++) {
			string[] item = this.storeObjects[x].Split('/');
			
			if (this.mng.currentLevel == int.Parse(item[3])) {
				this.newItems.Add(item[1], true);
            }
		}
		
		for (int x = 0; x < this.stations.Length; x ++) {
			string[] item = this.stations[x].Split('/');
			
			if (this.mng.currentLevel == int.Parse(item[3])) {
				this.newItems.Add(item[1], true);
            }
        }
    }
    
    /// <summary>
    /// Removing an id that is not present does nothing. Slots already built keep their badge until
    /// the tab is rebuilt.
    /// </summary>
    public void RemoveNewItemsTag(string assetId) {
		this.newItems.Remove (assetId);
	}
}
