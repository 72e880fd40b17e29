/*
 * Quest entity that never moves: it stops its agent in Start, stays in fight idle and only turns
 * to face the player. CheckState is empty, and SwitchState only records the state.
 */
using UnityEngine;

public class QuestEntityRanged : QuestEntity
{
    protected override void Start()
    {
        base.Start();
        FightController.SetFightIdleAnim(true);
        NavAgent.Stop();
    }

    public override void Update()
    {
        base.Update();

        if (!Dead)
            Tform.LookAt(Player);
    }

    protected override void CheckState()
    {
    }

    protected override void SwitchState(EnemyStates state)
    {
        State = state;
    }
}
