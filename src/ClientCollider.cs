/*
 * Detects contact between a client and the client it is following in the cashier line, stopping it
 * there and registering it with the cashier station the first time. Movement resumes when the
 * followed client moves away.
 */
using UnityEngine;

public class ClientCollider : MonoBehaviour {
	private Client clientScript;
	public int ID;

	void Awake() {
		clientScript = transform.parent.GetComponent<Client> ();
		ID = transform.parent.transform.GetInstanceID ();
	}

	void OnTriggerEnter(Collider c){
		if (clientScript.currentState == Client.state.line) {
			// Only contact with the exact client being followed counts; other clients passing
			// through are ignored, as is this client's own body.
			if (c.tag == "Client" && c.transform.GetInstanceID () != transform.parent.transform.GetInstanceID ()) {
				if (clientScript.ai.target == c.transform) {
					// hitLine guards against registering the same client with the cashier more
					// than once.
					if (!clientScript.hitLine) {
						clientScript.lineTargetScript = c.transform.GetComponent<Client> ();
						clientScript.mng.stationCashierScript.AddClient (clientScript);
					}
					clientScript.hitLine = true;
					transform.parent.GetComponent<AIPath> ().canMove = false;
				}
			}
		}
	}

	/// <summary>
	/// Runs in any state, letting the client walk on once the one ahead moves off.
	/// </summary>
	void OnTriggerExit(Collider c){

		if (c.tag == "Client" && c.transform.GetInstanceID() != transform.parent.transform.GetInstanceID()) {
			if (c.transform == clientScript.ai.target) {
				transform.parent.GetComponent<AIPath> ().canMove = true;
			}
		}
	}

	/// <summary>
	/// Repeats the enter logic so a client whose target changes to someone it already overlaps
	/// still stops and joins the line.
	/// </summary>
	void OnTriggerStay(Collider c){

		if (clientScript.currentState == Client.state.line) {
			if (c.tag == "Client" && c.transform.GetInstanceID() != transform.parent.transform.GetInstanceID()) {
				if (clientScript.ai.target == c.transform){
					if (!clientScript.hitLine) {
						clientScript.lineTargetScript = c.transform.GetComponent<Client> ();
						clientScript.mng.stationCashierScript.AddClient (clientScript);
					}
					clientScript.hitLine = true;
					transform.parent.GetComponent<AIPath> ().canMove = false;
				}
			} 
		}



	}
}
