using UnityEngine;

/// <summary>
/// The button of a food display slot: hover visuals, and a click picks the slot for a food.
/// </summary>
public class AddFoodButton : MonoBehaviour {
	public void SetHover()
	{
	}

	public void SetNormal()
	{
	}
}
