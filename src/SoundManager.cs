using UnityEngine;

/// <summary>
/// One-shot sound effects, played with the volumes of the settings dialog.
/// </summary>
public class SoundManager : MonoBehaviour {
	public MainSettings audioSettings;
	/// <summary>
	/// One source (with its clip) a sound: 0 money, 1 player level up, 2 reputation up, 3 awards intro,
	/// 4 awards reveal, 5 supply delivery, 6 objective complete.
	/// </summary>
	public AudioSource[] sounds;

	private SavingSystem savingMng;

	void Awake()
	{
		savingMng = GetComponent<SavingSystem>();
	}

	public void PlaySound(int index)
	{
		PlaySoundDelayed(index, 0f);
	}

	public void PlaySoundDelayed(int index, float delay)
	{
		// The saved volume is in mixer decibels (-80 to 0); the source takes the slider's fraction.
		sounds[index].volume = (Mathf.Clamp(savingMng.mainSettings.soundEffectsVolume, -80f, 0f) + 80f) / 80f;
		sounds[index].PlayDelayed(delay);
	}
}
