/*
 * Switches between the drinks and supply parts of the manager's menu section. GoToScreen hides
 * both, then activates the requested one and has it refresh: ShowScreen for drinks and CreateItems
 * for supply. Any other value leaves both hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAndSupplyController : MonoBehaviour {

	public DrinksMenuController drinksController;
	public SupplyMenuController supplyController;

	private void HideSceens()
	{
		drinksController.gameObject.SetActive (false);
		supplyController.gameObject.SetActive (false);
	}

	public void GoToScreen(Enumerators.managerMenuSupplyScreen activeManagerMenuScreen)
	{
		HideSceens ();
		switch (activeManagerMenuScreen) {
		case Enumerators.managerMenuSupplyScreen.Drinks:
			drinksController.gameObject.SetActive (true);
			drinksController.ShowScreen ();
			break;
		case Enumerators.managerMenuSupplyScreen.Supply:
			supplyController.gameObject.SetActive (true);
			supplyController.CreateItems ();
			break;
		}
	}
}
