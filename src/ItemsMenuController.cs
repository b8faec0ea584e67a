/*
 * Lists the manager's stored items as 210-unit-tall slots that show name, description, count and a
 * generated preview. CreateItems clears the old slots, shows the "Empty Text" child of itemsGroup
 * only when nothing is stored, and sizes the panel to the larger of count × 210 and its original
 * height. The scrollbar appears only on overflow. Each slot also receives its item group and list
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsMenuController : MonoBehaviour {

	public GameObject itemsPanel;
	public GameObject itemSlotPrefab;
	public Transform itemsGroup;
	public Transform scrollbar;
	private Manager mng;
	/// <summary>
	/// -1 means the panel's designed height has not been recorded; the first CreateItems call
	/// records it.
	/// </summary>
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
			GetManager();

		if (originalItemsPanelHeight == -1f) 
			originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform> ().sizeDelta.y;		
		
		foreach(Transform child in itemsPanel.transform)
			Destroy(child.gameObject);

		if (mng.storedItems.Count > 0)
			itemsGroup.FindChild ("Empty Text").gameObject.SetActive (false);
		else
			itemsGroup.FindChild ("Empty Text").gameObject.SetActive (true);

		// Example: 5 stored groups give 1050, so a panel first measured at 800 becomes 1050 tall
		// and scrolls.
		float wantedHeight = mng.storedItems.Count * 210;
		itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(wantedHeight, originalItemsPanelHeight));

		if (wantedHeight > originalItemsPanelHeight) {
			scrollbar.gameObject.SetActive (true);
			scrollbar.GetComponent<Scrollbar> ().value = 1;
		} else
			scrollbar.gameObject.SetActive (false);

		float offset = 0;
		for(int i = 0; i < mng.storedItems.Count; i++)
		{
			CreateSlot(mng.storedItems[i], i, offset);
			offset += 210;
		}
	}

	void CreateSlot(Manager.ItemGroup item, int index, float offset)
	{
		GameObject itemObj = Instantiate (itemSlotPrefab);
		
		itemObj.GetComponent<ItemControllerUI> ().itemGroup = item;
		// The index is the group's position in mng.storedItems when the list was built; it stays
		// that value until CreateItems runs again.
		itemObj.GetComponent<ItemControllerUI> ().index = index;
		itemObj.transform.FindChild ("Name").GetComponent<Text> ().text = item.item.name;
		itemObj.transform.FindChild ("Description").GetComponent<Text> ().text = item.item.description;
		itemObj.transform.FindChild ("Counter").FindChild ("Text").GetComponent<Text> ().text = item.count.ToString ();
		// The preview sprite is produced from the item's assetId by AssetManager rather than read
		// from the item.
		itemObj.transform.FindChild ("Preview").GetComponent<Image> ().sprite = AssetManager.CreatePreview(item.item.assetId);

		itemObj.transform.SetParent (itemsPanel.transform, false);
		itemObj.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 210);
	}
}
