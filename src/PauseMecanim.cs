using UnityEngine;

/// <summary>
/// Freezes the Animators of a character while the game is paused (Manager.Pause keeps Time.timeScale at 1).
/// </summary>
public class PauseMecanim : MonoBehaviour {
	bool paused;

	public bool Pause {
		get { return paused; }
		set {
			paused = value;
			foreach (Animator a in GetComponentsInChildren<Animator>())
				a.enabled = !value;
		}
	}

	void Start()
	{
		GameObject m = GameObject.Find("Manager");
		if (m && !m.GetComponent<Manager>().timeRunning)
			Pause = true;
	}
}
