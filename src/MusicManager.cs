using UnityEngine;

/// <summary>
/// Background music, the awards music and the drum roll.
/// </summary>
public class MusicManager : MonoBehaviour {
	public void StartAwardsMusic()
	{
	}

	public void StopAwardsMusic()
	{
	}

	public void StartDrumRoll()
	{
	}

	public void DrumRollStopped()
	{
	}
}
