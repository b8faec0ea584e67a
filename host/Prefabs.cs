// The prefabs the game instantiates or loads by path, built in code as far as the game looks into them.
// World prefabs (stations, items, machines, food, cup, food bag) come from the catalogues in Resources.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
	/// <summary>Every registered prefab: world prefabs by Resources path, characters and UI rows by name.</summary>
	public static Dictionary<string, GameObject> All;

	/// <summary>Cell size the item footprints assume (their grid slots sit one cell apart).</summary>
	public const float Cell = 1f;

	/// <summary>Employee avatar names; each is also loadable as "Employees/&lt;name&gt;".</summary>
	public static readonly string[] EmployeeAvatars = { "Employee0", "Employee1", "Employee2", "Employee3" };

	public static void Register()
	{
		All = new Dictionary<string, GameObject>();
		RegisterWorld();
		RegisterCharacters();
		RegisterUI();
	}

	static GameObject Add(string key, string path, Func<GameObject> build)
	{
		GameObject go = StandIn.Prefab(path, build);
		All[key] = go;
		return go;
	}

	// ---------------------------------------------------------------------------------------
	// catalogues

	/// <summary>The lines of a Resources text file, split as the game splits them.</summary>
	static string[] Lines(string file)
	{
		TextAsset txt = (TextAsset)Resources.Load(file, typeof(TextAsset));
		if (txt == null) return new string[0];
		return txt.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
	}

	static int Int(string s, int fallback)
	{
		int v;
		return int.TryParse(s.Trim(), out v) ? v : fallback;
	}

	static void RegisterWorld()
	{
		foreach (string line in Lines("station_catalogue"))
		{
			string[] f = line.Split('/');
			if (f.Length < 2) continue;
			string[] s = f.Length > 6 ? f[6].Split('|') : new string[0];
			int[] slots = new int[6];
			int[] defaults = { 1, 1, 1, 2, 1, 2 };
			for (int i = 0; i < 6; i++) slots[i] = i < s.Length ? Int(s[i], defaults[i]) : defaults[i];
			string id = f[1];
			Add(id, id, () => Station(id, slots));
		}

		// Items by type: tables seat 2 (level 0) or 4, chairs, wall items, anything else a one-cell item.
		foreach (string line in Lines("item_catalogue"))
		{
			string[] f = line.Split('/');
			if (f.Length < 6) continue;
			string id = f[1], type = f[5].Trim();
			int level = f.Length > 3 ? Int(f[3], 0) : 0;
			switch (type)
			{
				case "station": { int[] slots = { 1, 1, 1, 2, 1, 2 }; Add(id, id, () => Station(id, slots)); break; }
				case "table": Add(id, id, () => TableItem(id, Math.Min(4, 2 + 2 * level))); break;
				case "chair": Add(id, id, () => Chair(id)); break;
				case "wall": Add(id, id, () => Item(id, Grid.GridType.Wall)); break;
				default: Add(id, id, () => Item(id, Grid.GridType.Normal)); break;
			}
		}

		foreach (string line in Lines("machine_catalogue"))
		{
			string[] f = line.Split('/');
			if (f.Length < 8) continue;
			string id = f[7], type = f[1].Trim();
			Add(id, id, () => Machine(id, type));
		}

		foreach (string line in Lines("food_catalogue"))
		{
			string[] f = line.Split('/');
			if (f.Length < 2) continue;
			string id = f[1];
			Add("Food/" + id, "Food/" + id, () => Food(id));
		}

		// The cup's root Renderer takes the branding texture (AssetManager.CreateCup).
		Add("Models/cups/cup1", "Models/cups/cup1", () => SceneKit.N(null, "cup1:MeshRenderer"));
		Add("Models/FoodBag", "Models/FoodBag", () => SceneKit.N(null, "FoodBag"));
	}

	// ---------------------------------------------------------------------------------------
	// colliders

	/// <summary>The stand-in's collider is a sphere of that radius around its object.</summary>
	static Collider Col(GameObject go, float radius, bool trigger = false)
	{
		Collider c = SceneKit.C<Collider>(go);
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>A (silent) sound clip; every machine AudioSource needs one (StationConfig reads clip.length).</summary>
	static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Sounds/" + name); }

	// ---------------------------------------------------------------------------------------
	// placeable objects

	/// <summary>Root with a DragObject of that type, a Pivot and the grid slots (the first is parentSlot).</summary>
	static DragObject Placeable(GameObject root, Grid.GridType type, params (Vector3 pos, Grid.GridType cell, Vector3 rot)[] cells)
	{
		SceneKit.N(root.transform, "Pivot");
		Col(root, 0.5f * Cell);
		Transform[] slots = new Transform[cells.Length];
		for (int i = 0; i < cells.Length; i++)
		{
			GameObject s = SceneKit.N(root.transform, "GridSlot" + i + ":GridConfig");
			s.transform.localPosition = cells[i].pos;
			GridConfig g = s.GetComponent<GridConfig>();
			g.type = cells[i].cell;
			g.rotation = cells[i].rot;
			slots[i] = s.transform;
		}
		DragObject d = SceneKit.C<DragObject>(root);
		d.type = type;
		d.gridSlots = slots;
		d.parentSlot = slots[0];
		return d;
	}

	static GameObject Item(string id, Grid.GridType type)
	{
		GameObject root = SceneKit.N(null, id);
		Placeable(root, type, (Vector3.zero, Grid.GridType.Normal, Vector3.zero));
		return root;
	}

	static GameObject Chair(string id)
	{
		GameObject root = SceneKit.N(null, id);
		Placeable(root, Grid.GridType.Chair, (Vector3.zero, Grid.GridType.Chair, Vector3.zero));
		SceneKit.N(root.transform, "SitPivot").transform.localPosition = new Vector3(0, 0.5f, 0);
		return root;
	}

	/// <summary>A table cell with chair cells around it (left, right, then front and back), each chair turned to the table.</summary>
	static GameObject TableItem(string id, int chairs)
	{
		GameObject root = SceneKit.N(null, id);
		var cells = new List<(Vector3, Grid.GridType, Vector3)> { (Vector3.zero, Grid.GridType.Table, Vector3.zero) };
		(Vector3, Vector3)[] around = {
			(new Vector3(-Cell, 0, 0), new Vector3(0, 90, 0)), (new Vector3(Cell, 0, 0), new Vector3(0, 270, 0)),
			(new Vector3(0, 0, -Cell), new Vector3(0, 0, 0)), (new Vector3(0, 0, Cell), new Vector3(0, 180, 0)) };
		for (int i = 0; i < chairs && i < around.Length; i++) cells.Add((around[i].Item1, Grid.GridType.Chair, around[i].Item2));
		Placeable(root, Grid.GridType.Table, cells.ToArray());

		GameObject t = SceneKit.N(root.transform, "Table:Table");
		Col(t, 1.5f * Cell, true);
		GameObject spawn = SceneKit.N(t.transform, "SpawnPosition");
		spawn.transform.localPosition = new Vector3(0, 0, -1.5f * Cell);
		Table table = t.GetComponent<Table>();
		table.spawnPosition = spawn.transform;
		table.available = false;
		return root;
	}

	/// <summary>
	/// A station from its catalogue slots (grinder, brewer, espresso, airpot, blender, employees): a counter one cell
	/// deep with the machine slots on it, the till in front (-z) and the staff behind (+z).
	/// </summary>
	static GameObject Station(string id, int[] slots)
	{
		GameObject root = SceneKit.N(null, id);
		int machines = slots[0] + slots[1] + slots[2] + slots[3] + slots[4];
		int width = Math.Max(3, (machines + 1) / 2);
		var cells = new (Vector3, Grid.GridType, Vector3)[width];
		float left = -(width - 1) * 0.5f * Cell;
		for (int i = 0; i < width; i++) cells[i] = (new Vector3(left + i * Cell, 0, 0), Grid.GridType.Station, Vector3.zero);
		Placeable(root, Grid.GridType.Station, cells);

		StationConfig sc = SceneKit.C<StationConfig>(root);
		string[] types = { "Grinder", "Brewer", "Espresso", "Airpot", "Blender" };
		Transform[][] arrays = new Transform[5][];
		int n = 0;
		for (int t = 0; t < 5; t++)
		{
			arrays[t] = new Transform[slots[t]];
			for (int i = 0; i < slots[t]; i++, n++)
			{
				GameObject slot = SceneKit.N(root.transform, types[t] + "Slot" + i + ":MachineController");
				slot.transform.localPosition = new Vector3(left + (n / 2) * Cell, 1f, (n % 2) * 0.4f * Cell);
				slot.GetComponent<MachineController>().type = types[t];
				arrays[t][i] = slot.transform;
			}
		}
		sc.grinder = arrays[0];
		sc.brewer = arrays[1];
		sc.espresso = arrays[2];
		sc.airpot = arrays[3];
		sc.blender = arrays[4];
		sc.brewerControllers = new List<MachineController>();
		sc.airpotControllers = new List<MachineController>();

		GameObject orderSpot = SceneKit.N(root.transform, "OrderSpot");
		orderSpot.transform.localPosition = new Vector3(left, 0, -Cell);
		GameObject cashier = SceneKit.N(root.transform, "Cashier:Cashier");
		cashier.transform.localPosition = new Vector3(left, 0, -Cell);
		Col(cashier, 0.5f * Cell, true);
		cashier.GetComponent<Cashier>().orderSpot = orderSpot.transform;

		GameObject spawns = SceneKit.N(root.transform, "EmployeeSpawnPoints");
		for (int i = 0; i < slots[5]; i++)
		{
			GameObject sp = SceneKit.N(spawns.transform, "EmployeeSP" + i + ":EmployeeSP");
			sp.transform.localPosition = new Vector3(left + Math.Min(i, width - 1) * Cell, 0, Cell);
			sp.GetComponent<EmployeeSP>().eType = i == 0 ? EmployeeController.employeeType.Cashier : EmployeeController.employeeType.Brewer;
		}
		SceneKit.N(root.transform, "Employees");

		GameObject foodSlots = SceneKit.N(root.transform, "FoodSlots");
		for (int i = 0; i < 3; i++)
		{
			GameObject fs = SceneKit.N(foodSlots.transform, "FoodSlot" + i + ":FoodSlot");
			fs.transform.localPosition = new Vector3(left + (width - 1) * Cell, 1f, -0.3f * Cell + i * 0.3f * Cell);
			fs.GetComponent<FoodSlot>().slot = i;
			GameObject button = SceneKit.N(fs.transform, "AddFoodButton:MeshRenderer,AddFoodButton");
			button.GetComponent<AddFoodButton>().hoverMat = new Material();
			button.layer = 14;
			Col(button, 0.15f * Cell);
		}

		GameObject cam = SceneKit.N(root.transform, "DisplayCamera:Camera");
		cam.transform.localPosition = new Vector3(left + (width - 1) * Cell, 1.5f, -1.5f * Cell);
		cam.SetActive(false);

		GameObject display = SceneKit.N(root.transform, "FoodDisplay:FoodDisplayManager");
		display.transform.localPosition = new Vector3(left + (width - 1) * Cell, 1f, 0);
		Col(display, 0.3f * Cell);
		GameObject outline = SceneKit.N(display.transform, "Outline");
		outline.SetActive(false);
		FoodDisplayManager fdm = display.GetComponent<FoodDisplayManager>();
		fdm.displayCamera = cam;
		fdm.outline = outline;
		fdm.removeButton = new GUIStyle();
		sc.foodManager = fdm;
		return root;
	}

	// ---------------------------------------------------------------------------------------
	// machines and food

	/// <summary>A machine: MachineCollider (the GetParentController receiver) with a collider, and the sound sources its type plays.</summary>
	static GameObject Machine(string id, string type)
	{
		GameObject root = SceneKit.N(null, id + ":MachineCollider");
		Col(root, 0.5f * Cell);
		int sources = type == "Espresso" ? 2 : type == "Airpot" ? 0 : 1;
		for (int i = 0; i < sources && Clip(type + i) != null; i++)
			StandIn.AddComponent<AudioSource>(root).clip = Clip(type + i);
		return root;
	}

	static GameObject Food(string id)
	{
		GameObject root = SceneKit.N(null, id + ":FoodItem");
		root.layer = 15;
		Col(root, 0.5f * Cell);
		SceneKit.Tree(root, "Food1", "Food2", "Food3");
		root.GetComponent<FoodItem>().foodSprite = StandIn.BlankSprite();
		return root;
	}
}
