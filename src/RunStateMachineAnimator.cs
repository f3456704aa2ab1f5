/*
 * When its animator state is entered, calls setRunState on the first component found on the
 * animator's GameObject, checking KungfuPlayer, then KungfuPlayer_1023, then Control_1001. If none
 * is present, it does nothing.
 */
using UnityEngine;

public class RunStateMachineAnimator : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<KungfuPlayer>() != null)
        {
            animator.GetComponent<KungfuPlayer>().setRunState();
        }
        else if (animator.GetComponent<KungfuPlayer_1023>() != null)
        {
            animator.GetComponent<KungfuPlayer_1023>().setRunState();
        }
        else if(animator.GetComponent<Control_1001>() != null)
        {
            animator.GetComponent<Control_1001>().setRunState();
        }
    }
}
