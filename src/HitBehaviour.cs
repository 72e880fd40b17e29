/*
 * On leaving its animator state, tells the FightController the hit animation ended, returning it
 * to Normal.
 */
using UnityEngine;

public class HitBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<FightController>().OnHitAnimEnd();
    }
}
