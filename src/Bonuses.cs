using UnityEngine;

/// <summary>
/// Variety bonuses of what the shop offers, as fractions (0.123 is 12.3%).
/// </summary>
public class Bonuses : MonoBehaviour {
	public float drinksVariety;
	public float foodVariety;
	public float beanVariety;
}
