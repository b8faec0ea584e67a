/*
 * Lists the manager's stored machines as 210-unit-tall slots, using the same clear, resize and
 * stack steps as the stored-items menu. Besides name, description, count and preview, each slot
 * shows how many slots of that machine's type remain free on the currently active station. That
 * text uses singular or plural wording. If there is no active station, or it has no StationConfig,
 * the text reads "0 available slots".
 */
using UnityEngine;
using UnityEngine.UI;

public class MachinesMenuController : MonoBehaviour {

	public GameObject itemsPanel;
	public GameObject itemSlotPrefab;
	public Transform itemsGroup;
	public Transform scrollbar;
	private Manager mng;
	private float originalItemsPanelHeight = -1f;

	void Start () 
	{
		GetManager ();
	}

	void GetManager()
	{
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	public void CreateItems()
	{
		if (!mng)
			GetManager ();

		if (originalItemsPanelHeight == -1f) 
			originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform> ().sizeDelta.y;		
		
		foreach(Transform child in itemsPanel.transform)
			Destroy(child.gameObject);

		if (mng.storedMachines.Count > 0)
			itemsGroup.FindChild ("Empty Text").gameObject.SetActive (false);
		else
			itemsGroup.FindChild ("Empty Text").gameObject.SetActive (true);


		// Example: 4 machines need 840; a panel first measured larger than that keeps its size and
		// hides the scrollbar.
		float wantedHeight = mng.storedMachines.Count * 210;
		itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(wantedHeight, originalItemsPanelHeight));

		if (wantedHeight > originalItemsPanelHeight) {
			scrollbar.gameObject.SetActive (true);
			scrollbar.GetComponent<Scrollbar> ().value = 1;
		} else
			scrollbar.gameObject.SetActive (false);

		float offset = 0;
		for(int i = 0; i < mng.storedMachines.Count; i++)
		{
			CreateSlot(mng.storedMachines[i], i, offset);
			offset += 210;
		}
		
	}

	void CreateSlot(Manager.MachineGroup item, int index, float offset)
	{
		GameObject itemObj = Instantiate (itemSlotPrefab);
		
		itemObj.GetComponent<MachineControllerUI> ().item = item;
		// The index is the machine group's position in mng.storedMachines at build time.
		itemObj.GetComponent<MachineControllerUI> ().index = index;

		// The station is looked up again for every slot, so each slot reflects the station active
		// while the list is built.
		StationConfig stationCfg = null;
		if (mng.activeStation != null) {
			stationCfg = mng.activeStation.GetComponent<StationConfig> ();
		}

		// This default is shown whenever no StationConfig is found.
		string stationReq = "0 available slots";
		if (stationCfg != null) {
			
			// Example: a remaining count of 1 reads "1 available slot", 3 reads "3 available
			// slots", and 0 reads "0 available slots".
			int availableSlot = stationCfg.GetRemainingSlots (item.machine.machineType);
			if (availableSlot == 1) {
				stationReq = "1 available slot";
			} else {
				stationReq = availableSlot + " available slots";
			}
		}

		itemObj.transform.FindChild ("Name").GetComponent<Text> ().text = item.machine.name;
		itemObj.transform.FindChild ("Description").GetComponent<Text> ().text = item.machine.description;
		itemObj.transform.FindChild ("Requirements").GetComponent<Text> ().text = stationReq;
		itemObj.transform.FindChild ("Counter").FindChild ("Text").GetComponent<Text> ().text = item.count.ToString ();
		itemObj.transform.FindChild ("Preview").GetComponent<Image> ().sprite = AssetManager.CreatePreview(item.machine.assetId);

		itemObj.transform.SetParent (itemsPanel.transform, false);
		itemObj.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 210);
	}
}
