// The splash scene (its logo state ends into "StartScreen") and the start screen: profiles and save slots, settings,
// credits, the world map with the locations, and the loading overlay that loads the chosen location's scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static SceneKit;

public static class StartScenes
{
	public const string Splash = HostGame.FirstScene;

	public static void Register()
	{
		// Both slot templates are built once here and captured by the start screen's builder, so
		// every load of that scene hands ProfileManager the same two objects.
		GameObject emptySlot = StandIn.Prefab(null, () => Tree(N(null, "EmptySaveSlot:RectTransform,EmptySaveSlotUI"), "Text:Text"));
		GameObject saveSlot = StandIn.Prefab(null, () => Tree(N(null, "SaveSlot:RectTransform"),
			"Content:SaveSlotUI", "Content/Slot:Text", "Content/Name:Text", "Content/Preview:Image"));
		StandIn.RegisterScene(Splash, BuildSplash);
		StandIn.RegisterScene("StartScreen", () => BuildStartScreen(emptySlot, saveSlot));
	}

	static void BuildSplash()
	{
		Animator logo = C<Animator>(N(null, "Logo"));
		// Logo runs for 2 and then moves to End, which the next line declares so that the
		// transition has a state to reach.
		StandIn.AnimatorState(logo, "Logo", 2f, "End", new LogoScreen());
		StandIn.AnimatorState(logo, "End");
		StandIn.AnimatorDefault(logo, "Logo");
	}

	static void BuildStartScreen(GameObject emptySlot, GameObject saveSlot)
	{
		GameObject ps = N(null, "ProfileSystem:SavingSystem,ProfileManager,IconNotifications,StartScreenDialogManager,MissionsManager");
		C<IconNotifications>(ps).textStyle = new GUIStyle();

		GameObject camera = N(null, "Main Camera:Camera");
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		// The blur starts off, so the start screen first shows unblurred.
		C<BlurOptimized>(camera).enabled = false;

		LocationLibrary library = C<LocationLibrary>(N(null, "LocationLibrary"));
		// This must be filled before the map loop below, which makes one LocationPoint per entry
		// of this list.
		library.locations = GameScene.Locations();

		Transform canvas = N(null, "Canvas:Canvas").transform;
		var pm = C<ProfileManager>(ps);
		pm.missionsMng = C<MissionsManager>(ps);
		pm.locationLibrary = library;
		pm.startScreen = N(canvas, "StartScreen");
		// Screens start inactive and show only when the profile manager activates them.
		pm.creditsScreen = Hidden(N(canvas, "Credits"));
		N(pm.creditsScreen.transform, "Title:Text").GetComponent<Text>().text = "Credits";

		// Profiles and settings close through an Animator "Close" state whose exit runs CloseDialog.Close.
		pm.profilesBlockMask = Hidden(N(canvas, "ProfilesBlockMask"));
		pm.profilesScreen = Closing(Hidden(N(canvas, "Profiles")));
		pm.savesPanel = N(pm.profilesScreen.transform, "Saves");
		pm.emptySaveSlot = emptySlot;
		pm.saveSlot = saveSlot;

		var settings = C<MainSettings>(N(null, "AudioSettings"));
		settings.mixer = new AudioMixer();
		pm.audioSettings = settings;
		// The profile manager and the settings hold the same mask and screen objects, so either
		// one can show or hide them.
		pm.settingsBlockMask = settings.settingsBlockMask = Hidden(N(canvas, "SettingsBlockMask"));
		pm.settingsScreen = settings.settingsScreen = Closing(Hidden(N(canvas, "Settings")));
		settings.soundEffectsSlider = C<Slider>(N(pm.settingsScreen.transform, "SoundEffects"));
		settings.musicSlider = C<Slider>(N(pm.settingsScreen.transform, "Music"));
		settings.autosave = C<Toggle>(N(pm.settingsScreen.transform, "Autosave"));

		// World map: LocationSelector opens it; the map's "Zoom" state shows MapLocations/Locations on exit.
		GameObject selectorGo = pm.locationSelector = Hidden(N(canvas, "LocationSelector:LocationSelector"));
		var selector = C<LocationSelector>(selectorGo);
		selector.profileMng = pm;
		GameObject map = N(selectorGo.transform, "MapLocations:LocationsSpriteController");
		map.tag = "MapLocations";
		selector.mapAnimator = C<Animator>(map);
		StandIn.AnimatorState(selector.mapAnimator, "Idle");
		StandIn.AnimatorState(selector.mapAnimator, "Zoom", 1f, "Idle", new WorldFinishAnimation());
		StandIn.AnimatorDefault(selector.mapAnimator, "Idle");
		selector.locationsSprites = C<LocationsSpriteController>(map);
		// The points start inactive and fully transparent, so activating them alone does not make
		// them visible.
		pm.locations = selector.locations = Hidden(N(map.transform, "Locations:CanvasGroup"));
		C<CanvasGroup>(pm.locations).alpha = 0f;
		var points = new List<LocationPoint>();
		foreach (CoffeeShopLocation location in library.locations)
		{
			// The location's coffeeShop value names the point object; as in the other N calls, the
			// part after the colon adds the component.
			GameObject p = N(pm.locations.transform, location.coffeeShop + ":LocationPoint");
			var point = C<LocationPoint>(p);
			point.coffeeShop = location.coffeeShop;
			point.locationsSprites = selector.locationsSprites;
			point.locationSelector = selector;
			point.selectedMark = Hidden(N(p.transform, "Selected"));
			point.lockedMark = Hidden(N(p.transform, "Locked"));
			N(p.transform, "Name:Text").GetComponent<Text>().text = location.name;
			points.Add(point);
		}
		// Points keep the library's order, so index i matches library.locations[i].
		selector.locationsSprites.locationPoints = points.ToArray();
		GameObject panel = selector.coffeeShopPanel = Hidden(N(selectorGo.transform, "CoffeeShopPanel"));
		selector.locationName = C<Text>(N(panel.transform, "Name"));
		selector.locationDescription = C<Text>(N(panel.transform, "Description"));
		selector.locationPreview = C<Image>(N(panel.transform, "Preview"));
		selector.playButton = C<Button>(N(panel.transform, "Play"));

		// The loading overlay: activated by LoadLevel, it fades in, then loads from its "Idle" state.
		GameObject loading = Hidden(N(canvas, "Loading:LoadingManager"));
		var loadingMng = selector.loadingMng = C<LoadingManager>(loading);
		loadingMng.animator = C<Animator>(loading);
		StandIn.AnimatorState(loadingMng.animator, "FadeIn", 0.5f, "Idle");
		StandIn.AnimatorState(loadingMng.animator, "Idle");
		// With FadeIn as the default, the overlay fades in for 0.5 before it reaches Idle, where
		// the load starts.
		StandIn.AnimatorDefault(loadingMng.animator, "FadeIn");

		// The message dialog (delete a save: Yes/No).
		var dialogMng = C<StartScreenDialogManager>(ps);
		GameObject dialog = Hidden(N(canvas, "Dialog"));
		dialogMng.dialog = dialog.transform;
		N(dialog.transform, "BlockUI");
		dialogMng.dialogContent = N(dialog.transform, "Content:Image,CanvasGroup").transform;
		Tree(dialogMng.dialogContent.gameObject, "Title/Title:Text", "Title/TitleOutline:Text", "NewItems/Content", "Avatar:Image",
			"Badge/Image:Image", "Message:Text", "Message2:Text", "Name:Text", "PrimaryButton/Text:Text", "SecondaryButton/Text:Text");
		// One blank sprite each, so neither array is empty.
		dialogMng.dialogTextures = new[] { StandIn.BlankSprite() };
		dialogMng.badges = new[] { StandIn.BlankSprite() };
	}

	/// <summary>
	/// Returns the same object so it can be chained inside assignments and other calls.
	/// </summary>
	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Closing(GameObject screen)
	{
		C<CloseDialog>(screen);
		Animator a = C<Animator>(screen);
		StandIn.AnimatorState(a, "Open");
		// Close goes back to Open after 0.5, so a closed screen is in its open state when it is
		// shown again.
		StandIn.AnimatorState(a, "Close", 0.5f, "Open", new CloseManagerMenu());
		StandIn.AnimatorDefault(a, "Open");
		return screen;
	}
}
