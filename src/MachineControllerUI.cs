/*
 * Stored machine row. Place installs one unit into the active station or, when that machine type
 * is full, opens the replace screen with it; Sell refunds half the price. Both take one unit out
 * of storedMachines and reopen the stored machines screen when the group runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachineControllerUI : MonoBehaviour {
    private ManagerMenuController menuController;
    private Manager mng;
    public Manager.MachineGroup item;
    public int index;

    public void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        menuController = GameObject.Find("ManagerMenu").GetComponent<ManagerMenuController>();
    }

    public void Place() {
        StationConfig stationConfig = mng.activeStation.GetComponent<StationConfig>();

        // With the type full, a unit is taken from storage as soon as the replace screen opens,
        // before any replacement is chosen.
        if (stationConfig.MachineTypeFull(item.machine.machineType)) {
            mng.MachineReplaceScreen.GetComponent<MachineReplaceController>().Open(item.machine);

            mng.storedMachines[index].count--;

            transform.FindChild("Counter").FindChild("Text").GetComponent<Text>().text = mng.storedMachines[index].count.ToString();

            if (mng.storedMachines[index].count <= 0) {
                mng.storedMachines.RemoveAt(index);
                menuController.GoToScreen(Enumerators.managerScreen.StoredMachines);
            }
        } else {
            // When AddMachine returns false nothing changes: no unit is used and the menu is not
            // updated.
            bool added = stationConfig.AddMachine(item.machine, null);
            if (added) {
                mng.availableMachines.Add(item.machine);
                mng.storedMachines[index].count--;
                transform.FindChild("Counter").FindChild("Text").GetComponent<Text>().text = mng.storedMachines[index].count.ToString();

                if (mng.storedMachines[index].count <= 0) {
                    mng.storedMachines.RemoveAt(index);
                    menuController.GoToScreen(Enumerators.managerScreen.StoredMachines);
                }
                // The menu is refreshed because the set of available machines changed.
                mng.UpdateMenu();
            }
        }
    }

    public void Sell() {
        // The refund is half the price: a machine priced 300 returns 150.
        mng.AddMoney((item.machine.price * 0.5f));

        mng.storedMachines[index].count--;
        transform.FindChild("Counter").FindChild("Text").GetComponent<Text>().text = mng.storedMachines[index].count.ToString();

        if (mng.storedMachines[index].count <= 0) {
            mng.storedMachines.RemoveAt(index);
            menuController.GoToScreen(Enumerators.managerScreen.StoredMachines);
        }
    }
}
