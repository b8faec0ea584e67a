/*
 * Fills the workstation's five machine panels (grinder, brewer, airpot, espresso, blender) with
 * slots. CreateItems clears each panel, then walks the station config's array for each machine
 * kind. Positions that have a matching entry in that kind's slot list get a filled slot showing
 * the machine's name, preview, star ratings and, for brewers and airpots, its live state. The
 * remaining positions get an empty placeholder. Slots are laid out left to right in 205-unit
 * steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class WsMachinesController : MonoBehaviour {

	public GameObject grinderPanel;
	public GameObject brewerPanel;
	public GameObject airpotPanel;
	public GameObject espressoPanel;
	public GameObject blenderPanel;

	public GameObject itemPrefab;
	public GameObject emptySlotPrefab;

	public Transform scrollbar;

	private Manager mng;

	// Use this for initialization
	void Start () {
		GetManager();
	}
	
	/// <summary>
	/// Gets the manager from the scene.
	/// </summary>
	void GetManager(){
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	/// <summary>
	/// Creates the items in the upgrates panel.
	/// </summary>
	public void CreateItems(){
		if (!mng){
			GetManager();
		}

		//Destroy all children first
		foreach (Transform child in grinderPanel.transform){
			Destroy(child.gameObject);
		}
		foreach (Transform child in brewerPanel.transform){
			Destroy(child.gameObject);
		}
		foreach (Transform child in airpotPanel.transform){
			Destroy(child.gameObject);
		}
		foreach (Transform child in espressoPanel.transform){
			Destroy(child.gameObject);
		}
		foreach (Transform child in blenderPanel.transform){
			Destroy(child.gameObject);
		}

		//Create grinder slots
		float offsetTo = 0;
		// The array length sets how many positions the panel shows, and the slot list holds the
		// filled ones in order. With 3 positions and 1 installed grinder, position 0 is filled and
		// positions 1 and 2 are empty.
		for (int i = 0; i < mng.stationConfig.grinder.Length; i++){
			if (mng.stationConfig.grinderSlots.Count > i){
				CreateSlot(grinderPanel.transform, mng.stationConfig.grinderSlots[i].machineStats, null, i, offsetTo);
			}
			else{
				CreateEmptySlot(grinderPanel.transform, i, offsetTo);
			}
			// Each slot is 180 wide, so a step of 205 leaves a 25-unit gap, and the third slot
			// starts at 410.
			offsetTo += 205;
		}
		//Create brewer slots
		offsetTo = 0;
		for (int i = 0; i < mng.stationConfig.brewer.Length; i++){
			if (mng.stationConfig.brewerSlots.Count > i){
				MachineController tmp = mng.stationConfig.brewerSlots[i].slotRef.GetComponent<MachineController>();
				CreateSlot(brewerPanel.transform, mng.stationConfig.brewerSlots[i].machineStats, tmp, i, offsetTo);
			}
			else{
				CreateEmptySlot(brewerPanel.transform, i, offsetTo);
			}
			offsetTo += 205;
		}
		//Create airpot slots
		offsetTo = 0;
		for (int i = 0; i < mng.stationConfig.airpot.Length; i++){
			if (mng.stationConfig.airpotSlots.Count > i){
				MachineController tmp = mng.stationConfig.airpotSlots[i].slotRef.GetComponent<MachineController>();
				CreateSlot(airpotPanel.transform, mng.stationConfig.airpotSlots[i].machineStats, tmp, i, offsetTo);
			}
			else{
				CreateEmptySlot(airpotPanel.transform, i, offsetTo);
			}
			offsetTo += 205;
		}
		//Create espresso slots
		offsetTo = 0;
		for (int i = 0; i < mng.stationConfig.espresso.Length; i++){
			if (mng.stationConfig.espressoSlots.Count > i){
				CreateSlot(espressoPanel.transform, mng.stationConfig.espressoSlots[i].machineStats, null, i, offsetTo);
			}
			else{
				CreateEmptySlot(espressoPanel.transform, i, offsetTo);
			}
			offsetTo += 205;
		}
		//Create blender slots
		offsetTo = 0;
		for (int i = 0; i < mng.stationConfig.blender.Length; i++){
			if (mng.stationConfig.blenderSlots.Count > i){
				CreateSlot(blenderPanel.transform, mng.stationConfig.blenderSlots[i].machineStats, null, i, offsetTo);
			}
			else{
				CreateEmptySlot(blenderPanel.transform, i, offsetTo);
			}
			offsetTo += 205;
		}
	}

	/// <summary>
	/// Creates a slot for each item.
	/// </summary>
	private void CreateSlot(Transform parentPanel, Manager.Machine item, MachineController controller, int index, float offset){
		GameObject tmpSlot = Instantiate(itemPrefab);

		WsMachineControllerUI machineUI = tmpSlot.GetComponent<WsMachineControllerUI>();
		machineUI.index = index;
		machineUI.machineType = item.machineType;
		// The Brewer and Airpot cases below read controller.state, so those machine types need a
		// non-null controller. CreateItems passes one only from the brewer and airpot slot lists.
		machineUI.controller = controller;
		machineUI.SetQualityStars(item.quality);
		machineUI.SetSpeedStars(item.speed);

		tmpSlot.transform.FindChild("Name").GetComponent<Text>().text = item.name;
		tmpSlot.transform.FindChild("Preview").GetComponent<Image>().sprite = item.preview;

		//Check if machine is brewer such as to check idle time
		switch(item.machineType){
		case "Brewer":
			//Show active state
			switch (controller.state){
			case (int)Enumerators.BrewerStates.Idle:
				//Idle
				tmpSlot.transform.FindChild("State").GetComponent<Text>().text = "Idle";
				tmpSlot.transform.FindChild("Idle").gameObject.SetActive(true);
				tmpSlot.transform.FindChild("Brewing").gameObject.SetActive(false);
				break;
			case (int)Enumerators.BrewerStates.Brewing:
				//Brewing
				tmpSlot.transform.FindChild("State").GetComponent<Text>().text = "Brewing";
				tmpSlot.transform.FindChild("Idle").gameObject.SetActive(false);
				tmpSlot.transform.FindChild("Brewing").gameObject.SetActive(true);
				break;
			}
			break;
		case "Airpot":
			//Show active state
			if (controller.active){
				//Active
				switch (controller.state){
				case (int)Enumerators.AirpotStates.Full:
					//Idle
					tmpSlot.transform.FindChild("State").GetComponent<Text>().text = "Filled with coffee";
					break;
				case (int)Enumerators.AirpotStates.BeingUsed:
					//Brewing
					tmpSlot.transform.FindChild("State").GetComponent<Text>().text = "Used by brewer";
					break;
				}
				// An active airpot shows the Brewing indicator whether it is full or in use; only
				// its state text differs.
				tmpSlot.transform.FindChild("Idle").gameObject.SetActive(false);
				tmpSlot.transform.FindChild("Brewing").gameObject.SetActive(true);
			}
			else{
				//Not active
				tmpSlot.transform.FindChild("State").GetComponent<Text>().text = "Idle";
				tmpSlot.transform.FindChild("Idle").gameObject.SetActive(true);
				tmpSlot.transform.FindChild("Brewing").gameObject.SetActive(false);
			}
			break;
		default:
			//Other machines
			tmpSlot.transform.FindChild("State").gameObject.SetActive(false);
			tmpSlot.transform.FindChild("Idle").gameObject.SetActive(false);
			tmpSlot.transform.FindChild("Brewing").gameObject.SetActive(false);
			break;
		}
		
		// worldPositionStays false keeps the prefab's local layout values rather than its world
		// position, so the inset that follows applies relative to this panel.
		tmpSlot.transform.SetParent(parentPanel, false);
		tmpSlot.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, offset, 180);
	}

	/// <summary>
	/// Creates an empty slot.
	/// </summary>
	private void CreateEmptySlot(Transform parentPanel, int index, float offset){
		GameObject tmpSlot = Instantiate(emptySlotPrefab);

		tmpSlot.transform.SetParent(parentPanel, false);
		// Empty slots use the same left inset and 180 width as filled ones, so both kinds line up
		// in one row.
		tmpSlot.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, offset, 180);
	}
}
