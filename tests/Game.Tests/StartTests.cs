// Start screen and game start (JOBS.md J1-J7) through the host's scenes and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestKit;

public class StartTests
{
	/// <summary>
	/// Looked up on every call, so after Start it reads the component that is present then.
	/// </summary>
	static SavingSystem Saves() { return Get<SavingSystem>("ProfileSystem"); }

	[Fact]
	public void J1_EmptySlotCreatesTheProfileAndOpensTheMap()
	{
		Start();
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		// A fresh start lists three empty slots.
		Assert.Equal("Slot 1\nSlot 2\nSlot 3", Screen("Saves"));
		// #1 picks the second empty slot, and the profile is named Save1, while slot 0 gives
		// Save0.
		Cmd("call EmptySaveSlot(Clone)#1 EmptySaveSlotUI Click");
		Cmd("wait 1");
		Assert.Equal("Save1", Saves().activeProfile.name);
		// The profile is stored as XML in PlayerPrefs under Saves.
		Assert.Contains("<name>Save1</name>", PlayerPrefs.GetString("Saves"));
		Assert.False(Commands.Find("Profiles").activeSelf);
		// Both locations are listed once the map opens.
		Assert.Equal("Starter Shop\nCity Shop", Screen("Locations"));
	}

	[Fact]
	public void J1_UnreadableSavesLeaveTheSlotsEmpty()
	{
		Init();
		// A cut-off XML document that cannot be read, with ActiveProfile pointing at slot 0.
		PlayerPrefs.SetString("Saves", "<ArrayOfProfile><Profile>");
		PlayerPrefs.SetInt("ActiveProfile", 0);
		// keepSaves leaves the broken entries in PlayerPrefs for the start screen to read.
		Start(keepSaves: true);
		// Slot 0 still takes a new profile, Save0, so the bad data left the slots empty.
		NewSlot(0);
		Assert.Equal("Save0", Saves().activeProfile.name);
	}

	[Fact]
	public void J2_PlayOnTheStarterLocationEntersItsShop()
	{
		Manager mng = EnterGame(null);
		Assert.Equal("StarterShop", StandIn.SceneName);
		Assert.Equal("Save0", mng.savingMng.activeProfile.name);
		Assert.Equal(0, mng.savingMng.activeCoffeeShop.id);
		// With no name given, the shop opens on the welcome screen.
		Assert.True(mng.welcomeScreen.activeSelf);
	}

	[Fact]
	public void J3_StartScreenSettingsAreSaved()
	{
		Start();
		Cmd("call ProfileSystem ProfileManager ShowSettings");
		// The Music slider starts at 72.
		Assert.Equal(72, Get<Slider>("Music").value);
		Cmd("set SoundEffects Slider value 50");
		Cmd("call AudioSettings MainSettings SoundEffectsValueChange");
		Cmd("set Autosave Toggle isOn false");
		Cmd("call ProfileSystem ProfileManager HideSettings");
		// The wait lets the panel close; GameObject.Find misses inactive objects, so null shows it
		// is no longer active.
		Cmd("wait 1");
		Assert.Null(GameObject.Find("Settings"));
		// Restarting with keepSaves reads the settings back from PlayerPrefs.
		Start(keepSaves: true);
		// Slider 50 is saved as -30, just as the in-game slider 40 is saved as -40.
		Assert.Equal(-30, Saves().mainSettings.soundEffectsVolume);
		Assert.False(Saves().mainSettings.autosave);
	}

	[Fact]
	public void J3_InGameSettingsAreSaved()
	{
		Manager mng = EnterGame();
		Cmd("call MainUI MainUIController ShowSettings");
		Assert.Equal(Enumerators.Notification.Settings, mng.activeNotification);
		Cmd("set Settings/Screen/Music Slider value 40");
		Cmd("set Settings/Screen/Autosave Toggle isOn false");
		Cmd("call MainUI MainUIController HideSettings");
		Assert.Equal(-40, mng.savingMng.mainSettings.musicVolume);
		// Settings have their own PlayerPrefs key, apart from Saves.
		Assert.Contains("<autosave>false</autosave>", PlayerPrefs.GetString("Settings"));
	}

	[Fact]
	public void J4_CreditsOpenAndClose()
	{
		Start();
		Cmd("call ProfileSystem ProfileManager ShowCredits");
		Assert.Equal("Credits", Screen("Credits"));
		Cmd("call ProfileSystem ProfileManager HideCredits");
		Assert.Null(GameObject.Find("Credits"));
	}

	[Fact]
	public void J5_ChosenSaveLoadsItsShop()
	{
		EnterGame("Bean There");
		// Saving before the restart puts the named shop into the slot list.
		Cmd("call Manager Manager Save");
		Start(keepSaves: true);
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		// The saved profile is listed by its shop name, between Slot 1 and Slot 2.
		Assert.Equal("Slot 1\nBean There\nSlot 2\nSlot 3", Screen("Saves"));
		Cmd("call SaveSlot(Clone)/Content SaveSlotUI Click");
		Cmd("wait 1");
		Manager mng = PlayStarter();
		Assert.Equal("Bean There", mng.savingMng.activeCoffeeShop.coffeeShopName);
		// A loaded shop skips the welcome screen and shows its saved name on the sign.
		Assert.False(mng.showWelcome);
		Assert.Equal("Bean There", GameObject.FindGameObjectWithTag("CoffeeName").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void J6_WelcomeNamesTheShopAndPicksTheLogo()
	{
		Manager mng = EnterGame(null);
		Cmd("set Welcome/Step1/NameInput InputField text \"Bean There\"");
		// Continue becomes usable once a name is typed.
		Assert.True(Get<Button>("Welcome/Step1/Continue").interactable);
		Cmd("call Welcome WelcomeUIController SetCoffeeShopName");
		Assert.Equal("Bean There", GameObject.FindGameObjectWithTag("CoffeeName").GetComponent<TextMesh>().text);
		Cmd("call Welcome/Step2/Logos/LogoUI(Clone)#1 LogoUI SetLogo");
		// Picking logo #1 sets brandingIndex 1 and ends the welcome, copying the shop name to the
		// profile's company name.
		Assert.Equal(1, mng.savingMng.activeCoffeeShop.brandingIndex);
		Assert.Equal("Bean There", mng.savingMng.activeProfile.companyName);
		Assert.Null(GameObject.Find("Welcome"));
		Assert.True(mng.mainUI.activeSelf);
	}

	[Fact]
	public void J7_RenameTheShopAndChangeItsLogo()
	{
		Manager mng = EnterGame("Bean There");
		Cmd("call Manager Manager ShowEditName");
		// The logo panel's height is 110.
		Assert.Equal(110, Get<RectTransform>("Logos/Panel").sizeDelta.y);
		Cmd("set NameLogo/NameInput InputField text \"Grind House\"");
		Cmd("call Logos/Panel/LogoControllerUI(Clone)#1 LogoControllerUI SetLogoIndex");
		Cmd("call NameLogo NameLogoController SetBrand");
		Assert.Equal("Grind House", GameObject.FindGameObjectWithTag("CoffeeName").GetComponent<TextMesh>().text);
		Assert.Equal(1, mng.savingMng.activeCoffeeShop.brandingIndex);
		Assert.Null(GameObject.Find("NameLogo"));
	}

	[Fact]
	public void NewProfileGetsSave0AndShop0Missions()
	{
		Start();
		Cmd("call ProfileSystem ProfileManager CheckSave");
		SavingSystem.Profile p = Saves().savedProfiles.Single();
		Assert.Equal("Save0", p.name);
		// Same, not Equal: the new shop holds the very missions object returned for shop 0.
		Assert.Same(Get<MissionsManager>("ProfileSystem").GetMissions(0), p.coffeeshops.Single().missions);
		Assert.Contains("<key>FirstCoffeeMain</key>", PlayerPrefs.GetString("Saves"));
	}

	[Fact]
	public void DeletedSlotsProfileIsGoneFromPlayerPrefs()
	{
		Start();
		NewSlot(0);
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		Cmd("call SaveSlot(Clone)/Content SaveSlotUI Delete");
		Assert.Equal("Do you really want to delete this save?\nYes\nNo", Screen("Dialog"));
		RectTransform panel = Get<RectTransform>("Dialog/Content");
		Cmd("wait 0.2");
		// Once the 0.2-second wait lets the panel move, its position minus half its height comes
		// to 190.
		Assert.Equal(190, panel.anchoredPosition.y - panel.sizeDelta.y / 2);
		Cmd("call ProfileSystem StartScreenDialogManager ClickPrimary");
		// Confirming removes the profile from PlayerPrefs, and all three slots show as empty
		// again.
		Assert.DoesNotContain("<name>Save0</name>", PlayerPrefs.GetString("Saves"));
		Assert.Equal("Slot 1\nSlot 2\nSlot 3", Screen("Saves"));
	}

	[Fact]
	public void LockedLocationCannotBeEntered()
	{
		Start();
		NewSlot(0);
		// A locked City Shop shows its Locked marker.
		Assert.True(Commands.Find("CityShop/Locked").activeSelf);
		Cmd("call CityShop LocationPoint Select");
		Assert.False(Get<Button>("CoffeeShopPanel/Play").interactable);
		// Play is still called with the button disabled; the scene stays StartScreen and no shop
		// is added.
		Cmd("call LocationSelector LocationSelector Play");
		Cmd("wait 2");
		Assert.Equal("StartScreen", StandIn.SceneName);
		Assert.Single(Saves().activeProfile.coffeeshops);
	}
}
