using UnityEngine;

/// <summary>
/// One location of the world map; locked until the active profile has unlocked its shop.
/// </summary>
public class LocationPoint : MonoBehaviour {
	public Enumerators.CoffeeShops coffeeShop;
	public bool locked;
	public GameObject selectedMark;
	public GameObject lockedMark;
	public LocationsSpriteController locationsSprites;
	public LocationSelector locationSelector;

	public void Select() {
		locationsSprites.UnselectLocations();
		locationsSprites.activeLocation = this;
		selectedMark.SetActive(true);
		locationSelector.ShowCoffeeShopPanel(this);
	}

	public void Unselect() {
		selectedMark.SetActive(false);
	}

	public void UpdateLocked() {
		SavingSystem savingMng = GameObject.Find("ProfileSystem").GetComponent<SavingSystem>();
		locked = !savingMng.activeProfile.unlockedShops.Contains(coffeeShop);
		lockedMark.SetActive(locked);
	}
}
