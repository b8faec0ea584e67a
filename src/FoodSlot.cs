using UnityEngine;

/// <summary>
/// Holds only a slot index set in the inspector.
/// </summary>
public class FoodSlot : MonoBehaviour {
	public int slot = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
