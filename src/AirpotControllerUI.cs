/*
 * Drives one airpot slot's UI from its MachineController: each frame it refreshes the hover
 * tooltip, the cup count and one of three status icons. Button handlers flip the controller's
 * selection or action flag and hand the drop choice to the Manager through a confirmation message.
 */
using UnityEngine;
using UnityEngine.UI;

public class AirpotControllerUI : MonoBehaviour {
  public MachineController machine;
  public MachineController controller;
  public int index;
  public GameObject unselected;
  public GameObject selected;
  public GameObject used;
  public Text cups;

  Manager mng;
  public BrewingController brewingController;

  /// <summary>
  /// Set and cleared by the pointer enter and exit handlers; while true, Update redraws the tooltip
  /// at the mouse position every frame.
  /// </summary>
  bool over = false;

  void Start () {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
  }

  public void HideStatus () {
    unselected.SetActive (false);
    selected.SetActive (false);
    used.SetActive (false);
  }

  void Update () {
    if (controller != null) {
      if (over) {
        mng.tooltip.ShowTooltip (controller.type, (controller.airpotBean != null ? "<b>Bean</b> " + controller.airpotBean.name + "\n" : string.Empty) + "<b>COFFEES</b> " + controller.remainingCoffee + (controller.remainingCoffee > 0 ? "\n<b>Batch Quality</b> " + CommonHelpers.FreshQualifier(controller.freshness) : string.Empty), new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y), false, true);
      }

      // Shows remaining cups over machine capacity, e.g. 3 left in a 10-cup machine reads "3/10".
      cups.text = string.Format("{0}/{1}", controller.remainingCoffee, controller.activeMachine.capacity);

      // Priority is active, then selection, then neither; each icon is switched only when it isn't
      // already showing, so HideStatus doesn't run every frame.
      if (controller.active) {
        if (!used.activeInHierarchy){
          HideStatus ();
          used.SetActive (true);
        }
      } else if(controller.selection){
        if (!selected.activeInHierarchy) {
          HideStatus ();
          selected.SetActive (true);
        }
      } else if(!unselected.activeInHierarchy){
        HideStatus ();
        unselected.SetActive (true);
      }
    }
  }

  public void Used() {
      if(machine == null || machine.state != Enumerators.MachineState.Brewing){
        controller.action = true;
        // The message uses the plural only above one coffee; answering either way calls
        // DropCoffee, with true from the first callback and false from the second.
        mng.notificationMng.ShowMessage(10, "This container has " + (controller.remainingCoffee > 1 ? controller.remainingCoffee + " coffees, do you want to drop the coffee?" : controller.remainingCoffee + " coffee, do you want to drop the coffee?"),
          () => {
            mng.DropCoffee(true);
          },
          () => {
            mng.DropCoffee(false);
          },
          true
        );
      }

  }

  public void Selected () {
    controller.selection = false;
  }

  public void Unselected () {

    // Selecting needs beans left after the brew; otherwise only a notification is shown and the
    // selection stays as it was.
    if(brewingController.remainingBeansAfterBrew > 0){
      controller.selection = true;
      if(mng.onTutorial && mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 23) {
        mng.notificationMng.ClickPrimary();
      }
    } else {
      mng.iconNotificationsMng.StartNotification("Not enough coffee beans remaining to use this airpot.", null, true);
    }
  }

  public void PointerEnter () {
    over = true;
  }

  public void PointerExit () {
    over = false;
  }
}
