using UnityEngine;

/// <summary>
/// Sets each available drink's reputation modifier from the trend and the season.
/// </summary>
public class DrinkReputationManager : MonoBehaviour {
	/// <summary>
	/// Percentages: 20 or more reads as trending, above 0 as in season, below 0 as out of season.
	/// </summary>
	public float trendingModifier = 25f;
	public float inSeasonModifier = 10f;
	public float outOfSeasonModifier = -10f;

	private Manager mng;

	void Awake()
	{
		mng = GetComponent<Manager>();
	}

	public void UpdateDrinksReputation()
	{
		foreach (Manager.Drink d in mng.availableDrinks)
		{
			if (d.assetId == mng.trendingMng.trendingDrink.assetId)
				d.modifier = trendingModifier;
			else if (d.seasonality == Enumerators.Seasons.None)
				d.modifier = 0f;
			else if (d.seasonality == mng.currentSeason)
				d.modifier = inSeasonModifier;
			else
				d.modifier = outOfSeasonModifier;
		}
	}
}
