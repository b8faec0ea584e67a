/*
 * Shows a loading object and, once its animator's base layer reaches the Idle state, loads the
 * stored level.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
	public Animator animator;

	private string levelToLoad;

	public void LoadLevel(string level) {
		levelToLoad = level;

		gameObject.SetActive(true);
	}

	void Update() {
		if( animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ) {
			Application.LoadLevel(levelToLoad);
		}
	}
}
