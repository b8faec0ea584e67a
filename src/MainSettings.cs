/*
 * Shows and saves the volume and autosave options for whichever owner is present: the in-game
 * Manager or, if there is none, the ProfileSystem's ProfileManager. Slider values are offset by
 * +80 from the stored volumes, and the mixer takes stored-range values clamped to -80..0. For
 * example, a stored -20 shows as 60, and a slider at 60 is applied and saved as -20. The slider
 * handlers apply changes to the mixer live, and HideSettings writes them to the settings save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MainSettings : MonoBehaviour {

	public Slider soundEffectsSlider;
	public Slider musicSlider;
	public AudioMixer mixer;

	public GameObject settingsBlockMask;
	public GameObject settingsScreen;

	public Toggle autosave;

	private Manager mng;
	private ProfileManager profileMng;

	public void Start()
	{
		// Manager is tried first; ProfileSystem is looked up only when no Manager object exists.
		GameObject mngTemp = GameObject.Find ("Manager");
		if (mngTemp != null) 
			mng = mngTemp.GetComponent<Manager> ();
		else {
			mngTemp = GameObject.Find ("ProfileSystem");
			profileMng = mngTemp.GetComponent<ProfileManager> ();
		}
	}

	public void ShowSettings()
	{
		// If neither owner was found, the controls keep their current values but the screen still
		// opens.
		if (mng) {
			soundEffectsSlider.value = mng.savingMng.mainSettings.soundEffectsVolume + 80;
			musicSlider.value = mng.savingMng.mainSettings.musicVolume + 80;
			autosave.isOn = mng.savingMng.mainSettings.autosave;
		} else if(profileMng) {
			soundEffectsSlider.value = profileMng.savingMng.mainSettings.soundEffectsVolume + 80;
			musicSlider.value = profileMng.savingMng.mainSettings.musicVolume + 80;
			autosave.isOn = profileMng.savingMng.mainSettings.autosave;
		}

		settingsBlockMask.SetActive (true);
		settingsScreen.SetActive (true);
	}

	public void HideSettings()
	{
		if (mng) {
			// Reads from the sliders held in the sound manager's audioSettings, not from this
			// component's slider fields, then subtracts 80 to return to the stored range.
			mng.savingMng.mainSettings.musicVolume = mng.soundMng.audioSettings.musicSlider.value - 80;
			mng.savingMng.mainSettings.soundEffectsVolume = mng.soundMng.audioSettings.soundEffectsSlider.value - 80;
			mng.savingMng.mainSettings.autosave = autosave.isOn;
			mng.savingMng.SaveSettings();
		} else if (profileMng) {
			profileMng.savingMng.mainSettings.musicVolume = profileMng.audioSettings.musicSlider.value - 80;
			profileMng.savingMng.mainSettings.soundEffectsVolume = profileMng.audioSettings.soundEffectsSlider.value - 80;
			profileMng.savingMng.mainSettings.autosave = autosave.isOn;
			profileMng.savingMng.SaveSettings();
		}

		settingsBlockMask.SetActive (false);
		// The mask is hidden directly, while the screen is closed by playing its Animator's
		// "Close" state.
		settingsScreen.GetComponent<Animator> ().Play ("Close");
	}

	public void SetAudioVolume(float fx, float music)
	{
		// Expects values already in the stored range; each goes to the mixer of the first group
		// matching the name.
		mixer.FindMatchingGroups ("FX") [0].audioMixer.SetFloat ("FXVolume", Mathf.Clamp (fx, -80, 0));
		mixer.FindMatchingGroups ("Music") [0].audioMixer.SetFloat ("MusicVolume", Mathf.Clamp (music, -80, 0));
	}

	public void SoundEffectsValueChange()
	{
		mixer.FindMatchingGroups ("FX") [0].audioMixer.SetFloat ("FXVolume", Mathf.Clamp (soundEffectsSlider.value - 80, -80, 0));
	}

	public void MusicValueChange()
	{
		mixer.FindMatchingGroups ("Music") [0].audioMixer.SetFloat ("MusicVolume", Mathf.Clamp (musicSlider.value - 80, -80, 0));
	}
}
