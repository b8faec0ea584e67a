using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start-screen world map: shows the locations, the panel of the selected one, and plays it.
/// </summary>
public class LocationSelector : MonoBehaviour {
	public ProfileManager profileMng;
	public LoadingManager loadingMng;
	public LocationsSpriteController locationsSprites;
	public Animator mapAnimator;
	public GameObject locations;

	[Header("CoffeeShopPanel")]
	public GameObject coffeeShopPanel;
	public Text locationName;
	public Text locationDescription;
	public Image locationPreview;
	public Button playButton;

	/// <summary>
	/// The map zooms in; its "Zoom" state shows the locations on exit, which then fade in.
	/// </summary>
	public void Show() {
		locationsSprites.UpdateLocked();
		mapAnimator.Play("Zoom");
	}

	void Update() {
		if (locations.activeSelf) {
			locations.GetComponent<CanvasGroup>().alpha = Mathf.Min(1f, locations.GetComponent<CanvasGroup>().alpha + Time.deltaTime * 2f);
		}
	}

	public void ShowCoffeeShopPanel(LocationPoint point) {
		CoffeeShopLocation location = profileMng.locationLibrary.GetLocation(point.coffeeShop);
		locationName.text = location.name;
		locationDescription.text = location.description;
		locationPreview.sprite = location.preview;
		playButton.interactable = !point.locked;
		coffeeShopPanel.SetActive(true);
	}

	public void HideCoffeeShopPanel() {
		coffeeShopPanel.SetActive(false);
	}

	public void UnselectLocations() {
		locationsSprites.UnselectLocations();
	}

	/// <summary>
	/// Opens the selected location's shop in the active profile, adding it on the first visit,
	/// and loads the scene named after the location.
	/// </summary>
	public void Play() {
		LocationPoint point = locationsSprites.activeLocation;
		if (point == null || point.locked) {
			return;
		}
		SavingSystem savingMng = profileMng.savingMng;
		int id = profileMng.locationLibrary.GetLocation(point.coffeeShop).id;
		int index = savingMng.activeProfile.coffeeshops.FindIndex(x => x.id == id);
		if (index == -1) {
			savingMng.AddCoffeeShop(string.Empty, id, profileMng.missionsMng.GetMissions(id));
			index = savingMng.activeProfile.coffeeshops.Count - 1;
		}
		savingMng.ActivateCoffeeshop(index);
		loadingMng.LoadLevel(point.coffeeShop.ToString());
	}
}
