/*
 * Defines an objective record with an id, text and a completion flag that starts false and that
 * Complete can set either way.
 */
using UnityEngine;

public class Objetives : MonoBehaviour {

	public class Objective
	{
		public int id;
		public bool completed;
		public string text;

		public Objective() { }

		public Objective(int id, string text) {
			this.id  = id;
			// Objective text
			this.text = text;
			this.completed = false;
		}

		public void Complete(bool isComplete) {
			this.completed = isComplete;
		}
	}
	
	private void Start () {
	
	}
	
	private void Update () {
	
	}
}
