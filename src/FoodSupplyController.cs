/*
 * Fills a scrolling panel with one slot per food crate the manager has available, each 220 units
 * tall and stacked from the top. The panel is sized to the larger of the total slot height and its
 * first-recorded height. The scrollbar is shown and set to value 1 only when the content
 * overflows.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodSupplyController : MonoBehaviour {

	public GameObject itemsPanel;
	public GameObject beanSlotPrefab;
	public Transform scrollbar;

	private Manager mng;
	/// <summary>
	/// -1 means not yet recorded; the first CreateItems call stores the panel's designed height
	/// here.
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

		float wantedHeight = mng.availableFoodCrates.Count * 220;
		itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(wantedHeight, originalItemsPanelHeight));

		if (wantedHeight > originalItemsPanelHeight) {
			scrollbar.gameObject.SetActive (true);
			// Reset on every overflowing rebuild, whereas FoodManagerController sets it only on
			// its first build.
			scrollbar.GetComponent<Scrollbar> ().value = 1;
		} else
			scrollbar.gameObject.SetActive (false);

		float offset = 0;
		for(int i = 0; i < mng.availableFoodCrates.Count; i++)
		{
			CreateSlot(mng.availableFoodCrates[i], i, offset);
			offset += 220;
		}
	}

	void CreateSlot(Manager.FoodCrate crate, int index, float offset)
	{
		GameObject item = Instantiate (beanSlotPrefab);

		item.GetComponent<FoodControllerUI> ().crate = crate;

		item.transform.FindChild ("Name").GetComponent<Text> ().text = crate.name;
		item.transform.FindChild ("Description").GetComponent<Text> ().text = crate.description;
		item.transform.FindChild ("Preview").GetComponent<Image> ().sprite = crate.preview;

		item.transform.SetParent (itemsPanel.transform, false);
		// The offset grows by 220 per crate in CreateItems, so the third crate sits 440 below the
		// top.
		item.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 220);
	}
}
