using UnityEngine;

/// <summary>
/// Sets each available drink's reputation modifier from the trend and the season.
/// </summary>
public class DrinkReputationManager : MonoBehaviour {
	public void UpdateDrinksReputation()
	{
	}
}
