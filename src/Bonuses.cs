using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Variety bonuses of what the shop offers, as fractions (0.123 is 12.3%).
/// </summary>
public class Bonuses : MonoBehaviour {
	public float drinksVariety;
	public float foodVariety;
	public float beanVariety;
	/// <summary>
	/// Each different drink, food or bean on offer beyond the first adds this much.
	/// </summary>
	public float perKind = 0.02f;

	private Manager mng;

	void Awake()
	{
		mng = GetComponent<Manager>();
	}

	void Update()
	{
		HashSet<string> drinks = new HashSet<string>();
		foreach (Manager.Drink d in mng.menuDrinks)
			if (d.active)
				drinks.Add(d.assetId);

		HashSet<string> food = new HashSet<string>();
		foreach (Manager.FoodSlotConfig f in mng.foodSlots)
			food.Add(f.food.assetId);

		// Beans count while they are assigned to a brewer or an espresso machine.
		HashSet<string> beans = new HashSet<string>();
		foreach (Manager.CoffeeBatch b in mng.availableBatches)
			if (b.brewer > 0 || b.espresso > 0)
				beans.Add(b.bean.assetId);

		drinksVariety = Variety(drinks.Count);
		foodVariety = Variety(food.Count);
		beanVariety = Variety(beans.Count);
	}

	private float Variety(int kinds)
	{
		return perKind * Mathf.Max(0, kinds - 1);
	}
}
