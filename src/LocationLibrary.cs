/*
 * Looks up a coffee shop's configured location data by its enum value.
 */
using UnityEngine;
using System.Collections.Generic;
public class LocationLibrary : MonoBehaviour {

	public List<CoffeeShopLocation> locations;

	public CoffeeShopLocation GetLocation(Enumerators.CoffeeShops location)
	{
		// List.Find returns null when no entry matches.
		return locations.Find (x => x.coffeeShop == location);
	}
}

[System.Serializable]
public class CoffeeShopLocation {
	public int id;
	public Enumerators.CoffeeShops coffeeShop;
	public string name;
	public string description;
	public Sprite preview;
}
