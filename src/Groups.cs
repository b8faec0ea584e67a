using UnityEngine;
using System.Collections.Generic;

public class Groups : MonoBehaviour {



	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public class CustomerGroup {
		public List<Client> members;
		public int expectedMembers;
		public int debugId;

		public CustomerGroup(int expectedMembers) {

			members = new List<Client> ();

			this.expectedMembers = expectedMembers;
		}

		public bool MembersStillDrinking()
		{
			foreach (Client c in members) {
				// True while any member has not sat down or left, or still has time left.
				if (c.currentState != Client.state.table && c.currentState != Client.state.exit || c.waitTime > 0f) {
					return true;
				}
			}
			return false;
		}
	}
}
