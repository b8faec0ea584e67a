/*
 * Forwards primary and secondary dialog button clicks to the notification manager of the Manager
 * object found at start.
 */
using UnityEngine;

public class DialogButtonInteraction : MonoBehaviour {

	private Manager mng;

	// Use this for initialization
	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	public void ClickPrimary() {
		mng.notificationMng.ClickPrimary();
	}

	public void ClickSecondary() {
		mng.notificationMng.ClickSecondary();
	}
}
