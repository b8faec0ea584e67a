/*
 * Shows the marketing campaigns of one tier at a time as a horizontal carousel. CreateItems resets
 * the carousel, clears old slots, and then either shows a level-lock message or lays out the
 * tier's campaigns 600 units apart, starting at x=73. NextItem and PrevItem pick the neighbouring
 * slot with wraparound, place it just off one side and set moveDirection. Update then slides the
 * new and previous slots together with eased speed until the new one reaches x=73. Next and Prev
 * calls are ignored while a slide is running.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MarketingMenuController : MonoBehaviour {

	public GameObject itemsPanel;
	public GameObject itemSlotPrefab;
	public Transform itemsGroup;
	public GameObject emptyText;

	private Manager mng;
	/// <summary>
	/// Index in activeItems of the slot being brought to x=73.
	/// </summary>
	private int activeIdx;
	/// <summary>
	/// The slot shown before the last Next/Prev; it moves alongside the new one during a slide.
	/// </summary>
	private int lastItem;
	private List<RectTransform> activeItems;
	/// <summary>
	/// Easing phase in radians from 0 to 1.570796, read through Mathf.Sin to set slide speed.
	/// </summary>
	float sin;
	/// <summary>
	/// -1 slides left, 1 slides right, 0 means idle.
	/// </summary>
	int moveDirection;

	void Start () 
	{
		GetManager ();
	}

	void GetManager()
	{
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	public void CreateItems (Enumerators.managerMarketingScreen tab)
	{
		if (!mng)
			GetManager ();

		emptyText.SetActive (false);
		mng.activeManagerMarketingScreen = tab;
		moveDirection = 0;
		activeItems = new List<RectTransform> ();
		activeIdx = 0;

		if (!mng)
			GetManager();

		foreach (Transform child in itemsPanel.transform)
			Destroy(child.gameObject);
		
		switch (tab) {
		case Enumerators.managerMarketingScreen.Basic:
			// Each threshold is one below the level named in its message; for example,
			// currentLevel 1 unlocks Basic, and the locked text names Level 2.
			if (mng.currentLevel < 1) {
				itemsGroup.gameObject.SetActive (false);
				emptyText.GetComponent<Text> ().text = "You haven't unlocked Basic Marketing. Level 2 required.";
				emptyText.SetActive (true);
			} else {
				itemsGroup.gameObject.SetActive (true);
				CreateItemsTab (mng.basicMarketing);
			}
			break;
		case Enumerators.managerMarketingScreen.Intermediate:
			if (mng.currentLevel < 3) {
				itemsGroup.gameObject.SetActive (false);
				emptyText.GetComponent<Text> ().text = "You haven't unlocked Intermediate Marketing. Level 4 required.";
				emptyText.SetActive (true);
			} else {
				itemsGroup.gameObject.SetActive (true);
				CreateItemsTab (mng.intermediateMarketing);
			}
			break;
		case Enumerators.managerMarketingScreen.Advanced:
			if (mng.currentLevel < 5) {
				itemsGroup.gameObject.SetActive (false);
				emptyText.GetComponent<Text> ().text = "You haven't unlocked Advanced Marketing. Level 6 required.";
				emptyText.SetActive (true);
			} else {
				itemsGroup.gameObject.SetActive (true);
				CreateItemsTab (mng.advancedMarketing);
			}
			break;
		}	
	}

	void CreateItemsTab(List<Manager.MarketingCampaign> items)
	{
		// The first slot starts at x=73 and each next one is 600 further right, each 500 wide, so
		// the third sits at 1273.
		float offset = 73;
		for(int i = 0; i < items.Count; i++)
		{
			CreateSlot(items[i], i, offset);
			offset += 600;
		}
	}

	void CreateSlot(Manager.MarketingCampaign item, int index, float offset)
	{
		GameObject itemObj = Instantiate (itemSlotPrefab);
		
		itemObj.GetComponent<MarketingControllerUI> ().item = item;
		itemObj.GetComponent<MarketingControllerUI> ().index = index;
		itemObj.transform.FindChild("Header").FindChild ("Name").GetComponent<Text> ().text = item.name;
		itemObj.transform.FindChild ("Preview").GetComponent<Image> ().sprite = AssetManager.CreatePreview(item.name);

		// Active campaigns show the Active marker; inactive ones show the Action button labelled
		// with "$" and the cost.
		if (item.active) {
			itemObj.transform.FindChild ("Header").FindChild ("Active").gameObject.SetActive (true);
			itemObj.transform.FindChild ("Header").FindChild ("Action").gameObject.SetActive (false);
		} else {
			itemObj.transform.FindChild ("Header").FindChild ("Active").gameObject.SetActive (false);
			GameObject purchaseButton = itemObj.transform.FindChild ("Header").FindChild ("Action").gameObject;
			purchaseButton.SetActive (true);
			purchaseButton.transform.FindChild ("Text").GetComponent<Text> ().text = "$" + item.cost.ToString ();
		}

		itemObj.transform.SetParent (itemsPanel.transform, false);
		// activeItems follows the campaign order, which is what activeIdx and lastItem index into.
		activeItems.Add (itemObj.GetComponent<RectTransform> ());
		activeItems [activeItems.Count - 1].SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, offset, 500);
	}

	public void Update()
	{
		if (moveDirection != 0) {
			// The phase grows by 4 per second and stops at π/2 after about 0.39 s, so speed ramps
			// from 0 up to 1000 units per second.
			sin = Mathf.Clamp (sin + Time.deltaTime * 4f, 0f, 1.570796f);
			Debug.Log (sin);
			// The step is this frame's eased speed capped at the distance left to x=73, so the
			// slot lands exactly; moveDirection gives the sign. Example: 200 left with sin ≈ 0.72
			// at 1/60 s gives about 12 units.
			float moveAmount = Mathf.Min (Mathf.Abs (activeItems [activeIdx].anchoredPosition.x - 73), 1000 * Mathf.Sin(sin) * Time.deltaTime) * moveDirection;

			activeItems [activeIdx].anchoredPosition = new Vector2 (activeItems [activeIdx].anchoredPosition.x + moveAmount , activeItems[activeIdx].anchoredPosition.y);
			// Both slots shift by the same amount so the old one leaves as the new one enters;
			// with one campaign they are the same slot and move only once.
			if (lastItem != activeIdx)
				activeItems [lastItem].anchoredPosition = new Vector2 (activeItems [lastItem].anchoredPosition.x + moveAmount , activeItems[lastItem].anchoredPosition.y);

			// Stops when the new slot reaches or passes x=73 from its direction of travel.
			if (moveDirection > 0 && activeItems [activeIdx].anchoredPosition.x >= 73 || moveDirection < 0 && activeItems [activeIdx].anchoredPosition.x <= 73)
				moveDirection = 0;
		}	
	}

	public void ShowBasic()
	{
		CreateItems (Enumerators.managerMarketingScreen.Basic);
	}

	public void ShowIntermediate()
	{
		CreateItems (Enumerators.managerMarketingScreen.Intermediate);
	}

	public void ShowAdvanced()
	{
		CreateItems (Enumerators.managerMarketingScreen.Advanced);
	}

	public void NextItem()
	{
		if (moveDirection == 0) {
			sin = 0;
			lastItem = activeIdx;

			// Wraps from the last campaign back to the first.
			if (activeIdx < activeItems.Count - 1)
				activeIdx += 1;
			else
				activeIdx = 0;
		
			// The incoming slot starts at 673, 600 right of the resting x of 73, and slides left.
			activeItems [activeIdx].anchoredPosition = new Vector2 (673, activeItems[activeIdx].anchoredPosition.y);
			moveDirection = -1;
		}
	}

	public void PrevItem()
	{
		if (moveDirection == 0) {
			sin = 0;
			lastItem = activeIdx;

			// Wraps from the first campaign to the last.
			if (activeIdx > 0)
				activeIdx -= 1;
			else
				activeIdx = activeItems.Count - 1;
		
			// The incoming slot starts at -527, 600 left of 73, and slides right.
			activeItems [activeIdx].anchoredPosition = new Vector2 (-527, activeItems[activeIdx].anchoredPosition.y);
			moveDirection = 1;
		}
	}
}
