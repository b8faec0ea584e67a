using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The till of a station: the queue of customers and the order being served.
/// </summary>
public class Cashier : MonoBehaviour {
	public List<Client> clients = new List<Client>();
	public Transform lastInLine;
	public Transform customerOrdering;
	public Transform orderSpot;
	public EmployeeController.state cashierState;
	public EmployeeController cashierEmp;

	// Seconds a customer spends ordering at a station with no speed; each 100 points of staff
	// and machine speed add one more order in that time.
	const float orderTime = 10f;

	Manager mng;

	void Awake()
	{
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	void OnTriggerEnter(Collider col)
	{
		TakeOrder(col.GetComponent<Client>());
	}

	void OnTriggerStay(Collider col)
	{
		TakeOrder(col.GetComponent<Client>());
	}

	/// <summary>
	/// A lining customer at the counter orders when it heads the queue, or when the queue is empty.
	/// </summary>
	void TakeOrder(Client c)
	{
		if (c == null || c.currentState != Client.state.line || customerOrdering != null)
			return;
		if (!clients.Contains(c))
		{
			if (clients.Count > 0)
				return;
			AddClient(c);
		}
		if (clients[0] != c)
			return;

		customerOrdering = c.transform;
		customerOrdering.SetParent(orderSpot);
		customerOrdering.localRotation = Quaternion.identity;
		c.SwitchState(Client.state.order);
		c.SetTime(orderTime * 100f / (100f + mng.employeeMng.GetSpeed() + mng.stationConfig.GetMachineSpeed()));
		cashierState = EmployeeController.state.cashier;
		if (cashierEmp)
			cashierEmp.SwitchState(cashierState);
	}

	public void AddClient(Client c)
	{
		clients.Add(c);
		c.queue = clients.Count - 1;
		lastInLine = c.transform;
	}

	public void RemoveClient(Client c)
	{
		int idx = clients.IndexOf(c);
		if (idx < 0)
			return;
		clients.RemoveAt(idx);
		for (int i = idx; i < clients.Count; i++)
			clients[i].queue = i;
		lastInLine = clients.Count > 0 ? clients[clients.Count - 1].transform : null;

		if (customerOrdering == c.transform)
		{
			customerOrdering.SetParent(null);
			customerOrdering = null;
			cashierState = EmployeeController.state.idle;
			if (cashierEmp)
				cashierEmp.SwitchState(cashierState);
		}
	}

	/// <summary>
	/// Serves a drink to the ordering customer: the favourite when available, otherwise any active drink of the menu.
	/// </summary>
	public void RemoveClient(bool favoriteAvailable, out bool hasProduct, out float freshness, out int quality, out float repModifier, bool secondOrder)
	{
		Client c = clients[0];
		Manager.Drink d = null;
		if (favoriteAvailable)
		{
			d = mng.menuDrinks.Find(x => x.active && x.assetId == c.favoriteDrink.assetId);
		}
		else
		{
			List<Manager.Drink> active = mng.menuDrinks.FindAll(x => x.active);
			if (active.Count > 0)
				d = active[Random.Range(0, active.Count)];
		}

		mng.ChargeDrink(d, c.transform, out hasProduct, out freshness, out quality);
		repModifier = d != null ? d.modifier : 0f;

		if (hasProduct)
			Hold(c, "Drink", AssetManager.CreateCup("cup1", mng.brandingIndex), new Vector3(0.13f, 0.1f, 0f), new Vector3(277f, 260f, 118f));

		RemoveClient(c);
	}

	/// <summary>
	/// Serves food to the ordering customer: the favourite when available, otherwise the food of a random display slot.
	/// </summary>
	public void RemoveClientFood(bool favoriteAvailable, out bool hasProduct, out float freshness, out int quality, bool secondOrder)
	{
		Client c = clients[0];
		string assetId = null;
		if (favoriteAvailable)
			assetId = c.favoriteFood.assetId;
		else if (mng.foodSlots.Count > 0)
			assetId = mng.foodSlots[Random.Range(0, mng.foodSlots.Count)].food.assetId;
		Manager.Food f = mng.availableFood.Find(x => x.assetId == assetId);

		mng.ChargeFood(f, c.transform, out hasProduct, out freshness, out quality);

		if (hasProduct)
			Hold(c, "Food", AssetManager.CreateBag("FoodBag", mng.brandingIndex), new Vector3(0.05f, 0.02f, 0f), new Vector3(0, 0, 90));

		RemoveClient(c);
	}

	/// <summary>
	/// Puts the served cup or bag in the customer's right hand, placed as Manager.LoadProgress places it.
	/// </summary>
	void Hold(Client c, string holdingItem, GameObject item, Vector3 localPosition, Vector3 localEuler)
	{
		item.transform.parent = CommonHelpers.GetFirstChildByNameRecursive(c.transform, "bind_r_index01");
		item.transform.localPosition = localPosition;
		item.transform.localRotation = Quaternion.Euler(localEuler);
		c.holdingItem = holdingItem;
	}

	public bool FavoriteDrinkAvailable(CommonObjects.AssetTuple drink)
	{
		return mng.menuDrinks.Exists(x => x.active && x.assetId == drink.assetId);
	}

	public bool FavoriteFoodAvailable(CommonObjects.AssetTuple food)
	{
		return mng.remainingFood > 0 && mng.foodSlots.Exists(x => x.food.assetId == food.assetId);
	}
}
