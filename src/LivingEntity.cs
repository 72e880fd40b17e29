/*
 * Serves as the base for district characters that can take damage, move with a NavMeshAgent and
 * turn into a ragdoll on death. Awake caches the transform, and Start links to the player, fills
 * Health and makes all rigidbodies kinematic. TakeDamage updates the bar and plays a hurt sound,
 * or calls Die once Health reaches zero. Die disables the animator and agent, makes the body
 * physical, gives experience and status changes, drops money and destroys the object after five
 * seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class LivingEntity : DistrictEntity, IDamagable
{
	protected Animator Anim;
	[HideInInspector]
	public Transform Tform;
	protected Transform Player;
	private Rigidbody[] _rigs;
	private NavMeshAgent _navAgent;
	protected PlayerControl PlayerScript;

	/// <summary>
	/// _rigs is filled in Start, so this can be read only after Start has run.
	/// </summary>
	public Rigidbody MainRig
	{
		get{ return _rigs[0]; }
	}

	public Slider Healthbar;
	public float StartingHealth;
	protected float Health;
	protected bool Dead;
	protected float WalkSpeed = 2f;
	protected float RunSpeed = 5f;
	public float Exp;

	/// <summary>
	/// The agent is looked up on first use, so subclasses can read it before Start.
	/// </summary>
	protected NavMeshAgent NavAgent
	{
		get
		{
			if(!_navAgent)
				_navAgent = GetComponent<NavMeshAgent>();
			return _navAgent;
		}
	}

	protected virtual void Awake()
	{
		Tform = transform;
		Healthbar.gameObject.SetActive(false);
	}

	protected virtual void Start()
	{
		PlayerScript = PlayerControl.Instance;
		Player = PlayerScript.transform;
		Health = StartingHealth;
		Anim = GetComponent <Animator>();
		_rigs = GetComponentsInChildren<Rigidbody>();
		// Enemy.CheckState compares this value against the distance to the player before it allows
		// hitting.
		NavAgent.stoppingDistance = 1.1999999f;
		EnableRigs(false);
	}

	public virtual void Update()
	{
	}

	public virtual void TakeDamage(float damage)
	{
		if(Dead)
			return;
		Health -= damage;
		// Example: StartingHealth 100 and a hit of 30 leave Health at 70, so the slider shows 0.7.
		Healthbar.value = Health / StartingHealth;
		Healthbar.gameObject.SetActive(true);
		if(Health <= 0 && !Dead)
			Die();
		else
		{
			// The integer overload excludes the upper bound, so the result is 0, 1 or 2, and the
			// default case handles 2.
			var i = Random.Range(0, 3);
			SoundManager.SoundName sound;
			switch (i)
			{
				case 0:
					sound = SoundManager.SoundName.EnemyDamaged1;
					break;
				case 1:
					sound = SoundManager.SoundName.EnemyDamaged2;
					break;
				default:
					sound = SoundManager.SoundName.EnemyDamaged3;
					break;
			}
			if (SoundManager.Instance)
				SoundManager.Instance.PlaySound(sound);
		}
	}

	private void EnableRigs(bool enable)
	{
		foreach(var t in _rigs)
			t.isKinematic = !enable;
	}

	public virtual void Die()
	{
		if(DistrictParent)
			DistrictParent.OnEntityDisapeared(this);
		Anim.enabled = false;
		NavAgent.enabled = false;
		Healthbar.gameObject.SetActive(false);
		// Turning kinematic off lets the child rigidbodies fall as a ragdoll.
		EnableRigs(true);
		Dead = true;
		Destroy(gameObject, 5f);
		PlayerStats.Exp += Exp;
		UIManager.Instance.SetExp();
		SetStatusPoints();
		UIManager.Instance.UpdateStatus();
		var m = Instantiate(Mayor.Instance.MoneyPrefab);
		var pos = Tform.position;
		pos.y += 0.05f;
		m.transform.position = pos;
		// Moving the object to layer 0 takes the corpse off its previous layer.
		gameObject.layer = 0;
		if (SoundManager.Instance)
			SoundManager.Instance.PlaySound(SoundManager.SoundName.EntityDie);
	}

	protected virtual void SetStatusPoints()
	{
		// The base penalty is for killing a civilian; Enemy overrides it with rewards.
		PlayerStats.Status -= 5;
		PlayerStats.CivilianKilled++;
		PlayerScript.CivilianKilled++;
	}

	protected override void SetDestination (DistrictWaypoint waypoint)
	{
		base.SetDestination (waypoint);
		// The agent is moved only if it is enabled and placed on the mesh, so dead entities skip
		// this.
		if(NavAgent.enabled && NavAgent.isOnNavMesh)
		{
			NavAgent.Resume();
			NavAgent.SetDestination(CurrentDestination.Position);
		}
	}
}
