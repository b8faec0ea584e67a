/*
 * Runs when an animator leaves the state this behaviour is attached to, and closes whatever that
 * exit belongs to. A CloseDialog on the animated object takes priority: it is closed and the
 * manager screens are left alone. Otherwise the scene's Manager object is found by name, and its
 * activeScreen picks which menu object to find by name and close. Screens without a case are
 * ignored.
 */
using UnityEngine;

public class CloseManagerMenu : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject manager = GameObject.Find("Manager");
        Manager mng = null;
        var closeDialog = animator.transform.GetComponent<CloseDialog>();
        // The early return means a dialog exit never also closes the active manager screen.
        if (closeDialog != null)
        {
            closeDialog.Close();
            Debug.Log("ExitAnim");
            return;
        }
        if (manager)
        {
            mng = manager.GetComponent<Manager>();
        }

        // Unity's bool check on mng is false when the Manager object or its component is missing,
        // so nothing closes in that case.
        if (mng)
        {
            switch (mng.activeScreen)
            {
                case Enumerators.overScreen.Manager:
                    // GameObject.Find only sees active objects, so the named menu must be active
                    // here or GetComponent is called on null and throws.
                    GameObject.Find("ManagerMenu").GetComponent<ManagerMenuController>().Close();
                    break;
                // Supply and SupplyFood share the same SupplyMenu controller.
                case Enumerators.overScreen.Supply:
                case Enumerators.overScreen.SupplyFood:
                    GameObject.Find("SupplyMenu").GetComponent<SupplyScreenController>().Close();
                    break;
                case Enumerators.overScreen.AssignMachines:
                    GameObject.Find("AssignMachinesMenu").GetComponent<AssignMachineController>().Close();
                    break;
                case Enumerators.overScreen.Workstation:
                    GameObject.Find("Workstation").GetComponent<WorkstationController>().Close();
                    break;
                case Enumerators.overScreen.Brewing:
                    GameObject.Find("BrewerMenu").GetComponent<BrewingController>().Close();
                    break;
                case Enumerators.overScreen.Name:
                    GameObject.Find("NameLogo").GetComponent<NameLogoController>().Close();
                    break;
                case Enumerators.overScreen.Happiness:
                    GameObject.Find("EmotionsMenu").GetComponent<EmotionsController>().Close();
                    break;
                case Enumerators.overScreen.Food:
                    GameObject.Find("FoodManagerMenu").GetComponent<FoodManagerController>().Close();
                    break;
                case Enumerators.overScreen.AddDrinks:
                    GameObject.Find("AddDrinksMenu").GetComponent<AddDrinksController>().Close();
                    break;
                default:
                    break;
            }
        }
    }
}
