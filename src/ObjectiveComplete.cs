/*
 * On leaving this animator state, hides the object and notifies MainUI's controller.
 */
using UnityEngine;

public class ObjectiveComplete : StateMachineBehaviour {

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		
		animator.gameObject.SetActive(false);
		GameObject.Find("MainUI").GetComponent<MainUIController>().CompletedObjectiveAnimation();
	}
}
