/*
 * On leaving the animator state it is attached to, tells this object's FightController the damage
 * animation ended, returning it to Normal.
 */
using UnityEngine;

public class DamageBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<FightController>().OnDamageAnimEnd();
    }
}
