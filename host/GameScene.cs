// The game scene, registered once per Enumerators.CoffeeShops name (same content for each): the objects, children,
// components and inspector fields the game's code looks up, wired as they mean. World part here; the UI in GameSceneUI.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
	public static void Register()
	{
		foreach (Enumerators.CoffeeShops shop in Enum.GetValues(typeof(Enumerators.CoffeeShops)))
			StandIn.RegisterScene(shop.ToString(), Build);
	}

	/// <summary>Floor cells (x by z, one unit each) and the walk lattice on them.</summary>
	const int FloorColumns = 10, FloorRows = 8;

	static void Build()
	{
		pending.Clear();
		// The Manager object first: its siblings' Awake and Start find it. Trending starts before Manager, so a
		// loaded trend is not reset by Trending.Start.
		GameObject manager = N(null, "Manager:SavingSystem,Trending,RandomEvents,Manager,NotificationScreen,IconNotifications,"
			+ "Tooltip,ContextHandler,EditDisappear,EmployeeManager,SoundManager,MusicManager,Bonuses,DrinkReputationManager");

		World();
		Ui();
		WireManager(manager);
		WirePending();
		Serialized.Defaults();
	}

	// ---------------------------------------------------------------------------------------------------
	// world: cameras, walking, grid, walls, shop sign

	static void World()
	{
		GameObject gameCamera = N(null, "Game Camera:Camera,GameCamera,EffectsManager");
		// The screen effects (EffectsManager.effects, by Enumerators.Effects), off until started.
		Set<EffectsManager>(gameCamera, "effects=LevelUp|MissionComplete");
		foreach (string effect in new[] { "LevelUp", "MissionComplete" }) N(gameCamera.transform, effect).SetActive(false);
		gameCamera.transform.position = new Vector3(5f, 12f, -12f);
		gameCamera.transform.eulerAngles = new Vector3(45f, 0f, 0f);
		GameObject menuCamera = N(null, "Menu Camera:Camera");
		Set<GameCamera>(gameCamera, "menuCamera=/Menu Camera");
		GameCamera gc = gameCamera.GetComponent<GameCamera>();
		gc.xLimits = new Vector2(-10f, 10f);
		gc.yLimits = new Vector2(-10f, 10f);
		menuCamera.transform.position = gameCamera.transform.position;

		GameObject mainCamera = N(null, "Main Camera:Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = gameCamera.transform.position;

		// Customers come in at the spawner, walk to the station's till and leave through the exit, both
		// in front of the floor (-z).
		GameObject spawner = N(null, "Spawner:Spawner,Groups,AudioSource");
		spawner.transform.position = new Vector3(-3f, 0f, -4f);
		Set<Spawner>(spawner, "clientMale=@Client", "clientFemale=@ClientFemale", "specialClient=@ClientSpecial",
			"reviewerAvatar=@ClientReviewer", "spawnTime=5", "specialClientEnabled=true");
		spawner.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Crowd");

		GameObject exit = N(null, "Exit:Exit,Collider");
		exit.transform.position = new Vector3(FloorColumns + 3f, 0f, -4f);
		Collider exitCollider = exit.GetComponent<Collider>();
		exitCollider.isTrigger = true;
		exitCollider.radius = 1f;

		N(null, "A*:AstarPath");
		N(null, "Points");

		// The floor grid (found by name, tagged "Grid") and two walls (tag "Wall", vertical grids).
		// (Rays hit the object the pointer is over; its tag is the collider's tag.)
		GameObject floor = N(null, "Grid:Grid");
		floor.tag = "Grid";
		Set<Grid>(floor, "width=1", "height=1", "rows=" + FloorRows, "columns=" + FloorColumns,
			"walkingRows=" + FloorRows, "walkingColumns=" + FloorColumns, "cam=/Game Camera");

		GameObject back = N(null, "Wall Back:Grid");
		back.tag = "Wall";
		back.transform.position = new Vector3(0f, 0f, FloorRows);
		Set<Grid>(back, "width=1", "height=1", "rows=3", "columns=" + FloorColumns, "vertical=true", "cam=/Game Camera");
		GameObject left = N(null, "Wall Left:Grid");
		left.tag = "Wall";
		Set<Grid>(left, "width=1", "height=1", "rows=3", "columns=" + FloorRows, "vertical=true", "rotate=true", "cam=/Game Camera");
		N(null, "GridManager:GridManager");
		Set<GridManager>(Root("GridManager"), "grids=/Grid|/Wall Back|/Wall Left");

		// The logo on the back wall (its texture is the chosen branding) and the shop name signs.
		GameObject logo = N(null, "Logo:MeshRenderer,EditShader");
		logo.transform.position = new Vector3(FloorColumns * 0.5f, 2f, FloorRows - 0.05f);
		logo.GetComponent<EditShader>().editMat = new Material();
		foreach (string sign in new[] { "ShopName", "ShopNameOutside" })
		{
			GameObject name = N(null, sign + ":TextMesh,TextMeshSize");
			name.tag = "CoffeeName";
		}
		N(null, "Ceiling").tag = "EditDisappear";

		GameObject library = N(null, "LocationLibrary:LocationLibrary");
		LocationLibrary lib = library.GetComponent<LocationLibrary>();
		lib.locations = Locations();

		// The awards stage: spotlights sweep, the winner's name appears at MeshText.
		GameObject awards = N(null, "Awards:AwardsManager,Animator");
		awards.transform.position = new Vector3(FloorColumns * 0.5f, 0f, FloorRows * 0.5f);
		for (int i = 0; i < 3; i++)
		{
			GameObject spot = N(awards.transform, "Spotlight" + i + ":SpotlightAnimation");
			Set<SpotlightAnimation>(spot, "winner=/Awards/Group/Stage", "spotlight=Light", "winnerRotation=" + (i - 1) * 15);
		}
		Set<AwardsManager>(awards, "spotlights=Spotlight0|Spotlight1|Spotlight2", "meshText=Group/MeshText",
			"effects=Group/Confetti|Group/Fireworks", "group=Group");
		Animator awardsAnim = awards.GetComponent<Animator>();
		StandIn.AnimatorState(awardsAnim, "Idle", 0f, null);
		StandIn.AnimatorState(awardsAnim, "FadeInAwards", 2f, "Idle", new AwardsFadeIn());
		StandIn.AnimatorDefault(awardsAnim, "Idle");
	}

	/// <summary>The shops of Enumerators.CoffeeShops, indexed by id (CoffeeShop.id indexes this list).</summary>
	public static List<CoffeeShopLocation> Locations()
	{
		var list = new List<CoffeeShopLocation>();
		string[] names = { "Starter Shop", "City Shop" };
		string[] texts = { "A small place to start your coffee business.", "A busy corner in the city centre." };
		foreach (Enumerators.CoffeeShops shop in Enum.GetValues(typeof(Enumerators.CoffeeShops)))
		{
			int i = (int)shop;
			list.Add(new CoffeeShopLocation
			{
				id = i, coffeeShop = shop, name = i < names.Length ? names[i] : shop.ToString(),
				description = i < texts.Length ? texts[i] : string.Empty, preview = StandIn.BlankSprite()
			});
		}
		return list;
	}

	// ---------------------------------------------------------------------------------------------------
	// the Manager object's inspector fields

	static void WireManager(GameObject manager)
	{
		Set<Manager>(manager, "weekTime=45", "grid=/Grid|/Wall Back|/Wall Left",
			"emotions=#6", "progressBack=#",
			"storeRef=/Store", "mainUI=/MainUI", "managerMenu=/ManagerMenu", "supplyScreen=/SupplyMenu",
			"assignScreen=/AssignMachinesMenu", "foodScreen=/FoodManagerMenu", "welcomeScreen=/Welcome",
			"brewingScreen=/BrewerMenu", "addDrinksScreen=/AddDrinksMenu", "hireScreen=/Hire",
			"workstationScreen=/Workstation", "trainingScreen=/Training", "logoScreen=/NameLogo",
			"emotionsScreen=/EmotionsMenu", "MachineReplaceScreen=/MachineReplace", "dragOptionsScreen=/DragOptions",
			"coffeeAwards=/Awards", "loadingMng=/Loading", "missionsMng=/Missions");
		Manager m = manager.GetComponent<Manager>();
		// DragObject's image buttons (no text): the player clicks them by these names.
		m.okButtonStyle = new GUIStyle { name = "OK" };
		m.rotateButtonStyle = new GUIStyle { name = "Rotate" };
		m.emotionalState = new[] { "Furious", "Angry", "Unhappy", "Fine", "Happy", "Delighted" };
		m.seasons = new[] { Season("Spring", "Flowers and fresh mornings."), Season("Summer", "Hot days: cold drinks sell."),
			Season("Autumn", "Leaves fall, warm drinks come back."), Season("Winter", "Cold outside: hot drinks sell.") };

		Set<NotificationScreen>(manager, "dialog=/Dialog", "dialogContent=/Dialog/Content", "characters=#3", "badges=#7",
			"dialogTextures=#2", "messageBg=#", "supplyIcon=#", "headerTexture=#", "whiteTexture=#", "itemPreviewPrefab=@ItemPreview");
		manager.GetComponent<NotificationScreen>().avatars = new List<Character>
		{
			new Character { character = Enumerators.Characters.MrDanger, name = "Mr. Danger", preview = StandIn.BlankSprite() },
			new Character { character = Enumerators.Characters.Latteau, name = "Mr. Latteau", preview = StandIn.BlankSprite() },
			new Character { character = Enumerators.Characters.BrandyStyson, name = "Brandy Styson", preview = StandIn.BlankSprite() },
		};
		Set<IconNotifications>(manager, "testImg=#");
		Set<Tooltip>(manager, "background=#", "header=#", "grinderTexture=#", "brewerTexture=#", "espressoTexture=#", "blenderTexture=#");
		Set<ContextHandler>(manager, "employeeContextMenu=/EmployeeContextMenu");
		Set<SoundManager>(manager, "audioSettings=/Settings", "sounds=" + string.Join("|",
			new[] { "Money", "LevelUp", "ReputationUp", "AwardsIntro", "AwardsReveal", "Delivery", "Objective" }.Select(s => "Sounds/" + s + ":AudioSource")));
		Set<MusicManager>(manager, "backgroundMusic=Music/Background:AudioSource", "awardsMusic=Music/Awards:AudioSource",
			"drumRoll=Music/DrumRoll:AudioSource", "drumRollEnd=Music/DrumRollEnd:AudioSource");
		foreach (AudioSource source in manager.transform.GetComponentsInChildren<AudioSource>()) source.clip = Resources.Load<AudioClip>(source.transform.parent.name + "/" + source.name);
	}

	static Manager.Seasons Season(string name, string description)
	{
		return new Manager.Seasons { name = name, description = description, logo = StandIn.BlankSprite(), background = StandIn.BlankSprite() };
	}

	/// <summary>Ends the awards fade-in as its animation events did: the stage shows and the welcome talk starts.</summary>
	public class AwardsFadeIn : StateMachineBehaviour
	{
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			AwardsManager awards = animator.GetComponent<AwardsManager>();
			awards.ShowAwardsGroup();
			awards.SwitchState(1);
		}
	}
}
