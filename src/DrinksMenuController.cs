/*
 * Menu Manager panel with three views picked by the private screen field: Current lists the live
 * working drinks, Menus shows the five seasonal menu rows, and Edit lists one stored menu's
 * drinks. The public handlers set screen and call ShowScreen, which rebuilds the matching view.
 * CreateItems clears the panel, groups the drinks by type into category blocks stacked in two
 * columns, then sizes the panel and scrollbar to fit. Save and revert copy drinks between
 * mng.menuDrinks and the active stored menu through the Manager, and CheckMenuModifications shows
 * those buttons only while the two lists differ.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

public class DrinksMenuController : MonoBehaviour {

	public GameObject itemsPanel; //Panel that contains the items slots
	public GameObject drinkCategoryPrefab; //Category prefab
	public GameObject drinkSlotPrefab; //Slot prefab
	
	public Transform scrollbar; //Scrollbar reference

	private Manager mng; //Shortcut to the Main Manager instance
	/// <summary>
	/// Drinks being laid out by CreateItems: either the live working list or the edited menu's
	/// list; it is set back to null after a Current-view build.
	/// </summary>
	private List<Manager.Drink> menuDrinkList;
	/// <summary>
	/// -1 means not captured yet; the first CreateItems call stores the panel's designed height,
	/// which then works as the minimum height.
	/// </summary>
	private float originalItemsPanelHeight = -1; //This is used to restore the original panel height when deleting items

	public GameObject drinkMenu;
	public GameObject menuManage;
	public Transform normalMenu;
	public Transform springMenu;
	public Transform summerMenu;
	public Transform autumnMenu;
	public Transform winterMenu;
	public GameObject manageMenuButton;
	public GameObject useSeasonalButton;
	public GameObject saveChangesButton;
	public GameObject revertChangesButton;
	public GameObject currentMenuText;
	public GameObject addDrinksButton;
	public GameObject editText;
	public GameObject editBackButton;
	public GameObject emptyText;

	/// <summary>
	/// View that ShowScreen rebuilds; only ClickManageMenu, GoBackFromManageMenu, GoBackFromEdit
	/// and SetEdit change it.
	/// </summary>
	private Enumerators.managerMenuScreen screen;

	/// <summary>
	/// Stored menu open in the Edit view; null outside it. It is also what AddDrinks hands to the
	/// add-drinks screen.
	/// </summary>
	private Manager.DrinkMenu drinkMenuRef;


	// Use this for initialization
	void Start () {
		GetManager ();
	}

	void GetManager(){
		mng = GameObject.Find ("Manager").GetComponent <Manager>();
	}

	/// <summary>
	/// Public so other screens can force a refresh of whichever view is current.
	/// </summary>
	public void ShowScreen(){
		switch(screen){
		case Enumerators.managerMenuScreen.Current :
			CreateItems (null, false);
			break;
		case Enumerators.managerMenuScreen.Menus :
			ShowManageMenuScreen();
			break;
		case Enumerators.managerMenuScreen.Edit :
			CreateItems (drinkMenuRef, true);
			break;
		}
	}

	/// <summary>
	/// A null menuRef means the live working list. editMode only switches on the edit header; the
	/// Current-view buttons keep the state ShowManageMenuScreen left them in, so the Edit view
	/// relies on being entered from the Menus view.
	/// </summary>
	public void CreateItems(Manager.DrinkMenu menuRef, bool editMode) {

		if(!mng)
			GetManager ();

		menuManage.SetActive(false);
		drinkMenu.SetActive(true);

		if (mng.onTutorial) {
			useSeasonalButton.GetComponent<Toggle>().interactable = false;
		} else {
			useSeasonalButton.GetComponent<Toggle>().interactable = true;
		}

		if (!editMode) {
			manageMenuButton.SetActive(true);
			useSeasonalButton.SetActive(true);
			saveChangesButton.SetActive(false);
			currentMenuText.SetActive(true);
			editText.gameObject.SetActive(false);
			editBackButton.gameObject.SetActive(false);
			useSeasonalButton.GetComponent<Toggle>().isOn = mng.useSeasonalMenus;

			// With no active menu the header keeps whatever text it had before.
			Manager.DrinkMenu activeMenu = mng.drinkMenus.Find(x => x.active);
			if (activeMenu != null) {
				currentMenuText.GetComponent<Text>().text = "Using " + activeMenu.name + " Menu";
			}

			// Runs after saveChangesButton is hidden above, so it decides the final visibility of
			// save and revert.
			CheckMenuModifications();

		} else {
			editText.gameObject.SetActive(true);
			editBackButton.gameObject.SetActive(true);
			if (menuRef != null) {
				editText.GetComponent<Text>().text = "Editing " + menuRef.name + " Menu";
			}
		}

		addDrinksButton.SetActive(true);
		//Variable that holds the current drinks
		if (menuRef == null) {
			menuDrinkList = mng.menuDrinks;
		} else {
			menuDrinkList = menuRef.drinks;
		}
		mng.activeManagerMenuScreen = Enumerators.managerMenuSupplyScreen.Drinks;

		//This is used for restoring the panel original size;
		if(originalItemsPanelHeight == -1) originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;
		
		//Deletes all object to prevent adding repeated ones
		foreach (Transform child in itemsPanel.transform) {
			// Unity removes these at the end of the frame; the new blocks are placed by explicit
			// positions, so the old children still present don't move them.
			GameObject.Destroy(child.gameObject); 
		}

		//In case of empty menu
		if (menuDrinkList.Count > 0) {
			emptyText.SetActive(false);
		} else {
			emptyText.SetActive(true);
		}

		//Loads categories as order lists
		List<Manager.Drink> menuDrinkEspressoDrinks = menuDrinkList.FindAll (x => x.type == Enumerators.DrinkType.Espresso);
		List<Manager.Drink> menuDrinkBrewedDrinks = menuDrinkList.FindAll (x => x.type == Enumerators.DrinkType.Brewed);
		List<Manager.Drink> menuDrinkFrappeDrinks = menuDrinkList.FindAll (x => x.type == Enumerators.DrinkType.Frappe);
		List<Manager.Drink> menuDrinkIcedDrinks = menuDrinkList.FindAll (x => x.type == Enumerators.DrinkType.Iced);
		List<Manager.Drink> menuDrinkOtherDrinks = menuDrinkList.FindAll (x => x.type == Enumerators.DrinkType.Other);
		List<Manager.Drink> menuDrinkTeaDrinks = menuDrinkList.FindAll (x => x.type == Enumerators.DrinkType.Tea);

		// Running top edges of the two columns, in anchored y: they start at 0 and grow more
		// negative as blocks are added.
		float leftColumnHeight = 0;
		float rightColumnHeight = 0;

		//Adds category objects
		CreateDrinkCategory(ref leftColumnHeight, ref rightColumnHeight, "Espresso Drinks", menuDrinkEspressoDrinks, menuRef == null ? null : menuRef.drinks);
		CreateDrinkCategory(ref leftColumnHeight, ref rightColumnHeight, "Brewed Drinks", menuDrinkBrewedDrinks, menuRef == null ? null : menuRef.drinks);
		CreateDrinkCategory(ref leftColumnHeight, ref rightColumnHeight, "Frappes", menuDrinkFrappeDrinks, menuRef == null ? null : menuRef.drinks);
		CreateDrinkCategory(ref leftColumnHeight, ref rightColumnHeight, "Iced Drinks", menuDrinkIcedDrinks, menuRef == null ? null : menuRef.drinks);
		CreateDrinkCategory(ref leftColumnHeight, ref rightColumnHeight, "Other", menuDrinkOtherDrinks, menuRef == null ? null : menuRef.drinks);
		CreateDrinkCategory(ref leftColumnHeight, ref rightColumnHeight, "Teas", menuDrinkTeaDrinks, menuRef == null ? null : menuRef.drinks);

		// The heights are negative, so Abs turns the lower column's bottom into the content height
		// in pixels.
		float panelPixels = Mathf.Max(Mathf.Abs(leftColumnHeight), Mathf.Abs(rightColumnHeight));

		//Shows or hides the scroll bars
		itemsPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 (itemsPanel.GetComponent<RectTransform> ().sizeDelta.x, Mathf.Max(panelPixels,originalItemsPanelHeight));
		if (panelPixels > originalItemsPanelHeight) {
			scrollbar.gameObject.SetActive (true);
			scrollbar.gameObject.GetComponent<Scrollbar>().value = 1;
		} else {
			scrollbar.gameObject.SetActive (false);
		}

		// Drops the reference to the Manager's live list once the build is done.
		if (menuRef == null) { //If the list is from the main menu
			menuDrinkList = null;
		}

		// First-visit tip, outside the tutorial; the profile flag makes it appear only once.
		if (!mng.onTutorial) {
			if (!mng.savingMng.activeProfile.drinkMenuTutorial) {
				mng.savingMng.activeProfile.drinkMenuTutorial = true;
				mng.notificationMng.ShowMessageAvatar (Enumerators.Characters.MrDanger, "This is the main screen of the Menu Manager, it shows the menu that is currently being used. \nTIP: You can modify the active menu without changing your stored menu configuration, allowing you to react to trends.");
			}
		}

	}

	/// <summary>
	/// Empty categories are skipped. Placement example: 3 drinks in an empty panel go left at (0,0)
	/// and left becomes -(3*55+50) = -215; a next block of 2 goes right at (315,0) since -215 &lt;
	/// 0, and right becomes -160. Ties go left.
	/// </summary>
	void CreateDrinkCategory(ref float leftColumnHeight, ref float rightColumnHeight, string name, List<Manager.Drink> drinks, List<Manager.Drink> menuRef){
		if (drinks.Count > 0) {
			GameObject newCategory = Instantiate (drinkCategoryPrefab);
			newCategory.transform.FindChild ("Header").FindChild ("Text").GetComponent<Text> ().text = name;
			newCategory.GetComponent<RectTransform> ().sizeDelta = new Vector2 (300,drinks.Count * 55);
			newCategory.transform.SetParent (itemsPanel.transform, false);
			if (leftColumnHeight >= rightColumnHeight) {
				newCategory.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0,leftColumnHeight);
				leftColumnHeight -= (drinks.Count * 55) + 50;
			} else {
				newCategory.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (315, rightColumnHeight);
				rightColumnHeight -= (drinks.Count * 55) + 50;
			}
			// Slots are 50 pixels tall and spaced every 55 pixels, starting 40 below the block's
			// top to clear the header.
			float offset = 40;
			for (int i = 0; i < drinks.Count; i++) {
				CreateSlot(newCategory, drinks[i], i, offset, menuRef);
				offset += 55;
			}
		}
	}

	void CreateSlot(GameObject categoryPanel, Manager.Drink drink, int index, float offset, List<Manager.Drink> menuRef){
		//Slot gameobject creation
		GameObject newSlot = Instantiate (drinkSlotPrefab);
		
		//Creates the slot that meets the passed information
		DrinkControllerNewMenuUI newUIScript = newSlot.GetComponent<DrinkControllerNewMenuUI>();
		newUIScript.SetDrink(drink, menuRef);
		
		//Adds the object to the panel keeping its local coordinates
		newSlot.transform.SetParent (categoryPanel.transform, false);
		newSlot.GetComponent<RectTransform> ().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, offset, 50);
	}

	/// <summary>
	/// Blocked during the tutorial; drinkMenuRef is null unless a stored menu is being edited.
	/// </summary>
	public void AddDrinks() {
		if (!mng.onTutorial) {
			mng.activeScreen = Enumerators.overScreen.AddDrinks;
			mng.addDrinksScreen.SetActive (true);
			mng.addDrinksScreen.GetComponent<AddDrinksController> ().ShowScreen (drinkMenuRef);
			if (!mng.savingMng.activeProfile.addDrinksTutorial) {
				mng.savingMng.activeProfile.addDrinksTutorial = true;
				mng.notificationMng.ShowMessageAvatar (Enumerators.Characters.MrDanger, "Sweet sweet coffee! from here you can add or remove drinks from your menu, but be aware of the different modifiers for each drink, not everyone wants a summer drink in winter.");
			}
		}
	}

	public void ClickManageMenu(){
		if (!mng.onTutorial) {
			screen = Enumerators.managerMenuScreen.Menus;
			ShowScreen ();
			if (!mng.savingMng.activeProfile.manageMenuTutorial) {
				mng.savingMng.activeProfile.manageMenuTutorial = true;
				mng.notificationMng.ShowMessageAvatar (Enumerators.Characters.MrDanger, "Customers are always looking for something new, here you can configure different menus depending on the season, every change you make here will override any unsaved changes in the active menu.");
			}
		}
	}

	/// <summary>
	/// Refreshes the five season rows before menuManage is shown, and hides every control that
	/// belongs to the drink list views.
	/// </summary>
	public void ShowManageMenuScreen(){
		drinkMenu.SetActive (false);
		UpdateSeasonalMenu ();
		menuManage.SetActive(true);
		manageMenuButton.SetActive (false);
		useSeasonalButton.SetActive (false);
		saveChangesButton.SetActive (false);
		revertChangesButton.SetActive (false);
		currentMenuText.SetActive (false);
		addDrinksButton.SetActive (false);
		emptyText.SetActive (false);
		editText.gameObject.SetActive(false);
		editBackButton.gameObject.SetActive(false);
	}

	public void GoBackFromManageMenu(){
		screen = Enumerators.managerMenuScreen.Current;
		ShowScreen ();
	}

	/// <summary>
	/// Clears the edited menu so that AddDrinks and a later Edit don't keep pointing at it.
	/// </summary>
	public void GoBackFromEdit(){
		screen = Enumerators.managerMenuScreen.Menus;
		drinkMenuRef = null;
		ShowScreen ();
	}

	public void SetEdit(Manager.DrinkMenu drinkMenu){
		screen = Enumerators.managerMenuScreen.Edit;
		drinkMenuRef = drinkMenu;
		ShowScreen ();
	}

	/// <summary>
	/// Copies the active stored menu into the working list, then rebuilds the view so the restored
	/// drinks appear.
	/// </summary>
	public void RevertToSaved(){
		Manager.DrinkMenu activeMenu = mng.drinkMenus.Find(x => x.active);
		if (activeMenu != null) {
			mng.AddListOfDrinksToOtherMenu(ref mng.menuDrinks, ref activeMenu.drinks, true);
			ShowScreen();
		}
	}

	/// <summary>
	/// Copies the working list into the active stored menu; the list on screen is unchanged, so
	/// only the save and revert buttons are refreshed.
	/// </summary>
	public void ApplyToSaved(){
		Manager.DrinkMenu activeMenu = mng.drinkMenus.Find (x => x.active);
		if (activeMenu != null) {
			mng.AddListOfDrinksToOtherMenu(ref activeMenu.drinks, ref mng.menuDrinks, false);
			CheckMenuModifications();
		}
	}

	void CheckMenuModifications(){
		Manager.DrinkMenu activeMenu = mng.drinkMenus.Find(x => x.active);
		if (activeMenu != null) {
			// Treated as unchanged when the counts match and every working drink appears in the
			// stored menu. Example: working [A,B] against stored [A,C] gives Except = {B}, so the
			// buttons are shown.
			bool menu1containsMenu2 = mng.menuDrinks.Count == activeMenu.drinks.Count && !mng.menuDrinks.Except (activeMenu.drinks).Any ();
			if(!menu1containsMenu2){
				revertChangesButton.SetActive(true);
				saveChangesButton.SetActive(true);
			} else {
				revertChangesButton.SetActive(false);
				saveChangesButton.SetActive(false);
			}
		} else {
			revertChangesButton.SetActive(false);
			saveChangesButton.SetActive(false);
		}
	} 

	/// <summary>
	/// The Manager picks the active menu again from the new toggle value; the tip shows only the
	/// first time the option is switched on.
	/// </summary>
	public void UseSeasonalToggle(){
		mng.useSeasonalMenus = useSeasonalButton.GetComponent<Toggle>().isOn;
		mng.SetActiveMenu (false);
		if (!mng.onTutorial) {
			if (!mng.savingMng.activeProfile.seasonalTutorial && mng.useSeasonalMenus) {
				mng.savingMng.activeProfile.seasonalTutorial = true;
				mng.notificationMng.ShowMessageAvatar (Enumerators.Characters.MrDanger, "When seasonal menus are active, the menu will change automatically based on your configured menus, if you haven't created a menu for certain season the Normal menu will be used instead.");
			}
		}
	}

	/// <summary>
	/// Each row is matched to its menu by name; UpdateMenuItem expects all five to exist in
	/// mng.drinkMenus.
	/// </summary>
	void UpdateSeasonalMenu(){
		UpdateMenuItem (normalMenu, mng.drinkMenus.Find(x => x.name == "Normal"));
		UpdateMenuItem (springMenu, mng.drinkMenus.Find(x => x.name == "Spring"));
		UpdateMenuItem (summerMenu, mng.drinkMenus.Find(x => x.name == "Summer"));
		UpdateMenuItem (autumnMenu, mng.drinkMenus.Find(x => x.name == "Autumn"));
		UpdateMenuItem (winterMenu, mng.drinkMenus.Find(x => x.name == "Winter"));
	}

	/// <summary>
	/// The menu name is parsed as an Enumerators.Seasons value, so any non-Normal menu name must
	/// match one. Drinks whose seasonality is All count in neither figure; for example, a Summer
	/// menu holding a Summer, a Winter and an All drink shows 1 seasonal and 1 out of season.
	/// </summary>
	void UpdateMenuItem(Transform menuItem, Manager.DrinkMenu drinkMenu){
		menuItem.FindChild ("DrinkCount").GetComponent<Text> ().text = string.Format ("{0} drinks", drinkMenu.drinks.Count);
		if (drinkMenu.name != "Normal") {
			menuItem.FindChild ("SeasonalDrinks").GetComponent<Text> ().text = 
				string.Format ("{0} seasonal drinks", drinkMenu.drinks.FindAll (x => x.seasonality != Enumerators.Seasons.All 
				                                                                  && x.seasonality == (Enumerators.Seasons)Enum.Parse (typeof(Enumerators.Seasons), drinkMenu.name)).Count);
			menuItem.FindChild ("OutOfSeasonDrinks").GetComponent<Text> ().text = 
				string.Format ("{0} drinks out of season", drinkMenu.drinks.FindAll (x => x.seasonality != Enumerators.Seasons.All 
				                                                                       && x.seasonality != (Enumerators.Seasons)Enum.Parse (typeof(Enumerators.Seasons), drinkMenu.name)).Count);
			menuItem.FindChild ("SeasonalDrinks").gameObject.SetActive(true);
			menuItem.FindChild ("OutOfSeasonDrinks").gameObject.SetActive(true);
		} else {
			menuItem.FindChild ("SeasonalDrinks").gameObject.SetActive(false);
			menuItem.FindChild ("OutOfSeasonDrinks").gameObject.SetActive(false);
		}
		// Only the label depends on createdMenu; the button gets this controller and the same menu
		// in both branches.
		if (drinkMenu.createdMenu) {
			menuItem.FindChild ("Button").FindChild ("Text").GetComponent<Text> ().text = "Edit Menu";
			menuItem.FindChild ("Button").GetComponent<EditCreateMenuButton>().SetInfo (this, drinkMenu);
		} else {
			menuItem.FindChild ("Button").FindChild ("Text").GetComponent<Text> ().text = "Create Menu";
			menuItem.FindChild ("Button").GetComponent<EditCreateMenuButton>().SetInfo (this, drinkMenu);
		}
	}
	
}
