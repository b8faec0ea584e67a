using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Lists the beans that can be bought as a single column of 220-pixel slots.
/// </summary>
public class BeanSupplyController : MonoBehaviour {

	public GameObject itemsPanel; //Panel that contains the items slots
	public GameObject beanSlotPrefab; //Slot prefab
	
	public Transform scrollbar; //Scrollbar reference

	private Manager mng; //Shortcut to the Main Manager instance
	private float originalItemsPanelHeight = -1; //This is used to restore the original panel height when deleting items

	// Use this for initialization
	void Start () {
		GetManager ();
	}

	void GetManager(){
		mng = GameObject.Find ("Manager").GetComponent <Manager>();
	}

	public void CreateItems() {

		if(!mng)
			GetManager ();

		//This is used for restoring the panel original size;
		if(originalItemsPanelHeight == -1) originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;

		//Deletes all object to prevent adding repeated ones
		foreach (Transform child in itemsPanel.transform) {
			// Removal is deferred to the end of the frame.
			GameObject.Destroy(child.gameObject); 
		}

		// One 220-pixel row per bean: 4 beans need 880 pixels, and the panel keeps its original
		// height if that is taller.
		float panelPixels = mng.availableBeans.Count * 220;
		itemsPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 (itemsPanel.GetComponent<RectTransform> ().sizeDelta.x, Mathf.Max(panelPixels,originalItemsPanelHeight));
		if (panelPixels > originalItemsPanelHeight) {
			scrollbar.gameObject.SetActive (true);
			scrollbar.gameObject.GetComponent<Scrollbar>().value = 1;
		} else {
			scrollbar.gameObject.SetActive (false);
		}

		float offset = 0;
		for (int i = 0; i < mng.availableBeans.Count; i++) {
			CreateSlot( mng.availableBeans[i], i, offset);
			offset += 220;
		}
	}

	void CreateSlot(Manager.Bean bean, int index, float offset){
		//Slot gameobject creation
		GameObject newSlot = Instantiate (beanSlotPrefab);
		
		//Creates the slot that meets the passed information
		newSlot.GetComponent<BeanControllerUI>().bean = bean;
	
		//Text Filling
		newSlot.transform.FindChild ("Name").GetComponent<Text> ().text = bean.name;
		newSlot.transform.FindChild ("Description").GetComponent<Text> ().text = bean.description;
		newSlot.transform.FindChild ("Preview").GetComponent<Image> ().sprite = bean.preview;

		// Roast is matched as exact text; any other value leaves every roast marker hidden.
		switch (bean.roast) {
		case "Blonde" :
			newSlot.transform.FindChild ("Blonde").gameObject.SetActive(true);
			break;
		case "Medium" :
			newSlot.transform.FindChild ("Medium").gameObject.SetActive(true);
			break;
		case "Dark" :
			newSlot.transform.FindChild ("Dark").gameObject.SetActive(true);
			break;
		}

		//Adds the object to the panel keeping its local coordinates
		newSlot.transform.SetParent (itemsPanel.transform, false);
		// Pins the slot to the top edge at the running offset with a fixed 220 height, matching
		// the step used for the panel size.
		newSlot.GetComponent<RectTransform> ().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, offset, 220);
	}
}
