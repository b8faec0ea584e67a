using UnityEngine;

/// <summary>
/// Selecting land of world animation MapLocations
/// </summary>
public class WorldFinishAnimation : StateMachineBehaviour {

	/// <summary>
	/// When this animator state exits, the map's Locations child is shown.
	/// </summary>
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		//Animation switch
		GameObject.FindGameObjectWithTag ("MapLocations").transform.FindChild("Locations").gameObject.SetActive (true);
	}
}
