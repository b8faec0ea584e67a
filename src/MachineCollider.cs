/*
 * Relays mouse hover and exit on this collider to the MachineController on its parent, and skips
 * both calls when the parent has none.
 */
using UnityEngine;

public class MachineCollider : MonoBehaviour {

	private MachineController controller;

	// Use this for initialization
	void Start () {
		GetParentController();
	}
	
	public void GetParentController() {
		controller = transform.parent.GetComponent<MachineController>();
	}

	void OnMouseOver() {
		if( controller ) {
			controller.MouseOver();
		}
	}

	void OnMouseExit() {
		if( controller ) {
			controller.MouseExit();
		}
	}
}
