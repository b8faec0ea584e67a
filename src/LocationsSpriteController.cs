/*
 * Holds the map's location points and forwards deselection and lock refresh to each of them;
 * UnselectLocations also clears the active location.
 */
using UnityEngine;

public class LocationsSpriteController : MonoBehaviour {
	public LocationPoint activeLocation;
	public LocationPoint[] locationPoints;

	public void UnselectLocations() {
		activeLocation = null;
		foreach (LocationPoint point in locationPoints) {
			point.Unselect();
		}
	}

	public void UpdateLocked() {
		foreach (LocationPoint point in locationPoints) {
			point.UpdateLocked();
		}
	}
}
