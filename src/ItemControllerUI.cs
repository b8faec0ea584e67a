/*
 * Stored item row. Place takes one unit out of the Manager's storedItems and spawns it in the
 * scene in edit mode, asking first when a station would replace the existing one. Sell refunds
 * part of the price and removes one unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemControllerUI : MonoBehaviour {
    private ManagerMenuController menuController;
    private Manager mng;
    public Manager.ItemGroup itemGroup;
    public int index;

    public void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        menuController = GameObject.Find("ManagerMenu").GetComponent<ManagerMenuController>();
    }

    public void Place(bool replace) {
        // Placing a station over an existing one needs confirmation; the message also warns when
        // active employees exceed the new station's employee slots, and confirming calls Place
        // again with replace set.
        if (itemGroup.item.type == "station" && mng.activeStation != null && !replace) {
            mng.notificationMng.ShowMessage(10, mng.employeeMng.GetActiveEmployees() > itemGroup.item.employeeSlots ?
                "You have more employees than the supported by this workstation, remaining employees will be unassigned, do you want to replace it?" :
                "There is already a working station in your Coffee Shop, do you want to replace it?", () => {
                Place(true);
            }, () => {
            }, true);
        } else {
            // The prefab is loaded from Resources by assetId; x and z are fixed spawn coordinates,
            // while y keeps the prefab's height.
            GameObject i = Object.Instantiate(Resources.Load(itemGroup.item.assetId, typeof(GameObject))) as GameObject;
            i.transform.position = new Vector3(2.84f, i.transform.position.y, 1.53f);
            if (itemGroup.item.type == "station") {
                if (mng.activeStation != null && replace) {
                    mng.ReplaceStation(i);
                } else {
                    mng.SetStation(i.transform);
                }
            }
            DragObject dg = i.GetComponentInChildren<DragObject>();
            dg.itemRef = itemGroup.item;
            // The object is grabbed at once so the player drags it into place; it joins the
            // Manager's tables only when its slot's grid is a Table grid.
            dg.Grab(true);
            if (dg.parentSlot.GetComponent<GridConfig>().type == Grid.GridType.Table) {
                mng.tables.Add(i);
            }
            // Switches the scene to edit mode: the store is hidden, every EditShader gets its edit
            // look, the camera background changes and the game pauses.
            mng.storeRef.Hide();
            EditShader[] shaders = Object.FindObjectsOfType<EditShader>();
            for (int j = 0; j < shaders.Length; j++) { shaders[j].SetEditShader(); }
            mng.gameCamera.backgroundColor = new Color(15f / 255f, 28f / 255, 156f / 255f);
            mng.activeScreen = Enumerators.overScreen.Edit;
            mng.Pause();

            // One unit leaves storage, and the group is removed once its count reaches zero.
            mng.storedItems[index].count--;

            if (mng.storedItems[index].count <= 0) {
                mng.storedItems.RemoveAt(index);
            }
        }
    }

    public void Sell() {
        // The refund is 70% of the price, so an item priced 100 returns 70.
        mng.AddMoney((itemGroup.item.price * 0.7f));

        mng.storedItems[index].count--;
        transform.FindChild("Counter").FindChild("Text").GetComponent<Text>().text = mng.storedItems[index].count.ToString();

        if (mng.storedItems[index].count <= 0) {
            // After removal this row's index no longer points at its group, so the stored items
            // screen is reopened.
            mng.storedItems.RemoveAt(index);
            menuController.GoToScreen(Enumerators.managerScreen.StoredItems);
        }
    }
}
