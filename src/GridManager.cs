/*
 * Each frame, stops at the first grid whose ScanCollision reports a hit; if none does, every grid
 * gets NotOnGrid.
 */
using UnityEngine;

public class GridManager : MonoBehaviour {

	public Grid[] grids;

	void Start () {
	
	}
	
	void Update () {
		UpdateObjectCollision ();
	}

	void UpdateObjectCollision () {
		foreach (Grid grid in grids) {
			if (grid.ScanCollision ()) {
				return;
			}
		}
			
		foreach (Grid grid in grids) {
			grid.NotOnGrid (); 
		}
		return;
	}

}
