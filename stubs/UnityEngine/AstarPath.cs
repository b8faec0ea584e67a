// Stands in for AstarPath of the A* Pathfinding Project 3.x (third party): no graph, nothing to scan.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	void Awake() { active = this; }

	public void Scan() { }
}
