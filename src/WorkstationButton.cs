using UnityEngine;

/// <summary>
/// Button that opens the workstation popup on its machines screen.
/// </summary>
public class WorkstationButton : MonoBehaviour {

	private Manager mng;

	public GameObject workstation;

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
	/// Opens the workstation.
	/// </summary>
	public void OpenWorkstation(){
		if (!mng){
			GetManager();
		}

		//Check popups and tutorial
		if (mng.activeScreen == Enumerators.overScreen.None && mng.onTutorial == false && workstation.activeInHierarchy == false){

			mng.activeScreen = Enumerators.overScreen.Workstation;
			workstation.SetActive(true);

			//Go to machines screen
			workstation.GetComponent<WorkstationController>().GoToScreen(Enumerators.workstationScreen.Machines);
		}
	}
}
