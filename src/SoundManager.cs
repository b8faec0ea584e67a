using UnityEngine;

/// <summary>
/// One-shot sound effects, played with the volumes of the settings dialog.
/// </summary>
public class SoundManager : MonoBehaviour {
	public MainSettings audioSettings;

	public void PlaySound(int index)
	{
	}

	public void PlaySoundDelayed(int index, float delay)
	{
	}
}
