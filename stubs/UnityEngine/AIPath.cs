// Stands in for AIPath of the A* Pathfinding Project 3.x (third party): walks straight to its target.
using UnityEngine;

public class AIPath : MonoBehaviour
{
	const float Speed = 3f;

	public Transform target;
	public bool canMove = true;

	/// Moves toward target.position at a fixed speed and stops on arrival.
	void Update()
	{
		if (!canMove || target == null) return;
		Vector3 to = Vector3.Sub(target.position, transform.position);
		float distance = Vector3.Distance(target.position, transform.position);
		float step = Speed * Time.deltaTime;
		transform.position = step >= distance ? target.position : transform.position + to * (step / distance);
	}
}
