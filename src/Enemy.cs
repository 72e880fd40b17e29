/*
 * Drives a chasing melee enemy as a state machine over EnemyStates, run from Update through
 * CheckState and SwitchState. A walking enemy starts chasing once the player is within AggroRadius
 * and no fight is running. It chases until it stands still within stopping distance, and then it
 * swings whenever FightController allows. Entering Chasing registers it with FightManager; Walking
 * and Die remove it. OnFight switches fight mode on or off, and while InFight Update does nothing.
 * Die re-enables the colliders that fight mode turned off and ends the fight after two seconds.
 */
using UnityEngine;
using System.Linq;

public class Enemy : LivingEntity
{
	/// <summary>
	/// No code here assigns State before the first CheckState, so it starts as Walking, the enum's
	/// zero value.
	/// </summary>
	protected EnemyStates State;
	protected enum EnemyStates
	{
		Walking,
		Waiting,
		Chasing,
		CanHit,
		InFight,
		Staying
	}

	public int EnemyIndex;
	protected FightController FightController;
	private FightAiBehaviour _fightBehaviour;

	protected int AnimWalkHash;
	protected int AnimIdleHash;
	protected int AnimRunHash;

	/// <summary>
	/// Holds the non-trigger colliders of this object and its children; OnFight disables them and
	/// Die enables them again.
	/// </summary>
	private Collider[] _colls;

	/// <summary>
	/// OnFight sets this; while it is true, TakeDamage sends the health fraction to the fight UI
	/// instead of the healthbar.
	/// </summary>
	private bool _isFighting;

	protected float AggroRadius = 10;

	protected override void Awake()
	{
		base.Awake();
		FightController = GetComponent<FightController>();
		_fightBehaviour = GetComponent<FightAiBehaviour>();

		AnimWalkHash = Animator.StringToHash("Walk");
		AnimIdleHash = Animator.StringToHash("Idle");
		AnimRunHash = Animator.StringToHash("Run");

		// Trigger colliders are dropped so that only solid colliders are toggled for fights and
		// death.
		var l = GetComponentsInChildren<Collider>().ToList();
		l.RemoveAll(c => c.isTrigger);
		_colls = l.ToArray();
	}

	protected override void Start()
	{
		base.Start();
		// Hit colliders stay off until a fight turns them on.
		FightController.SetHitColliders(false);
	}

	public override void Update()
	{
		// While the player is dead or this enemy is in a fight, base.Update and the state checks
		// both stop.
		if(PlayerControl.Instance.IsDead || State == EnemyStates.InFight)
			return;
		base.Update();
		CheckState();
	}

	protected virtual void CheckState()
	{
		if(Dead || State == EnemyStates.InFight || State == EnemyStates.Waiting)
			return;
		switch(State)
		{
		case EnemyStates.Walking:
			// It starts chasing only when no fight is already running.
			if(Vector3.Distance(Player.position, Tform.position) <= AggroRadius && !FightManager.Instance.IsFight)
				SwitchState(EnemyStates.Chasing);
			break;
		case EnemyStates.Chasing:
			// Example: the agent's stoppingDistance is 1.1999999 (set in LivingEntity.Start). With
			// the player 1.0 away, 0.9 left on the path and a squared speed of 0.005, the state
			// becomes CanHit. Until then the destination is refreshed every frame.
			if(Vector3.Distance(Player.position, Tform.position) > AggroRadius)
				SwitchState(EnemyStates.Walking);
			else if(!NavAgent.pathPending 
				&& 	Vector3.Distance(Player.position, Tform.position) <= NavAgent.stoppingDistance
				&& 	NavAgent.remainingDistance <= NavAgent.stoppingDistance
				&& (!NavAgent.hasPath || NavAgent.velocity.sqrMagnitude <= 0.01f))
			{
				SwitchState(EnemyStates.CanHit);
			}
			else MoveToPlayer();
			break;
		case EnemyStates.CanHit:
			// If the player gets further away than PlayerStats.MaximumFightDistance, the enemy
			// chases again. Otherwise it swings each time the controller reports that it can hit.
			if(Vector3.Distance(Player.position, Tform.position) > PlayerStats.MaximumFightDistance)
				SwitchState(EnemyStates.Chasing);
			else if(FightController.CanHit)
				FightController.Hit();
			break;
		}
	}

	/// <summary>
	/// Only Walking, Chasing and CanHit change animation, speed or fight registration; any other
	/// state is just stored in State.
	/// </summary>
	protected virtual void SwitchState(EnemyStates state)
	{
		switch(state)
		{
		case EnemyStates.Walking:
			Anim.SetTrigger(AnimWalkHash);
			NavAgent.speed = WalkSpeed;
			ResetDestination();
			if(FightManager.Instance)
				FightManager.Instance.RemoveFighterFromList(this);
			break;
		case EnemyStates.Chasing:
			Anim.SetTrigger(AnimRunHash);
			NavAgent.speed = RunSpeed;
			if(FightManager.Instance)
				FightManager.Instance.AddFighterToList(this);
			break;
		case EnemyStates.CanHit:
			Anim.SetTrigger(AnimIdleHash);
			break;
		}
		State = state;
	}

	private void MoveToPlayer()
	{
		if(Dead)
			return;
		// Called each frame while chasing, so the path follows a moving player.
		NavAgent.SetDestination(Player.position);
	}

	/// <summary>
	/// Invoke looks up EndFight by name, so renaming that method breaks this delayed call.
	/// </summary>
	public override void Die()
	{
		base.Die();
		foreach(var c in _colls)
			c.enabled = true;
		FightManager.Instance.RemoveFighterFromList(this);
		Invoke("EndFight", 2f);
	}

	protected virtual void EndFight()
	{
		// A fight is stopped only if one is running.
		if(FightManager.Instance && FightManager.Instance.IsFight)
			FightManager.Instance.StartFight(false);
		_isFighting = false;
	}

	/// <summary>
	/// Overrides the civilian penalty: killing an enemy raises Status and the kill counters.
	/// </summary>
	protected override void SetStatusPoints()
	{
		PlayerStats.Status++;
		PlayerStats.EnemiesKilled++;
		PlayerScript.EnemyKilled++;
	}

	/// <summary>
	/// The fight behaviour and controller are told first. Entering a fight halts the agent, shows
	/// the health fraction on the fight UI instead of the floating bar, and turns off the body
	/// colliders. Leaving a fight restores the destination.
	/// </summary>
	public void OnFight(bool fight)
	{
		_fightBehaviour.OnFight(fight);
		FightController.StartFight(fight, Player);
		Anim.applyRootMotion = fight;
		if(fight)
		{
			if(NavAgent.isActiveAndEnabled)
				NavAgent.Stop();
			if(UIManager.Instance)
				UIManager.Instance.SetEnemyHealth(Health/StartingHealth);
			Healthbar.gameObject.SetActive(false);
			foreach(var c in _colls)
				c.enabled = false;
		}
		else ResetDestination();
		_isFighting = fight;
		// A dead enemy keeps its state and does not go back to Chasing when a fight ends.
		if(Dead)
			return;
		SwitchState(fight ? EnemyStates.InFight : EnemyStates.Chasing);
	}

	/// <summary>
	/// During a fight the floating bar shown by the base method is hidden again, and the fight UI
	/// is updated instead.
	/// </summary>
	public override void TakeDamage (float damage)
	{
		base.TakeDamage (damage);
		if(_isFighting)
		{
			Healthbar.gameObject.SetActive(false);
			UIManager.Instance.SetEnemyHealth(Health/StartingHealth);
		}
	}

	/// <summary>
	/// Returns to Walking, which leaves the fight list and resets the destination.
	/// </summary>
	public virtual void WaitForEndFight()
	{
		SwitchState(EnemyStates.Walking);
	}
}
