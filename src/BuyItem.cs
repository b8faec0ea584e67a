using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's Buy button: holds the selected entry and buys it on click.
/// </summary>
public class BuyItem : MonoBehaviour {
	private Manager mng;

	// The purchase of the selected entry, made on the Buy click.
	private System.Action buy;

	public void SetItem(Manager.Drink d)
	{
		buy = () => { if (mng.BuyDrink (d)) SetOwned (); };
	}

	public void SetItem(Manager.Food f)
	{
		buy = () => { if (mng.BuyFood (f)) SetOwned (); };
	}

	/// <summary>
	/// Machines and items are built anew on every purchase, so two bought copies never share one record.
	/// </summary>
	public void SetItem(string name, string description, float price, string machineType, Sprite preview, int quality, int speed, float maintenanceCost, string assetId, int capacity)
	{
		buy = () => mng.BuyMachine (new Manager.Machine (name, description, price, machineType, preview, quality, speed, maintenanceCost, assetId, capacity));
	}

	public void SetItem(string assetId, string name, string description, float price, Sprite preview, int level, string itemType, string slots)
	{
		buy = () => mng.BuyItem (new Manager.Item (assetId, name, description, price, preview, level, itemType, slots), false);
	}

	/// <summary>
	/// The Buy click. Only drinks and food change how the store shows them once bought.
	/// </summary>
	public void Buy()
	{
		if (!mng)
			mng = GameObject.Find ("Manager").GetComponent<Manager> ();

		if (buy != null)
			buy ();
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
