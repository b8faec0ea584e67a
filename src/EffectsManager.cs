using UnityEngine;

/// <summary>
/// Screen effects on the game camera (level up, mission complete).
/// </summary>
public class EffectsManager : MonoBehaviour {
	public void StartEffect(Enumerators.Effects e)
	{
	}

	public void StopEffect(Enumerators.Effects e)
	{
	}
}
