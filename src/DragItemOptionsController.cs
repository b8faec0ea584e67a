/*
 * Popup that holds the store and sell actions for one selected DragObject. SetObject fills it and
 * shows it, and Store or Sell acts on the object and then clears it. Update greys out both buttons
 * during the tutorial and hides the popup once no object is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragItemOptionsController : MonoBehaviour {

	public DragObject activeObject;

	private Manager mng;

	public Button storeButton;
	public Button sellButton;

	// Use this for initialization
	void Start () {
		GetManager ();
	}

	void GetManager(){
		mng = GameObject.Find ("Manager").GetComponent <Manager>();
	}

	void Update(){
		if (!mng)
			GetManager ();

		if (mng.onTutorial) {
			storeButton.interactable = false;
			sellButton.interactable = false;
		} else {
			storeButton.interactable = true;
			sellButton.interactable = true;
		}
		if (activeObject == null) {
			this.gameObject.SetActive(false);
		}
	}

	public void SetObject(DragObject obj){
		activeObject = obj;
		this.gameObject.SetActive (true);
	}

	public void Store(){
		if (activeObject) {
			activeObject.Store();
			// Clearing the reference makes the next Update deactivate this popup.
			activeObject = null;
		}
	}

	public void Sell(){
		if (activeObject) {
			activeObject.Sell ();
			activeObject = null;
		}
	}

}
