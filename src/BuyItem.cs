using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's Buy button: holds the selected entry and buys it on click.
/// </summary>
public class BuyItem : MonoBehaviour {
	private Manager mng;

	private Manager.Drink drink;
	private Manager.Food food;
	private string type;

	private string itemName;
	private string description;
	private float price;
	private string machineType;
	private Sprite preview;
	private int quality;
	private int speed;
	private float maintenanceCost;
	private string assetId;
	private int capacity;
	private int level;
	private string itemType;
	private string slots;

	void GetManager(){
		mng = GameObject.Find ("Manager").GetComponent<Manager> ();
	}

	public void SetItem(Manager.Drink d)
	{
		type = "Drink";
		drink = d;
	}

	public void SetItem(Manager.Food f)
	{
		type = "Food";
		food = f;
	}

	public void SetItem(string name, string description, float price, string machineType, Sprite preview, int quality, int speed, float maintenanceCost, string assetId, int capacity)
	{
		type = "Machine";
		this.itemName = name;
		this.description = description;
		this.price = price;
		this.machineType = machineType;
		this.preview = preview;
		this.quality = quality;
		this.speed = speed;
		this.maintenanceCost = maintenanceCost;
		this.assetId = assetId;
		this.capacity = capacity;
	}

	public void SetItem(string assetId, string name, string description, float price, Sprite preview, int level, string itemType, string slots)
	{
		type = "Item";
		this.assetId = assetId;
		this.itemName = name;
		this.description = description;
		this.price = price;
		this.preview = preview;
		this.level = level;
		this.itemType = itemType;
		this.slots = slots;
	}

	/// <summary>
	/// The Buy click. Machines and items are built anew on every purchase, so two bought copies
	/// never share one record. Only drinks and food change how the store shows them once bought.
	/// </summary>
	public void Buy()
	{
		if (!mng)
			GetManager ();

		switch (type) {
		case "Drink":
			if (mng.BuyDrink (drink))
				SetOwned ();
			break;
		case "Food":
			if (mng.BuyFood (food))
				SetOwned ();
			break;
		case "Machine":
			mng.BuyMachine (new Manager.Machine (itemName, description, price, machineType, preview, quality, speed, maintenanceCost, assetId, capacity));
			break;
		case "Item":
			mng.BuyItem (new Manager.Item (assetId, itemName, description, price, preview, level, itemType, slots), false);
			break;
		}
	}

	/// <summary>
	/// Shows the bought drink or food as owned, on the detail card and on the slot it came from.
	/// </summary>
	void SetOwned()
	{
		Store store = mng.storeRef;

		if (store.itemDetailRef != null)
			store.itemDetailRef.FindChild ("Price").GetComponent<Text> ().text = "Owned";

		store.detail.FindChild ("Price").gameObject.SetActive (false);
		store.detail.FindChild ("Owned").gameObject.SetActive (true);
		gameObject.SetActive (false);
	}
}
