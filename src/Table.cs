using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The seats of a table item: its chairs and which of them are taken.
/// </summary>
public class Table : MonoBehaviour {
	public bool available;
	public List<Transform> chairs = new List<Transform>();
	public List<bool> usedChairs = new List<bool>();
	public Transform spawnPosition;

	void OnTriggerEnter(Collider col)
	{
		Seat(col.GetComponent<Client>());
	}

	void OnTriggerStay(Collider col)
	{
		Seat(col.GetComponent<Client>());
	}

	/// <summary>
	/// A customer sent to this table takes a free chair; with none free it sits nowhere and leaves.
	/// </summary>
	void Seat(Client c)
	{
		if (c == null || c.currentState != Client.state.searchingTable || c.currentTable != this)
			return;
		int i = usedChairs.IndexOf(false);
		if (i >= 0)
		{
			usedChairs[i] = true;
			c.chairTransform = chairs[i];
			c.chair = chairs[i].FindChild("SitPivot");
		}
		c.SwitchState(Client.state.table);
	}

	public void AddChair(Transform chair)
	{
		chairs.Add(chair);
		usedChairs.Add(false);
	}

	public void RemoveChair(Transform chair)
	{
		int i = chairs.IndexOf(chair);
		if (i < 0)
			return;
		chairs.RemoveAt(i);
		usedChairs.RemoveAt(i);
	}

	public void ReleaseChair(Transform chair)
	{
		int i = chairs.IndexOf(chair);
		if (i >= 0)
			usedChairs[i] = false;
	}
}
