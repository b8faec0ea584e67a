using UnityEngine;

/// <summary>
/// Workstation popup that hosts its sub-screens, or an empty view when the manager has no station
/// config.
/// </summary>
public class WorkstationController : MonoBehaviour {

	public WsMachinesController machinesController;
	public GameObject Empty;

	public Manager mng;

	private bool close;

	public CanvasGroup canvas;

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

	// Update is called once per frame
	void Update () {
		if (!mng){
			GetManager();
		}

		//Close popup if manager is somehow not Workstation
		if (mng.activeScreen != Enumerators.overScreen.Workstation){
			Close();
		}
		
		if (close){
			close = false;
			canvas.alpha = 0;
			gameObject.SetActive(false);

			// Only clear the active screen if it still belongs to the workstation.
			if (mng.activeScreen == Enumerators.overScreen.Workstation){
				mng.activeScreen = Enumerators.overScreen.None;
			}
		}
	}

	/// <summary>
	/// Hides all screens (for showing one screen).
	/// </summary>
	private void HideSceens(){
		machinesController.gameObject.SetActive(false);
		Empty.gameObject.SetActive(false);
	}

	/// <summary>
	/// Goes to a screen.
	/// </summary>
	/// <param name="activeWorkstationScreen">Screen to show</param>
	public void GoToScreen(Enumerators.workstationScreen activeWorkstationScreen){
		if (!mng){
			GetManager();
		}

		// Every screen is hidden first so only the requested one ends up visible.
		HideSceens();
		if (mng.stationConfig != null){
			switch(activeWorkstationScreen){
			case Enumerators.workstationScreen.Machines:
				machinesController.gameObject.SetActive(true);
				machinesController.CreateItems();
				break;
			}
		}
		else{
			//No station config
			Empty.SetActive(true);
		}
	}
	
	/// <summary>
	/// Close the popup.
	/// </summary>
	public void Close(){
		close = true;
	}
}
