/*
 * Button handlers that open each manager sub-screen through the menu controller. During the
 * tutorial only the menu/supply handler acts. Every other handler does nothing while
 * mng.onTutorial is true, matching the toggles that ManagerMenuController disables.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerSectionController : MonoBehaviour {
	
	public ManagerMenuController menuController;

	public void ShowMenu()
	{
		menuController.GoToScreen (Enumerators.managerScreen.MenuSupply);
	}
	
	public void ShowTrending()
	{
		if (!menuController.mng.onTutorial) {
			menuController.GoToScreen (Enumerators.managerScreen.Trending);
		}
	}

	public void ShowItems()
	{
		if (!menuController.mng.onTutorial) {
			menuController.GoToScreen (Enumerators.managerScreen.StoredItems);
		}
	}

	public void ShowMachines()
	{
		if (!menuController.mng.onTutorial) {
			menuController.GoToScreen (Enumerators.managerScreen.StoredMachines);
		}
	}

	public void ShowReports()
	{
		if (!menuController.mng.onTutorial) {
			menuController.GoToScreen (Enumerators.managerScreen.Reports);
		}
	}

	public void ShowMarketing()
	{
		if (!menuController.mng.onTutorial) {
			menuController.GoToScreen (Enumerators.managerScreen.Marketing);
		}
	}
}
