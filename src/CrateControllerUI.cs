/*
 * Renders one food crate card in the supply menu: Update shows freshness, preview icons, servings
 * and whether the crate is in use, while the buttons toggle or delete the entry of the Manager's
 * foodOrders list at this card's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrateControllerUI : MonoBehaviour {
  ManagerMenuController menuController;
  Manager mng;
  public Manager.FoodCrate crate;
  public int index;
  public GameObject use;
  public Text fresh;
  public RectTransform arrow;
  public Transform previews;
  public Text plus;
  public Text quantity;
  public GameObject assign;
  public GameObject remove;

  public void Start () {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
    menuController = GameObject.Find ("ManagerMenu").GetComponent<ManagerMenuController> ();
  }

  void Update () {
    if (crate != null) {
      // An active crate offers remove and an inactive one assign; each pair is switched only when
      // the wanted button is hidden.
      if (crate.active) {
        use.SetActive (true);
        if (!remove.activeInHierarchy) {
          assign.SetActive (false);
          remove.SetActive (true);
        }
      } else {
        use.SetActive (false);
        if (!assign.activeInHierarchy) {
          assign.SetActive (true);
          remove.SetActive (false);
        }
      }

      if (crate.freshness >= 60f) {
        fresh.text = "Fresh";
      } else if (crate.freshness >= 30f){
        fresh.text = "OK";
      } else {
        fresh.text = "OLD";
      }

      // Same scale as batch cards: arrow x is twice the freshness.
      arrow.anchoredPosition = new Vector2 (crate.freshness * 2, -41);

      for (int i = 0; i < 5; i++) {
        if (i >= crate.quantity) {
          previews.FindChild ("Preview" + i).gameObject.SetActive (false);
        } else {
          previews.FindChild ("Preview" + i).gameObject.SetActive (true);
        }
      }

      if (crate.quantity > 5) {
        plus.text = "+" + (crate.quantity - 5).ToString ();
      } else {
        plus.text = string.Empty;
      }

      quantity.text = "(" + crate.servings + ")";
    }
  }

  public void Use () {
    // Clearing every order first leaves this crate as the only active one.
    for (int i = 0; i < mng.foodOrders.Count; i++) {
      mng.foodOrders [i].active = false;
    }

    mng.foodOrders [index].active = true;
  }

  public void DontUse () {
    mng.foodOrders [index].active = false;
  }

  public void Remove () {
    // Removes by position, so index must match this crate's place in foodOrders.
    mng.foodOrders.RemoveAt (index);
    menuController.GetComponent<ManagerMenuController> ().GoToScreen (Enumerators.managerScreen.MenuSupply);
  }
}
