using UnityEngine;

/// <summary>
/// Screen effects on the game camera (level up, mission complete).
/// </summary>
public class EffectsManager : MonoBehaviour {
	/// <summary>
	/// The effect objects by Enumerators.Effects: LevelUp, MissionComplete.
	/// </summary>
	public GameObject[] effects;
	public float missionCompleteTime = 3f;

	private float missionCompleteTimer;

	void Update()
	{
		// LevelUp runs until stopped; MissionComplete ends by itself. Unscaled, as the game may be paused.
		if (missionCompleteTimer > 0f)
		{
			missionCompleteTimer -= Time.unscaledDeltaTime;
			if (missionCompleteTimer <= 0f)
				StopEffect(Enumerators.Effects.MissionComplete);
		}
	}

	public void StartEffect(Enumerators.Effects e)
	{
		if (e == Enumerators.Effects.None)
			return;

		effects[(int)e].SetActive(true);
		if (e == Enumerators.Effects.MissionComplete)
			missionCompleteTimer = missionCompleteTime;
	}

	public void StopEffect(Enumerators.Effects e)
	{
		if (e == Enumerators.Effects.None)
			return;

		effects[(int)e].SetActive(false);
	}
}
