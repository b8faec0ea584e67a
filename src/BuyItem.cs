using UnityEngine;

/// <summary>
/// The store's Buy button: holds the selected entry and buys it on click.
/// </summary>
public class BuyItem : MonoBehaviour {
	public void SetItem(Manager.Drink d)
	{
	}

	public void SetItem(Manager.Food f)
	{
	}

	public void SetItem(string name, string description, float price, string machineType, Sprite preview, int quality, int speed, float maintenanceCost, string assetId, int capacity)
	{
	}

	public void SetItem(string assetId, string name, string description, float price, Sprite preview, int level, string itemType, string slots)
	{
	}
}
