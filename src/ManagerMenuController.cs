/*
 * Routes the manager overlay between its sub-screens and keeps the overlay in step with the game's
 * active screen and tutorial state. GoToScreen hides every sub-controller, records the choice on
 * the manager, then activates one sub-controller and asks it to rebuild its content. Each frame,
 * Update hides the close button and locks every section toggle except the first while the tutorial
 * runs. It closes the overlay once the active screen is no longer Manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerMenuController : MonoBehaviour {

	public MenuAndSupplyController menuSupplyController;
	public TrendingMenuController trendingController;
	public ItemsMenuController itemsController;
	public MachinesMenuController machinesController;
	public ReportsMenuController reportsController;
	public MarketingMenuController marketingController;

	public Manager mng;

	public GameObject closeButton;

	private bool close;
	public CanvasGroup canvas;

	public Toggle[] sectionsButtons;
	/// <summary>
	/// The tutorial state last applied to the toggles, so they change only on a transition rather
	/// than every frame.
	/// </summary>
	private bool wasOnTutorial;

	private void HideSceens()
	{
		menuSupplyController.gameObject.SetActive (false);
		trendingController.gameObject.SetActive (false);
		itemsController.gameObject.SetActive (false);
		machinesController.gameObject.SetActive (false);
		reportsController.gameObject.SetActive (false);
		marketingController.gameObject.SetActive(false);
	}

	public void GoToScreen(Enumerators.managerScreen activeManagerScreen)
	{
		HideSceens ();
		// Stored on the manager so the selected sub-screen is remembered by the rest of the game.
		mng.activeManagerScreen = activeManagerScreen;

		switch (activeManagerScreen) {
		case Enumerators.managerScreen.MenuSupply:
			
			// The menu/supply view opens only when the remembered sub-screen is Drinks or Supply;
			// for any other value every sub-screen stays hidden.
			if (mng.activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Drinks) {
				menuSupplyController.gameObject.SetActive (true);
				menuSupplyController.GoToScreen (mng.activeManagerMenuScreen);
			} else if (mng.activeManagerMenuScreen == Enumerators.managerMenuSupplyScreen.Supply) {
				menuSupplyController.gameObject.SetActive (true);
				menuSupplyController.GoToScreen (mng.activeManagerMenuScreen);
			}
			break;
		case Enumerators.managerScreen.Trending:
			trendingController.gameObject.SetActive (true);
			trendingController.CreateItems ();

			break;
		case Enumerators.managerScreen.StoredItems:
			itemsController.gameObject.SetActive (true);
			itemsController.CreateItems ();

			break;
		case Enumerators.managerScreen.StoredMachines:
			machinesController.gameObject.SetActive (true);
			machinesController.CreateItems ();

			break;
		case Enumerators.managerScreen.Reports:
			reportsController.gameObject.SetActive (true);
			reportsController.CreateItems ();

			break;
		case Enumerators.managerScreen.Marketing:
			marketingController.gameObject.SetActive(true);
			marketingController.CreateItems (mng.activeManagerMarketingScreen);
			break;
		}
	}

	void DisableSectionsForTutorial()
	{
		if (mng.onTutorial) {
			if (!wasOnTutorial) {
				wasOnTutorial = true;
				// Starts at 1 so the first toggle stays usable during the tutorial.
				for (int i = 1; i < sectionsButtons.Length; i++) {
					sectionsButtons [i].interactable = false;
				}
			}
		} else {
			if (wasOnTutorial) {
				wasOnTutorial = false;
				// On leaving the tutorial the same toggles, from index 1 on, are re-enabled once.
				for (int i = 1; i < sectionsButtons.Length; i++) {
					sectionsButtons [i].interactable = true;
				}
			}
		}
	}

	void Update () 
	{
		if (mng.onTutorial) {
			if (closeButton.activeInHierarchy) {
				closeButton.SetActive (false);
			}
		} else {
			if (!closeButton.activeInHierarchy) {
				closeButton.SetActive (true);
			}
		}
		DisableSectionsForTutorial ();

		if (mng.activeScreen != Enumerators.overScreen.Manager)
			Close ();
		
		if(close)
		{
			close = false;
			canvas.alpha = 0f;
			gameObject.SetActive(false);
			// Resets to None only if Manager is still the active screen, so a switch elsewhere is
			// kept.
			if(mng.activeScreen == Enumerators.overScreen.Manager)
				mng.activeScreen = Enumerators.overScreen.None;
		}
	}

	public void Close()
	{
		close = true;
	}

	public void CloseButtonClick()
	{
		// The close button does not set the close flag itself; it asks the store to activate its
		// tabs.
		mng.storeRef.ActivateTabs ();	
	}
}
