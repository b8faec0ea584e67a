/*
 * Renders one coffee batch card in the supply menu and offers assigning it to machines or
 * discarding it. Update reads the batch each frame for its in-use state, freshness label and
 * arrow, preview icons and cup count. Assign opens the Manager's assign screen on this batch, and
 * Remove deletes it by this card's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatchControllerUI : MonoBehaviour {
  ManagerMenuController menuController;
  Manager mng;
  public Manager.CoffeeBatch batch;
  public int index;
  public GameObject use;
  public Text fresh;
  public RectTransform arrow;
  public Transform previews;
  public Text plus;
  public Text quantity;

  public void Start () {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
    menuController = GameObject.Find ("ManagerMenu").GetComponent<ManagerMenuController> ();
  }

  void Update () {
    if (batch != null) {
      if (batch.brewer > 0 || batch.espresso > 0) {
        use.SetActive (true);
      } else {
        use.SetActive (false);
      }

      // Freshness of 60 and up reads Fresh, 30 to under 60 reads OK, lower reads OLD; the arrow
      // sits at twice the value, e.g. 45 gives OK at x 90.
      if (batch.freshness >= 60f) {
        fresh.text = "Fresh";
      } else if (batch.freshness >= 30f){
        fresh.text = "OK";
      } else {
        fresh.text = "OLD";
      }

      arrow.anchoredPosition = new Vector2 (batch.freshness * 2, -41);

      // Children Preview0 to Preview4 show one per unit of quantity; e.g. quantity 7 shows all
      // five and the plus label reads "+2".
      for (int i = 0; i < 5; i++) {
        if (i >= batch.quantity) {
          previews.FindChild ("Preview" + i).gameObject.SetActive (false);
        } else {
          previews.FindChild ("Preview" + i).gameObject.SetActive (true);
        }
      }

      if (batch.quantity > 5) {
        plus.text = "+" + (batch.quantity - 5).ToString ();
      } else {
        plus.text = string.Empty;
      }

      quantity.text = "(" + batch.cups + ")";
    }
  }

  public void Assign () {
    mng.activeScreen = Enumerators.overScreen.AssignMachines;
    mng.assignScreen.SetActive (true);
    mng.assignScreen.GetComponent<AssignMachineController> ().activeScreenBean = batch;
    mng.assignScreen.GetComponent<AssignMachineController> ().CreateItems ();
    if(mng.onTutorial && mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 19) {
      mng.notificationMng.ClickPrimary();
    }
  }

  public void Remove () {
    if(!mng.onTutorial){
      if (mng.stationConfig) {
        for (int i = 0; i < mng.stationConfig.brewerControllers.Count; i++) {
          if (mng.stationConfig.brewerControllers [i].activeBean == batch) {
            mng.stationConfig.brewerControllers [i].activeBean = null;
          }
        }
      }
      // Both lists are cut at the same index so batchesReferences stays aligned with
      // availableBatches.
      mng.availableBatches.RemoveAt (index);
      mng.batchesReferences.RemoveAt (index);
      menuController.GetComponent<ManagerMenuController> ().GoToScreen (Enumerators.managerScreen.MenuSupply);
    }
  }
}
