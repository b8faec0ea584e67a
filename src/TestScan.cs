using UnityEngine;

/// <summary>
/// Rescans the A* Pathfinding graph on this object every frame.
/// </summary>
public class TestScan : MonoBehaviour {

	AstarPath active;

	// Use this for initialization
	void Start () {
		active = GetComponent<AstarPath>();
	}
	
	// Update is called once per frame
	void Update () {
		// Scan rebuilds the whole graph, so it costs as much as the graph is big, every frame.
		active.Scan();
	}
}
