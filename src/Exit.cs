/*
 * Removes clients that reach the exit while in the exit state, posting a review for reviewers and
 * lowering the Manager's client count; others pass through.
 */
using UnityEngine;

public class Exit : MonoBehaviour {


	private Manager mng;
	// Use this for initialization
	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "Client"){
			Debug.Log ("Exit:" + col.gameObject.name);
			Client c = col.gameObject.GetComponent<Client>();
			if(c.currentState == Client.state.exit){
				if (c.review) {
					c.Review ();
				}
				if (c.group != null) {
					// Taking the client out of its group keeps MembersStillDrinking from waiting
					// on a destroyed member.
					c.group.members.Remove (c);
				}
				Destroy(col.gameObject);
				mng.clients--;
			}

		}
	}
}
