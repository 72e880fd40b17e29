/*
 * Enemy that guards its starting point instead of following district waypoints. CheckState moves
 * it between Staying, Walking home, Waiting near the player, Chasing and CanHit. It joins
 * FightManager's list when the player comes within AggroRadius and leaves it when walking home.
 * FightManager picks which listed entity chases through OnQuestFightUpdated, which this class
 * calls on a new registration or when a fight ends. While alive and not Staying, it turns to face
 * the player every frame.
 */
using UnityEngine;

public class QuestEntity : Enemy
{
    /// <summary>
    /// Recorded after base Start and used as the point it returns to when the player leaves aggro
    /// range.
    /// </summary>
    private Vector3 _originPoint;

    public bool IsChasing
    {
        // InFight also counts, so FightManager starts no other chaser while this one is fighting.
        get { return State == EnemyStates.Chasing || State == EnemyStates.CanHit || State == EnemyStates.InFight; }
    }

    protected override void Start()
    {
        base.Start();

        _originPoint = Tform.position;
    }

    /// <summary>
    /// These overrides are left empty, so waypoint destinations, target arrival and trigger
    /// contacts do nothing for this entity.
    /// </summary>
    protected override void SetDestination(DistrictWaypoint waypoint)
    {
    }

    protected override void OnTargetReached()
    {
    }

    protected override void OnTriggerEnter(Collider other)
    {
    }

    public override void Die()
    {
        base.Die();

        // QuestManager receives the EnemyDead event after base Die has run.
        QuestManager.Instance.OnEventOccurred("EnemyDead");
    }

    public override void Update()
    {
        base.Update();

        if (Dead || State == EnemyStates.Staying)
            return;

        Tform.LookAt(Player);
    }

    private void MoveTo(Vector3 targetPos)
    {
        // Resume is needed because Staying and Waiting stop the agent.
        NavAgent.Resume();
        NavAgent.SetDestination(targetPos);
    }

    protected override void CheckState()
    {
        if (Dead)
            return;

        switch (State)
        {
            case EnemyStates.Staying:
                if (Vector3.Distance(Player.position, Tform.position) <= AggroRadius)
                    SwitchState(EnemyStates.Waiting);
                break;
            case EnemyStates.Walking:
                if (Vector3.Distance(Player.position, Tform.position) <= AggroRadius)
                {
                    SwitchState(EnemyStates.Waiting);
                }
                else if (Vector3.Distance(Tform.position, _originPoint) < 1.5f)
                {
                    SwitchState(EnemyStates.Staying);
                }
                break;
            case EnemyStates.Waiting:
                if (Vector3.Distance(Player.position, Tform.position) > AggroRadius)
                    SwitchState(EnemyStates.Walking);
                break;
            case EnemyStates.Chasing:
                if (Vector3.Distance(Player.position, Tform.position) > AggroRadius)
                {
                    SwitchState(EnemyStates.Walking);
                    return;
                }
                // It switches to CanHit only when the path is settled, the player is within
                // stopping distance and the agent has stopped or has no path; otherwise the
                // destination is refreshed to the player's current position.
                if (!NavAgent.pathPending &&
                    Vector3.Distance(Player.position, Tform.position) <= NavAgent.stoppingDistance &&
                    NavAgent.remainingDistance <= NavAgent.stoppingDistance)
                {
                    if (!NavAgent.hasPath || NavAgent.velocity.sqrMagnitude <= 0.01f)
                    {
                        SwitchState(EnemyStates.CanHit);
                        break;
                    }
                }

                MoveTo(Player.position);
                break;
            case EnemyStates.CanHit:
                // Falls back to Chasing when the player is more than 1.3 units away;
                // FightController.CanHit keeps a hit from restarting during an attack or damage.
                if (Vector3.Distance(Player.position, Tform.position) > PlayerStats.MaximumFightDistance)
                {
                    SwitchState(EnemyStates.Chasing);
                }
                else
                {
                    if (FightController.CanHit)
                        FightController.Hit();
                }
                break;
        }
    }

    protected override void SwitchState(EnemyStates state)
    {
        switch (state)
        {
            case EnemyStates.Staying:
                NavAgent.Stop();
                FightController.SetFightIdleAnim(false);
                Anim.SetTrigger(AnimIdleHash);
                break;
            case EnemyStates.Walking:
                // Leaving for home removes it from the fight list, which can turn the fight button
                // off.
                if (FightManager.Instance)
                    FightManager.Instance.RemoveFighterFromList(this);
                FightController.SetFightIdleAnim(false);
                Anim.SetTrigger(AnimWalkHash);
                NavAgent.speed = WalkSpeed;
                MoveTo(_originPoint);
                break;
            case EnemyStates.Waiting:
                FightController.SetFightIdleAnim(true);
                NavAgent.Stop();
                // OnQuestFightUpdated runs only on a new registration, so re-entering Waiting
                // while listed does not pick a chaser again.
                if (FightManager.Instance && FightManager.Instance.AddFighterToList(this))
                    FightManager.Instance.OnQuestFightUpdated();
                break;
            case EnemyStates.Chasing:
                FightController.SetFightIdleAnim(false);
                Anim.SetTrigger(AnimRunHash);
                NavAgent.speed = RunSpeed;
                // Registers as well; AddFighterToList ignores a repeat.
                if (FightManager.Instance)
                    FightManager.Instance.AddFighterToList(this);
                break;
            case EnemyStates.CanHit:
                Anim.SetTrigger(AnimIdleHash);
                break;
        }

        State = state;
    }

    protected override void EndFight()
    {
        base.EndFight();

        // After a fight ends, another waiting quest entity may be told to chase.
        FightManager.Instance.OnQuestFightUpdated();
    }

    public override void WaitForEndFight()
    {
        // Quest entities not chosen by FightManager.StartFight step back to Waiting.
        SwitchState(EnemyStates.Waiting);
    }

    public void Chase()
    {
        SwitchState(EnemyStates.Chasing);
    }
}
