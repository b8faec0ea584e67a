using UnityEngine;

/// <summary>
/// Background music, the awards music and the drum roll.
/// </summary>
public class MusicManager : MonoBehaviour {
	public AudioSource backgroundMusic;
	public AudioSource awardsMusic;
	public AudioSource drumRoll;
	public AudioSource drumRollEnd;

	private SavingSystem savingMng;
	private AudioSource music;
	private bool rolling;

	void Awake()
	{
		savingMng = GetComponent<SavingSystem>();
		music = backgroundMusic;
	}

	void Update()
	{
		// The saved volume is in mixer decibels (-80 to 0); the source takes the slider's fraction.
		float volume = (Mathf.Clamp(savingMng.mainSettings.musicVolume, -80f, 0f) + 80f) / 80f;
		music.volume = volume;
		drumRoll.volume = volume;
		drumRollEnd.volume = volume;

		// The music and the drum roll loop: each starts again when its clip ends.
		if (!music.isPlaying)
			music.Play();
		if (rolling && !drumRoll.isPlaying)
			drumRoll.Play();
	}

	public void StartAwardsMusic()
	{
		SwitchMusic(awardsMusic);
	}

	public void StopAwardsMusic()
	{
		SwitchMusic(backgroundMusic);
	}

	private void SwitchMusic(AudioSource source)
	{
		music.Stop();
		music = source;
		music.Play();
	}

	public void StartDrumRoll()
	{
		rolling = true;
		drumRoll.Play();
	}

	public void DrumRollStopped()
	{
		rolling = false;
		drumRoll.Stop();
		drumRollEnd.Play();
	}
}
