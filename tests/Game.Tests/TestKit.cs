// The shared fixture: a fresh stand-in and fresh saves per test, the host's scenes, and the host's commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestKit
{
	/// <summary>Resets the engine, registers the host's scenes; fresh saves unless keepSaves (a second run of the game).</summary>
	public static void Init(bool keepSaves = false)
	{
		string prefs = keepSaves ? StandIn.PlayerPrefsFile : Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
		StandIn.Reset();
		StandIn.PlayerPrefsFile = prefs;
		StandIn.Seed(1);
		HostGame.Register();
	}

	/// <summary>Starts the program as the host does and runs until the start screen is up.</summary>
	public static void Start(bool keepSaves = false)
	{
		Init(keepSaves);
		StandIn.LoadScene(HostGame.FirstScene);
		RunUntil(() => StandIn.SceneName == "StartScreen");
		StandIn.Frame();
	}

	/// <summary>From the start screen into the starter shop: the first empty slot, the starter location, Play.
	/// Names the shop on the welcome screen (and picks logo 0) unless name is null.</summary>
	public static Manager EnterGame(string name = "P")
	{
		Start();
		Cmd("call ProfileSystem ProfileManager ShowProfiles");
		Cmd("call EmptySaveSlot(Clone)#0 EmptySaveSlotUI Click");
		Cmd("wait 1");
		Cmd("call StarterShop LocationPoint Select");
		Cmd("call LocationSelector LocationSelector Play");
		Manager mng = WaitForGame();
		if (name != null)
		{
			Cmd("set Welcome/Step1/NameInput InputField text \"" + name + "\"");
			Cmd("call Welcome WelcomeUIController SetCoffeeShopName");
			Cmd("call Welcome/Step2/Logos/LogoUI(Clone)#0 LogoUI SetLogo");
		}
		return mng;
	}

	/// <summary>Runs until the game scene's Manager has started.</summary>
	public static Manager WaitForGame()
	{
		Manager mng = null;
		RunUntil(() => (mng = GameObject.Find("Manager")?.GetComponent<Manager>()) != null && mng.levels != null && mng.levels.Length > 0);
		return mng;
	}

	public static void RunUntil(Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++) StandIn.Frame();
		if (!done()) throw new TimeoutException("not reached in " + seconds + " s");
	}

	public static string Cmd(string line) { return Commands.Run(line); }

	/// <summary>What `show obj` prints.</summary>
	public static string Screen(string obj) { return Commands.Screen(Commands.Find(obj)); }

	public static T Get<T>(string obj) where T : Component { return Commands.Find(obj).GetComponent<T>(); }
}
