/*
 * Turns a buy button's option number into a coffee order for this card's bean, with the Manager
 * and supply menu found by name in Start. Each paid option queues a SupplyOrder holding a
 * CoffeeBatch of the bean, reports the count to mission tracking and shows an ordered
 * notification. Nothing is queued when RemoveMoney refuses the charge.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeanControllerUI : MonoBehaviour {
  Manager mng;
  SupplyScreenController supplyController;
  public Manager.Bean bean;

  public void Start () {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
    supplyController = GameObject.Find ("SupplyMenu").GetComponent<SupplyScreenController> ();
  }

  public void BuyCoffee (int option) {
    // Options 0 to 3 cost 2000, 4000, 6000 and 11000 for 1, 3, 5 and 10 batches; any other value
    // does nothing.
    switch (option) {
    case 0:
      if (mng.RemoveMoney (2000, true, Enumerators.PurchaseType.Supplies)) {
        mng.pendingSupplies.Add (new Manager.SupplyOrder (30f, new Manager.CoffeeBatch (1, bean, 100f)));
        // Only option 0 works during the tutorial; at message 1, conversation 17 it also advances
        // the tutorial and closes the supply menu.
        if (mng.onTutorial && mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 17) {
          mng.notificationMng.ClickPrimary ();
          supplyController.Close ();
        }
        mng.CheckIsMissionCompleted (Enumerators.ObjectiveType.OrderCoffeeBeans, 1, string.Empty);
        mng.iconNotificationsMng.StartNotification ("Ordered " + bean.name, bean.preview.texture);
      }
      break;
    case 1:
      if(!mng.onTutorial){
        if (mng.RemoveMoney (4000, true, Enumerators.PurchaseType.Supplies)) {
          mng.pendingSupplies.Add (new Manager.SupplyOrder (30f, new Manager.CoffeeBatch (3, bean, 100f)));
          mng.CheckIsMissionCompleted (Enumerators.ObjectiveType.OrderCoffeeBeans, 3, string.Empty);
          mng.iconNotificationsMng.StartNotification ("Ordered " + bean.name, bean.preview.texture);
        }
      }
      break;
    case 2:
      if(!mng.onTutorial){
        if (mng.RemoveMoney (6000, true, Enumerators.PurchaseType.Supplies)) {
          mng.pendingSupplies.Add (new Manager.SupplyOrder (30f, new Manager.CoffeeBatch (5, bean, 100f)));
          mng.CheckIsMissionCompleted (Enumerators.ObjectiveType.OrderCoffeeBeans, 5, string.Empty);
          mng.iconNotificationsMng.StartNotification ("Ordered " + bean.name, bean.preview.texture);
        }
      }
      break;
    case 3:
      if(!mng.onTutorial){
        if (mng.RemoveMoney (11000, true, Enumerators.PurchaseType.Supplies)) {
          mng.pendingSupplies.Add (new Manager.SupplyOrder (30f, new Manager.CoffeeBatch (10, bean, 100f)));
          mng.CheckIsMissionCompleted (Enumerators.ObjectiveType.OrderCoffeeBeans, 10, string.Empty);
          mng.iconNotificationsMng.StartNotification ("Ordered " + bean.name, bean.preview.texture);
        }
      }
      break;
    }
  }
}
