/*
 * Food crate purchase buttons. BuyFood maps an option to a price and a crate count and charges the
 * player through the Manager. Only when the charge succeeds does it queue a supply order, advance
 * the food-ordering mission and show a notification. The crate field is a template that each order
 * copies.
 */
using UnityEngine;

public class FoodControllerUI : MonoBehaviour {
    private Manager mng;
    private SupplyScreenController supplyController;
    public Manager.FoodCrate crate;
    
    public void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        supplyController = GameObject.Find("SupplyMenu").GetComponent<SupplyScreenController>();
    }

    public void BuyFood(int option) {
        // Options 0 to 3 cost 4000, 8000, 12000 and 22000 for 1, 3, 5 and 10 crates; any other
        // option does nothing.
        switch (option) {
            case 0:
            // When RemoveMoney returns false nothing is queued, counted or announced.
            if (mng.RemoveMoney(4000, true, Enumerators.PurchaseType.Supplies)) {

                    // A fresh FoodCrate is built from the template's fields, so SetFoodCrate
                    // changes only the order's copy and leaves the template as it was.
                    Manager.FoodCrate baseCrate = new Manager.FoodCrate(crate.name, crate.assetId, crate.description, crate.price, crate.preview, crate.quality, crate.servingsPerCrate);
                    baseCrate.SetFoodCrate(1, 100);

                    // The order joins the Manager's pending supplies, and the same crate count is
                    // passed as mission progress.
                    mng.pendingSupplies.Add(new Manager.SupplyOrder(30, baseCrate));
                    mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.OrderFood, 1);
                    mng.iconNotificationsMng.StartNotification("Ordered " + crate.name, crate.preview.texture);
            }
            break;
        case 1:
            if (mng.RemoveMoney(8000, true, Enumerators.PurchaseType.Supplies)) {

                    Manager.FoodCrate baseCrate = new Manager.FoodCrate(crate.name, crate.assetId, crate.description, crate.price, crate.preview, crate.quality, crate.servingsPerCrate);
                    baseCrate.SetFoodCrate(3, 100);

                    mng.pendingSupplies.Add(new Manager.SupplyOrder(30, baseCrate));
                    mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.OrderFood, 3);
                    mng.iconNotificationsMng.StartNotification("Ordered " + crate.name, crate.preview.texture);
            }
            break;
        case 2:
            if (mng.RemoveMoney(12000, true, Enumerators.PurchaseType.Supplies)) {

                    Manager.FoodCrate baseCrate = new Manager.FoodCrate(crate.name, crate.assetId, crate.description, crate.price, crate.preview, crate.quality, crate.servingsPerCrate);
                    baseCrate.SetFoodCrate(5, 100);

                    mng.pendingSupplies.Add(new Manager.SupplyOrder(30, baseCrate));
                    mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.OrderFood, 5);
                    mng.iconNotificationsMng.StartNotification("Ordered " + crate.name, crate.preview.texture);
            }
            break;
        case 3:
            if (mng.RemoveMoney(22000, true, Enumerators.PurchaseType.Supplies)) {

                Manager.FoodCrate baseCrate = new Manager.FoodCrate(crate.name, crate.assetId, crate.description, crate.price, crate.preview, crate.quality, crate.servingsPerCrate);
                baseCrate.SetFoodCrate(10, 100);

                mng.pendingSupplies.Add(new Manager.SupplyOrder(30, baseCrate));
                mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.OrderFood, 10);
                mng.iconNotificationsMng.StartNotification("Ordered " + crate.name, crate.preview.texture);
            }
            break;
        }
    }
}
