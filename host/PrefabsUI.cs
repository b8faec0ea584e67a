// UI row prefabs the menus instantiate from their inspector fields: the children they FindChild, the components
// they get and the fields the row scripts read. Key = the row's main component type (or a plain name for rows
// without one), no Resources path.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Prefabs
{
	/// <summary>A UI row: root with RectTransform and the listed components, built by fill.</summary>
	static GameObject Row(string key, string comps, Action<GameObject> fill)
	{
		// Registers a factory under key; the returned object is what All["EmployeeSlot"] and
		// requirement below keep.
		return Add(key, null, () =>
		{
			GameObject root = new GameObject { name = key };
			// The RectTransform comes first, then the listed components, then fill.
			StandIn.AddComponent<RectTransform>(root);
			SceneKit.Add(root, comps);
			fill(root);
			return root;
		});
	}

	/// <summary>SceneKit.U under a row's root.</summary>
	static GameObject U(GameObject root, string spec) { return SceneKit.U(root.transform, spec); }

	static T UC<T>(GameObject root, string spec) where T : Component { return U(root, spec).GetComponent<T>(); }

	/// <summary>Ten star objects under parent ("Quality", "Speed"): one star per 10 stat points.</summary>
	static GameObject[] Stars(GameObject root, string parent)
	{
		// Always exactly ten, Star0..Star9, under the given parent.
		GameObject[] stars = new GameObject[10];
		for (int i = 0; i < 10; i++) stars[i] = U(root, parent + "/Star" + i + ":Image");
		return stars;
	}

	/// <summary>Name, Description (Text) and Preview (Image): the list rows of beans, crates, food, items and machines.</summary>
	static void Listed(GameObject root) { Us(root, "Name:Text", "Description:Text", "Preview:Image"); }

	static void Roasts(GameObject root) { Us(root, "!Blonde:Image", "!Medium:Image", "!Dark:Image"); }

	/// <summary>Batch and crate rows: Use, Name, Freshness/{Fresh,Arrow}, Previews/Preview0..4, Plus, Quantity.</summary>
	static void Stock(GameObject root)
	{
		Us(root, "!Use:Image", "Name:Text", "Freshness/Fresh:Text", "Freshness/Arrow:Image", "Plus:Text", "Quantity:Text");
		// Five previews, Preview0..Preview4.
		for (int i = 0; i < 5; i++) U(root, "!Previews/Preview" + i + ":Image");
	}

	static void RegisterUI()
	{
		// Store slots (Store.slotPrefab / slotPrefabCoffee): Name, Price, Locked/Level, Preview, New; tag Slot.
		Action<GameObject> storeSlot = r =>
		{
			r.tag = "Slot";
			Us(r, "Name:Text", "Price:Text", "Locked/Level:Text", "Preview:Image", "!New:Image");
			// "Locked" already exists as the parent of Locked/Level made just above.
			r.GetComponent<StoreSlot>().locked = U(r, "Locked");
		};
		Row("StoreSlot", "StoreSlot,Image,Button", storeSlot);
		// Both store slot keys use the same builder; only the root name (the key) differs.
		Row("StoreSlotCoffee", "StoreSlot,Image,Button", storeSlot);

		// Store.EmployeeSlotPrefab: the employee card with its Controls.
		All["EmployeeSlot"] = Row("EmployeeControlsUI", "Image", r =>
		{
			Us(r, "Name:Text", "Level:Text", "Speed:Text", "Service:Text", "Barista:Text", "Salary:Text", "State:Text", "Preview:Image");
			U(r, "Controls:EmployeeControlsUI");
			foreach (string b in new[] { "Assign", "Unassign", "Train", "Fire" }) U(r, "Controls/" + b + ":Image,Button");
		});
		// Store.AddEmployeePrefab: the trailing "add employee" card.
		Row("AddEmployee", "Image,Button", r => U(r, "Text:Text"));

		// SupplyMenuController.batchSlotPrefab / foodSlotPrefab / supplyRemainingPrefab.
		Row("BatchControllerUI", "BatchControllerUI,Image", r =>
		{
			Stock(r);
			Roasts(r);
			// Batch rows build Assign and Remove here; crate rows instead keep them in
			// CrateControllerUI's fields.
			Us(r, "Assign:Image,Button", "Remove:Image,Button");
			BatchControllerUI b = r.GetComponent<BatchControllerUI>();
			b.use = U(r, "Use");
			b.fresh = UC<Text>(r, "Freshness/Fresh");
			b.arrow = UC<RectTransform>(r, "Freshness/Arrow");
			b.previews = U(r, "Previews").transform;
			b.plus = UC<Text>(r, "Plus");
			b.quantity = UC<Text>(r, "Quantity");
		});
		Row("CrateControllerUI", "CrateControllerUI,Image", r =>
		{
			Stock(r);
			CrateControllerUI c = r.GetComponent<CrateControllerUI>();
			c.use = U(r, "Use");
			c.fresh = UC<Text>(r, "Freshness/Fresh");
			c.arrow = UC<RectTransform>(r, "Freshness/Arrow");
			c.previews = U(r, "Previews").transform;
			c.plus = UC<Text>(r, "Plus");
			c.quantity = UC<Text>(r, "Quantity");
			c.assign = U(r, "Assign:Image,Button");
			c.remove = U(r, "!Remove:Image,Button");
		});
		Row("SupplyRemainingControllerUI", "SupplyRemainingControllerUI,Image", r =>
			r.GetComponent<SupplyRemainingControllerUI>().remainingText = UC<Text>(r, "Text:Text"));

		// BeanSupplyController.beanSlotPrefab / FoodSupplyController.beanSlotPrefab.
		Row("BeanControllerUI", "BeanControllerUI,Image", r => { Listed(r); Roasts(r); });
		Row("FoodControllerUI", "FoodControllerUI,Image", Listed);

		// AssignMachineController.machineSlotPrefab.
		Row("AssignMachineControllerUI", "AssignMachineControllerUI,Image", r =>
		{
			Us(r, "Name:Text", "Preview:Image");
			AssignMachineControllerUI a = r.GetComponent<AssignMachineControllerUI>();
			a.idle = U(r, "!Idle:Image");
			a.brewing = U(r, "!Brewing:Image");
			a.broken = U(r, "!Broken:Image");
			a.assign = U(r, "!Assign:Image,Button");
			a.assigned = U(r, "!Assigned:Image");
			a.remove = U(r, "!Remove:Image,Button");
			a.removeDeact = U(r, "!RemoveDeact:Image");
			a.assignedToOther = U(r, "!AssignedToOther:Image");
			a.qualityStars = Stars(r, "Quality");
			a.speedStars = Stars(r, "Speed");
		});

		// BrewingController.airpotPrefab.
		Row("AirpotControllerUI", "AirpotControllerUI,Image", r =>
		{
			AirpotControllerUI a = r.GetComponent<AirpotControllerUI>();
			a.unselected = U(r, "Unselected:Image,Button");
			a.selected = U(r, "!Selected:Image,Button");
			a.used = U(r, "!Used:Image,Button");
			a.cups = UC<Text>(r, "Cups:Text");
		});

		// DrinkControllerUI.machineRequirement: an icon with its machine name (and a tooltip).
		GameObject requirement = Row("ProductUITooltip", "Image,ProductUITooltip", r => U(r, "Text:Text"));

		// AddDrinksController.drinkSlotPrefab.
		Row("DrinkControllerUI", "DrinkControllerUI,Image", r =>
		{
			DrinkControllerUI d = r.GetComponent<DrinkControllerUI>();
			d.addButton = U(r, "Add:Image,Button");
			d.removeButton = U(r, "Remove:Image,Button");
			d.status = U(r, "Status:Text");
			d.drinkName = UC<Text>(r, "Name:Text");
			d.description = UC<Text>(r, "Description:Text");
			d.requirements = UC<Text>(r, "Requirements:Text");
			d.preview = UC<Image>(r, "Preview:Image");
			d.seasonal = UC<Image>(r, "!Seasonal:Image,ProductUITooltip");
			d.requirementPanel = U(r, "RequirementPanel").transform;
			d.machineRequirement = requirement;
			d.repModifierColor = UC<Image>(r, "RepModifier:Image,ProductUITooltip");
			// The RepModifier child was made on the line above, so this reads the ProductUITooltip
			// on that same object.
			d.repModifierTooltip = r.transform.FindChild("RepModifier").GetComponent<ProductUITooltip>();
			d.repModifierText = UC<Text>(r, "RepModifier/Text:Text");
			d.temperatureColor = UC<Image>(r, "Temperature:Image,ProductUITooltip");
			d.temperatureText = UC<Text>(r, "Temperature/Text:Text");
			// All four machine sprites share one blank sprite.
			d.grinderSprite = d.brewerSprite = d.espressoSprite = d.blenderSprite = StandIn.BlankSprite();
		});

		// DrinksMenuController.drinkCategoryPrefab / drinkSlotPrefab.
		Row("DrinkCategory", "Image", r => U(r, "Header/Text:Text"));
		Row("DrinkControllerNewMenuUI", "DrinkControllerNewMenuUI,Image", r =>
		{
			DrinkControllerNewMenuUI d = r.GetComponent<DrinkControllerNewMenuUI>();
			d.drinkName = UC<Text>(r, "Name:Text");
			d.preview = UC<Image>(r, "Preview:Image");
			d.temperatureColor = UC<Image>(r, "Temperature:Image,ProductUITooltip");
			d.temperatureText = UC<Text>(r, "Temperature/Text:Text");
			d.repModifier = U(r, "RepModifier:Image,ProductUITooltip");
			// Color and tooltip come from the same RepModifier object.
			d.repModifierColor = d.repModifier.GetComponent<Image>();
			d.repModifierTooltip = d.repModifier.GetComponent<ProductUITooltip>();
			d.repModifierText = UC<Text>(r, "RepModifier/Text:Text");
			d.seasonal = U(r, "!Seasonal:Image,ProductUITooltip");
			d.status = UC<Text>(r, "Status:Text");
			d.serving = U(r, "!Serving:Image");
			d.notServing = U(r, "!NotServing:Image");
			d.requirementsTooltip = UC<MachineRequirementsTooltip>(r, "Requirements:Image,MachineRequirementsTooltip");
			U(r, "Remove:Image,Button");
		});

		// ItemsMenuController / MachinesMenuController.itemSlotPrefab.
		Row("ItemControllerUI", "ItemControllerUI,Image", r => { Listed(r); Us(r, "Counter/Text:Text", "Place:Image,Button", "Sell:Image,Button"); });
		Row("MachineControllerUI", "MachineControllerUI,Image", r => { Listed(r); Us(r, "Requirements:Text", "Counter/Text:Text", "Place:Image,Button", "Sell:Image,Button"); });

		// WsMachinesController.itemPrefab / emptySlotPrefab, MachineReplaceController.machineSlotPrefab.
		Row("WsMachineControllerUI", "WsMachineControllerUI,Image", r =>
		{
			Us(r, "Name:Text", "Preview:Image", "Store:Image,Button");
			WsMachineControllerUI w = r.GetComponent<WsMachineControllerUI>();
			w.state = UC<Text>(r, "State:Text");
			w.idle = U(r, "Idle:Image");
			w.brewing = U(r, "!Brewing:Image");
			w.qualityStars = Stars(r, "Quality");
			w.speedStars = Stars(r, "Speed");
		});
		Row("WsEmptySlot", "Image", r => U(r, "Text:Text"));
		Row("MachineReplaceControllerUI", "MachineReplaceControllerUI,Image", r =>
		{
			Us(r, "Name:Text", "Preview:Image", "Replace:Image,Button");
			MachineReplaceControllerUI m = r.GetComponent<MachineReplaceControllerUI>();
			m.state = UC<Text>(r, "State:Text");
			m.idle = U(r, "Idle:Image");
			m.brewing = U(r, "!Brewing:Image");
			m.qualityStars = Stars(r, "Quality");
			m.speedStars = Stars(r, "Speed");
		});

		// MarketingMenuController.itemSlotPrefab.
		Row("MarketingControllerUI", "MarketingControllerUI,Image", r =>
		{
			Us(r, "Header/Name:Text", "Preview:Image", "Header/Action/Text:Text");
			MarketingControllerUI m = r.GetComponent<MarketingControllerUI>();
			m.action = U(r, "Header/Action:Image,Button");
			m.active = U(r, "!Header/Active:Image");
		});

		// TrainingController.coursePrefab.
		Row("CourseControllerUI", "CourseControllerUI,Image", r =>
			Us(r, "Name:Text", "Barista:Text", "Service:Text", "Speed:Text", "Cost:Text", "Level/Text:Text", "Train:Image,Button"));

		// HireController.hirePrefab.
		Row("EmployeeHireUI", "EmployeeHireUI,Image", r =>
		{
			EmployeeHireUI h = r.GetComponent<EmployeeHireUI>();
			h.chart1 = UC<RectTransform>(r, "Chart1:Image");
			h.chart2 = UC<RectTransform>(r, "Chart2:Image");
			h.chart3 = UC<RectTransform>(r, "Chart3:Image");
			h.barista = UC<Text>(r, "Barista:Text");
			h.service = UC<Text>(r, "Service:Text");
			h.speed = UC<Text>(r, "Speed:Text");
			h.salary = UC<Text>(r, "Salary:Text");
		});

		// WelcomeUIController.logoPrefab / NameLogoController.logoPrefab.
		Row("LogoUI", "Image,Button,LogoUI", r => { });
		Row("LogoControllerUI", "Toggle,LogoControllerUI", r => U(r, "Background:Image"));

		// FoodManagerController.foodItem.
		Row("FoodItemManagerControllerUI", "FoodItemManagerControllerUI,Image", r => { Listed(r); U(r, "Assign:Image,Button"); });

		// NotificationScreen.itemPreviewPrefab.
		Row("ItemPreview", "Image", r => { });
	}
}
