using UnityEngine;

public class ClosePopup : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Deactivates the whole popup object, which also stops its Animator.
        animator.gameObject.SetActive(false);
    }
}
