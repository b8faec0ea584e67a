/*
 * Loads the StartScreen scene when the animator leaves this state.
 */
using UnityEngine;

public class LogoScreen : StateMachineBehaviour {

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

		Application.LoadLevel("StartScreen");
	}
}
