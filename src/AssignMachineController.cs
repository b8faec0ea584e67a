using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Lists every brewer in the station as a two-column grid of slots and closes itself once its
/// coffee batch is gone or another screen takes over.
/// </summary>
public class AssignMachineController : MonoBehaviour {

	public GameObject itemsPanel; //Panel that contains the item slots
	public GameObject machineSlotPrefab; //Slot prefab
	public GameObject closeButton; //Close button
	public GameObject noMachines; //Game object shown when there are no machines

	public Transform scrollbar; //Scrollbar reference
	
	private Manager mng; //Shortcut to the Main Manager instance
	private float originalItemsPanelHeight = -1; //This is used to restore the original panel height when deleting items

	private bool close = false; //Controls when the canvas will disappear
	public CanvasGroup canvas;

	public Manager.CoffeeBatch activeScreenBean;

	// Use this for initialization
	void Start () {
		GetManager ();
	}

	// Update is called once per frame
	void Update () {

		// A batch with no cups left has nothing to assign, so the screen closes instead of showing
		// stale slots.
		if (activeScreenBean == null || activeScreenBean.cups <= 0) {
			Close();
		}

		//Shows or hides the close button
		if (mng.onTutorial) {
			if(closeButton.activeInHierarchy){
				closeButton.SetActive(false);
			}
		} else {
			if(!closeButton.activeInHierarchy)
				closeButton.SetActive(true);
		}

		//If the player clicks a link in the tutorial that leaves the beans screen the close command is triggered.
		if (mng.activeScreen != Enumerators.overScreen.AssignMachines) {
			Close ();
		}
		//This used to disable the windows after being closed
		if (close == true) {
			close = false;
			
			canvas.alpha = 0;
			this.gameObject.SetActive (false);
			// Only reset activeScreen if it still points here, so a screen that took over is not
			// overwritten.
			if (mng.activeScreen == Enumerators.overScreen.AssignMachines) {
				mng.activeScreen = Enumerators.overScreen.Manager;
			}
		}
	}

	void GetManager(){
		mng = GameObject.Find ("Manager").GetComponent <Manager>();
	}

	public void CreateItems() {

		// CreateItems can be called before Start has run, so the Manager is looked up on demand.
		if(!mng)
			GetManager ();

		//This is used for restoring the panel original size;
		if(originalItemsPanelHeight == -1) originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;

		//Deletes all object to prevent adding repeated ones
		foreach (Transform child in itemsPanel.transform) {
			// Destroy is deferred to the end of the frame, so old children still exist while new
			// slots are added.
			GameObject.Destroy(child.gameObject); 
		}

		// Rows of two, rounded up, 215 pixels each: 5 brewers give 5/2+5%2 = 3 rows = 645 pixels.
		float panelPixels = (mng.stationConfig.brewerControllers.Count/2+mng.stationConfig.brewerControllers.Count%2)*215;
		itemsPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 (itemsPanel.GetComponent<RectTransform> ().sizeDelta.x, Mathf.Max(panelPixels,originalItemsPanelHeight));
		// The panel never shrinks below its layout height; the scrollbar appears only when content
		// overflows it, and value 1 scrolls to the top.
		if (panelPixels > originalItemsPanelHeight) {
			scrollbar.gameObject.SetActive (true);
			scrollbar.gameObject.GetComponent<Scrollbar>().value = 1;
		} else {
			scrollbar.gameObject.SetActive (false);
		}
		if (mng.stationConfig.brewerControllers.Count > 0) {
			noMachines.SetActive(false);
		} else {
			noMachines.SetActive(true);
		}

		int xoffset = 0;
		int yoffset = 0;
		for (int i = 0; i < mng.stationConfig.brewerControllers.Count; i++) {
			// Even indexes go in the left column at x 0, odd ones at x 300; each pair shares a row
			// 215 pixels lower, e.g. index 3 sits at (300, -215).
			xoffset = (i % 2) * 300;
			yoffset = (i / 2) * -215;
			CreateSlot( mng.stationConfig.brewerControllers[i], i, xoffset, yoffset);
			
		}
	}

	/// <summary>
	/// Builds one brewer slot showing its state and whether it is free, holds this batch, or holds
	/// another batch.
	/// </summary>
	void CreateSlot(MachineController machine, int index, int xOffset, int yOffset){
		//Slot gameobject creation
		GameObject newSlot = Instantiate (machineSlotPrefab);

		//Creates the slot that meets the passed information
		AssignMachineControllerUI newUIScript = newSlot.GetComponent<AssignMachineControllerUI> ();
		newUIScript.activeScreenBean = activeScreenBean;
		newUIScript.machine = machine;
		newUIScript.index = index;
		newUIScript.SetQualityStars(machine.activeMachine.quality);
		newUIScript.SetSpeedStars(machine.activeMachine.speed);
				
		//Text filling
		newSlot.transform.FindChild ("Name").GetComponent<Text> ().text = machine.activeMachine.name;
		newSlot.transform.FindChild ("Preview").GetComponent<Image> ().sprite = machine.activeMachine.preview;

		// Each state turns on its own child; the prefab is expected to have all of them inactive
		// by default.
		switch (machine.state) {
		case Enumerators.machineStates.Idle :
			newSlot.transform.FindChild ("Idle").gameObject.SetActive(true);
			break;
		case Enumerators.machineStates.Busy :
			newSlot.transform.FindChild ("Brewing").gameObject.SetActive(true);
			break;
		case Enumerators.machineStates.Broken :
			newSlot.transform.FindChild ("Broken").gameObject.SetActive(true);
			break;
		}

		if (machine.activeBean == null) {
			newSlot.transform.FindChild ("Assign").gameObject.SetActive(true);
		} else if (machine.activeBean == activeScreenBean) {
			newSlot.transform.FindChild ("Assigned").gameObject.SetActive(true);
			// A busy machine gets the inactive remove button, so a batch cannot be pulled off
			// mid-brew.
			if (machine.state == Enumerators.machineStates.Busy) {
				newSlot.transform.FindChild ("RemoveDeact").gameObject.SetActive(true);
			} else {
				newSlot.transform.FindChild ("Remove").gameObject.SetActive(true);
			}
		} else {
			newSlot.transform.FindChild ("AssignedToOther").gameObject.SetActive(true);
		}

		//Adds the object to the panel keeping its local coordinates
		newSlot.transform.SetParent (itemsPanel.transform, false);
		newSlot.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (xOffset, yOffset);
	}

	public void Close()
	{
		close = true;
	}
	
}
