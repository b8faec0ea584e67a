/*
 * Builds a scrolling list of the manager's available food, with one 220-unit-tall slot per entry,
 * and hides itself when the game leaves the food screen. CreateItems sizes the panel to fit,
 * switches the scrollbar and empty-state text, then stacks slots from the top through CreateSlot.
 * Each frame, Update closes the panel once the active screen is no longer Food or after Close was
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodManagerController : MonoBehaviour {

	public GameObject itemsPanel;
	public GameObject foodItem;
	public Transform scrollbar;
	private Manager mng;

	private bool close;
	public CanvasGroup canvas;
	public GameObject emptyText;

	/// <summary>
	/// -1 means the panel's designed height has not been recorded yet; the first CreateItems
	/// records it so later resizes never shrink the panel below it.
	/// </summary>
	private float originalItemsPanelHeight = -1;

	void Start () 
	{
		GetManager ();
	}

	void GetManager()
	{
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	void Update () 
	{
		if (mng.activeScreen != Enumerators.overScreen.Food)
			Close ();

		if(close)
		{
			// The flag is cleared before deactivating so a reopened panel does not close again at
			// once.
			close = false;
			canvas.alpha = 0f;
			gameObject.SetActive(false);
			// Resets to None only if Food is still active, so a switch to another screen is not
			// overwritten.
			if(mng.activeScreen == Enumerators.overScreen.Food)
				mng.activeScreen = Enumerators.overScreen.None;
		}
	}

	public void CreateItems()
	{
		// CreateItems can run before Start, so the manager is fetched on demand.
		if (!mng)
			GetManager();

		if (originalItemsPanelHeight == -1f) {
			originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform> ().sizeDelta.y;
			scrollbar.GetComponent<Scrollbar> ().value = 1;
		}

		// Destroy takes effect at the end of the frame, so old slots disappear by the next frame
		// rather than immediately.
		foreach(Transform child in itemsPanel.transform)
			Destroy(child.gameObject);
		
		// Example: 3 foods need 660; a panel first measured at 500 grows to 660 and shows the
		// scrollbar, while 2 foods (440) leave it at 500 with no scrollbar.
		float wantedHeight = mng.availableFood.Count * 220;
		itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(wantedHeight, originalItemsPanelHeight));

		if (wantedHeight > originalItemsPanelHeight)
			scrollbar.gameObject.SetActive (true);
		else
			scrollbar.gameObject.SetActive (false);

		if (mng.availableFood.Count > 0) {
			emptyText.SetActive (false);
		} else {
			emptyText.SetActive (true);
		}

		float offset = 0;
		for(int i = 0; i < mng.availableFood.Count; i++)
		{
			CreateSlot(mng.availableFood[i], i, offset);
			offset += 220;
		}
	}

	void CreateSlot(Manager.Food food, int index, float offset)
	{
		GameObject item = Instantiate (foodItem);

		item.transform.FindChild ("Name").GetComponent<Text> ().text = food.name;
		item.transform.FindChild ("Description").GetComponent<Text> ().text = food.description;
		item.transform.FindChild ("Preview").GetComponent<Image> ().sprite = food.preview;

		item.GetComponent<FoodItemManagerControllerUI> ().food = food;

		item.transform.SetParent (itemsPanel.transform, false);
		// Pins the slot to the panel's top edge at the running offset with the same 220 height
		// used to size the panel.
		item.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 220);
	}

	public void Close()
	{
		close = true;
	}
}
