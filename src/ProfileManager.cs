/*
 * Drives the start screen's profile, settings, credits and location panels, backed by a
 * SavingSystem on the same object. Start fetches the SavingSystem, notification and dialog
 * components and applies the saved sound and music volumes. ShowProfiles, ShowSettings and
 * ShowCredits set dialogVisible, and HideProfiles, HideSettings and HideCredits clear it; the
 * profile and settings panels also toggle the camera blur. ShowProfiles rebuilds three save slots
 * from the profiles named Save0 to Save2, and CheckSave creates a first profile when none exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class ProfileManager : MonoBehaviour
{

	public SavingSystem savingMng;
	public IconNotifications iconNotificationsMng;
	public bool dialogVisible;

	[Header("LocationPage")]
	public GameObject locationSelector;
	public GameObject locations;
	public bool showLocations;

	[Header("ProfilesMenu")]
	public GameObject profilesBlockMask;
	public GameObject profilesScreen;

	[Header("SettingsMenu")]
	public GameObject settingsBlockMask;
	public GameObject settingsScreen;

	[Header("Saves")]
	public GameObject savesPanel;
	public GameObject emptySaveSlot;
	public GameObject saveSlot;

	[Header("StartPages")]
	public GameObject startScreen;
	public GameObject creditsScreen;

	public MissionsManager missionsMng;
	[HideInInspector]
	public StartScreenDialogManager dialogMng;

	public MainSettings audioSettings;

	public LocationLibrary locationLibrary;

	private void Start()
	{
		savingMng = GetComponent<SavingSystem>();
		iconNotificationsMng = GetComponent<IconNotifications>();
		dialogMng = GetComponent<StartScreenDialogManager>();

		audioSettings.SetAudioVolume(savingMng.mainSettings.soundEffectsVolume, savingMng.mainSettings.musicVolume);
	}

	public void CheckSave()
	{
		// With no saved profiles, this creates "Save0" (Count is 0 at that moment) and activates
		// it as the last list entry. It then gives the profile a coffee shop with the missions
		// from GetMissions(0).
		if (savingMng.savedProfiles.Count < 1) {
			savingMng.CreateProfile("Save" + savingMng.savedProfiles.Count);
			savingMng.ActivateProfile(savingMng.savedProfiles.Count - 1);
			savingMng.AddCoffeeShop("", 0, missionsMng.GetMissions(0));
		}
	}

	public void ShowProfiles()
	{
		locationSelector.GetComponent<LocationSelector>().HideCoffeeShopPanel();
		locationSelector.GetComponent<LocationSelector>().UnselectLocations();
		Camera.main.GetComponent<BlurOptimized>().enabled = true;

		//Clear the saves panel;
		foreach (Transform t in savesPanel.transform) {
			Destroy(t.gameObject);
		}

		profilesBlockMask.SetActive(true);
		profilesScreen.SetActive(true);

		// Slots are stacked from the top at insets 55, 325 and 595, each 250 tall, which leaves a
		// 20-unit gap between them.
		float w = 55;
		for (int i = 0; i < 3; i++) {
			// Profiles are matched by the name "Save" plus the slot position, not by their order
			// in the list.
			SavingSystem.Profile profile = savingMng.savedProfiles.Find(x => x.name == "Save" + i);
			if (profile != null) {
				// The slot is labelled by its position i, while Configure gets the profile's list
				// index, which differs when the list order does not match the names.
				CreateSlot(i, w, profile);
			}
			else
			{
				CreateEmptySlot(i, w);
			}
			w += 270;
		}
		
		dialogVisible = true;
	}

	public void ShowSettings()
	{
		Camera.main.GetComponent<BlurOptimized>().enabled = true;

		audioSettings.ShowSettings();
		dialogVisible = true;
	}

	public void ShowCredits()
	{
		dialogVisible = true;
		creditsScreen.SetActive(true);
	}

	public void HideCredits()
	{
		dialogVisible = false;
		creditsScreen.SetActive(false);
	}

	public void HideProfiles()
	{
		profilesBlockMask.SetActive(false);
		// The profiles screen is closed by playing its Animator's Close state rather than by being
		// deactivated here.
		profilesScreen.GetComponent<Animator>().Play("Close");
		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		dialogVisible = false;
	}

	public void HideSettings()
	{
		audioSettings.HideSettings();
		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		dialogVisible = false;
	}

	private void CreateEmptySlot(int i, float offset)
	{
		GameObject emptySlot = Instantiate(emptySaveSlot);
		// Slots are labelled from 1, so position 0 shows "Slot 1".
		emptySlot.transform.FindChild("Text").GetComponent<Text>().text = "Slot " + (i + 1).ToString();
		emptySlot.transform.GetComponent<EmptySaveSlotUI>().Configure(i);
		emptySlot.transform.SetParent(savesPanel.transform, false);
		emptySlot.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 250);
	}

	private void CreateSlot(int i, float offset, SavingSystem.Profile profile)
	{
		GameObject saveSlotGO = Instantiate(saveSlot);
		Transform saveGO = saveSlotGO.transform.FindChild("Content");
		saveGO.FindChild("Slot").GetComponent<Text>().text = "Slot " + (i + 1);
		saveGO.FindChild("Name").GetComponent<Text>().text = profile.companyName;
		// The preview comes from the location of the profile's last coffee shop. Every profile
		// shown here therefore needs at least one coffee shop, with an id inside the location
		// library.
		saveGO.FindChild("Preview").GetComponent<Image>().sprite = locationLibrary.locations[profile.coffeeshops[profile.coffeeshops.Count - 1].id].preview;
		saveGO.GetComponent<SaveSlotUI>().Configure(savingMng.savedProfiles.FindIndex(x => x == profile));
		saveSlotGO.transform.SetParent(savesPanel.transform, false);
		saveSlotGO.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 250);
	}

	public void ShowLocations()
	{
		showLocations = true;
		locationSelector.SetActive(true);
		locationSelector.GetComponent<LocationSelector>().Show ();
		startScreen.SetActive(false);
	}

	public void HideLocations()
	{
		showLocations = false;
		locationSelector.SetActive(false);
		// The locations group's alpha is reset to 0 before it is hidden, so it is transparent the
		// next time it is activated.
		locations.GetComponent<CanvasGroup>().alpha = 0f;
		locations.SetActive(false);
		startScreen.SetActive(true);
	}
}
