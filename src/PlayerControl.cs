/*
 * Controls the single player character through CharacterStates. Update reads the input axes and
 * runs the sprint timer, and FixedUpdate applies ground or flight movement through the main
 * rigidbody. Dead, Shooting and Fighting block input, movement, flying, aiming and hitting. Normal
 * and Fly switch through SetFly, Fly ends in Falling until the ground is reached, Normal and Aim
 * switch through SetAim, Aim and Shooting switch through OnShot, and OnFight enters and leaves
 * Fighting. It also handles hooking as a ragdoll, taking damage with armor first, level-up effects
 * and death.
 */
using UnityEngine;
using System.Linq;

public class PlayerControl : MonoBehaviour, IDamagable {
	
	/// <summary>
	/// Set in Awake; other classes reach the player through this.
	/// </summary>
	public static PlayerControl Instance;
	
	private enum CharacterStates
	{
		Normal,
		Fly,
		Aim,
		Shooting,
		Falling,
		Fighting,
		Dead
	}
	
	private CharacterStates _state;
	private bool _isMoving;
	private bool _isSprinting;
	private float _timeToNextJump;
	private float _speed;
	private Vector3 _lastDirection;
	private Animator _anim;
	private int _speedFloat;
	private int _jumpBool;
	private int _hFloat;
	private int _vFloat;
	private int _aimBool;
	private int _flyBool;
	private int _groundedBool;
	private Transform _cameraTransform;
	private float _h;
	private float _v;
	[SerializeField]
	private GameObject _hookObject;
	[SerializeField]
	private GameObject _fightButton;
	private float _distToGround;
	private float _sprintFactor;
	public ThirdPersonOrbitCam CamScript;
	[SerializeField]
	private Rigidbody _hookBoneRig;
	
	private Rigidbody _mainRig;
	private Collider _mainColl;
	private Rigidbody[] _rigs;
	private Collider[] _colls;
	private Transform _trns;
	[SerializeField]
	private FixedJoint _fxdJoint;
	
	private FightController _fightController;
	private FightPlayerBehaviour _fightBehaviour;

	public WingsController Wings;
	
	[SerializeField]
	private GameObject _shadow;
	[SerializeField]
	private GameObject _levelUpEffect;
	
	/// <summary>
	/// Counts down while the player keeps moving; at zero sprinting starts.
	/// </summary>
	private float _sprintTimer;

	[HideInInspector]
	public int EnemyKilled;
	[HideInInspector]
	public int CivilianKilled;
	[HideInInspector]
	public int AidsFound;
	
	public float WalkSpeed = 0.15f;
	public float RunSpeed = 1f;
	public float SprintSpeed = 2f;
	public float FlySpeed = 4f;
	public float TurnSmoothing = 3f;
	public float AimTurnSmoothing = 15f;
	public float SpeedDampTime = 0.1f;
	public float JumpHeight = 5f;
	public float JumpCooldown = 1.0f;
	
	private float _timeToSprint = 5;

	private System.DateTime _gameStartTime;
	private bool _timeReported;

	public bool IsDead
	{
		get { return _state == CharacterStates.Dead; }
	}

	public Rigidbody HookBone
	{
		get{ return _hookBoneRig; }
	}
	
	void Awake()
	{
		Instance = this;
		_anim = GetComponent<Animator>();
		_cameraTransform = Camera.main.transform;
		
		_speedFloat = Animator.StringToHash("Speed");
		_jumpBool = Animator.StringToHash("Jump");
		_hFloat = Animator.StringToHash("H");
		_vFloat = Animator.StringToHash("V");
		_aimBool = Animator.StringToHash("Aim");
		_flyBool = Animator.StringToHash("Fly");
		_groundedBool = Animator.StringToHash("Grounded");
		
		// With the defaults this is 2 / 1 = 2, the multiplier applied to flight force while
		// sprinting.
		_sprintFactor = SprintSpeed / RunSpeed;

		_mainRig = GetComponent<Rigidbody>();
		_mainColl = GetComponent<Collider>();
		// The ragdoll lists leave out the main body and its collider, plus all trigger colliders,
		// so they can be toggled without touching the character's own physics.
		var r1 = GetComponentsInChildren<Rigidbody>().ToList();
		r1.Remove(_mainRig);
		_rigs = r1.ToArray();
		var c1 = GetComponentsInChildren<Collider>().ToList();
		c1.RemoveAll(c => c.isTrigger);
		c1.Remove(_mainColl);
		_colls = c1.ToArray();
		
		_trns = transform;
		_fightController = GetComponent <FightController>();
		SetHitColliders(false);
		
		// Only the main rigidbody and collider simulate at first; the ragdoll parts wait until
		// OnGetHooked.
		foreach(var t in _rigs)
			t.isKinematic = true;
		foreach(var c in _colls)
			c.enabled = false;
		_mainRig.isKinematic = false;
		_mainColl.enabled = true;
		_hookObject.SetActive(false);

		_sprintTimer = _timeToSprint;
	}

	void Start()
	{
		_gameStartTime = System.DateTime.Now;
		SwitchState(CharacterStates.Normal);
	}
	
	public bool IsGrounded()
	{
		// The ray starts 0.1 above the pivot and is 0.2 long, so ground counts within 0.1 below
		// the pivot.
		return Physics.Raycast(_trns.position + _trns.up*0.1f, -Vector3.up, 0.2f);
	}
	
	/// <summary>
	/// Only Normal, Fly and Falling set gravity, animator flags, shadow and wings; other states are
	/// only stored. The fight button shows only in Normal.
	/// </summary>
	private void SwitchState(CharacterStates state)
	{
		switch(state)
		{
		case CharacterStates.Normal:
			_mainRig.useGravity = true;
			_anim.SetBool(_flyBool, false);
			_anim.SetBool(_groundedBool, true);
			_shadow.SetActive(true);
			Wings.SetWings(false);
			_fightButton.SetActive(true);
			break;
		case CharacterStates.Fly:
			_mainRig.useGravity = false;
			_anim.SetBool(_flyBool, true);
			_shadow.SetActive(false);
			Wings.SetWings(true);
			break;
		case CharacterStates.Falling:
			_mainRig.useGravity = true;
			_anim.SetBool(_flyBool, false);
			_shadow.SetActive(false);
			Wings.SetWings(false);
			break;
		}
		_state = state;
		if(_state != CharacterStates.Normal)
			_fightButton.SetActive(false);
	}
	
	void Update()
	{
		if(_state == CharacterStates.Dead || _state == CharacterStates.Shooting || _state == CharacterStates.Fighting)
			return;
		// _h and _v are read further down, so this test uses the axes from the previous frame.
		_isMoving = Mathf.Abs(_h) > 0.1 || Mathf.Abs(_v) > 0.1;
		if(_isMoving)
		{
			if(!_isSprinting)
			{
				// Example: with _timeToSprint at 5, five seconds of steady movement start a
				// sprint. Any frame without movement stops sprinting and refills the timer.
				_sprintTimer -= Time.deltaTime;
				if(_sprintTimer <= 0)
					_isSprinting = true;
			}
		}
		else
		{
			_isSprinting = false;
			_sprintTimer = _timeToSprint;
		}
		
		// Builds outside the editor read the cross-platform input, and the editor reads the
		// standard Input axes.
		if(!Application.isEditor)
		{
			_h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
			_v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
		}
		else
		{
			_h = Input.GetAxis("Horizontal");
			_v = Input.GetAxis("Vertical");
		}
	}
	
	private void FixedUpdate()
	{
		if(_state == CharacterStates.Dead || _state == CharacterStates.Shooting || _state == CharacterStates.Fighting)
			return;
		// Once the player touches ground, Falling turns back into Normal, and this same step then
		// applies ground movement.
		if(_state == CharacterStates.Falling)
		{
			if(IsGrounded())
				SwitchState(CharacterStates.Normal);
		}
		
		_anim.SetFloat(_hFloat, _h);
		_anim.SetFloat(_vFloat, _v);
		
		if(_state == CharacterStates.Fly)
			FlyManagement(_h, _v);
		else if(_state == CharacterStates.Normal || _state == CharacterStates.Aim)
			MovementManagement(_h, _v, true, _isSprinting);
	}
	
	public void SetFly()
	{
		if(_state == CharacterStates.Dead || _state == CharacterStates.Shooting || _state == CharacterStates.Fighting)
			return;
		if(_state == CharacterStates.Fly)
		{
			// Leaving flight chooses Normal or Falling based on the ground test.
			SwitchState(IsGrounded() ? CharacterStates.Normal : CharacterStates.Falling);
			// adjust rotation that character src on ground
			var er = _trns.eulerAngles;
			// Flight tilts the body 90 degrees in Rotating, so the pitch is cleared to stand
			// upright again.
			er.x = 0;
			_trns.eulerAngles = er;
		}
		else SwitchState(CharacterStates.Fly);
	}
	
	public void SwitchAim()
	{
		if(_state == CharacterStates.Dead || _state == CharacterStates.Shooting || _state == CharacterStates.Fighting)
			return;
		// Only Aim and Normal respond; in Fly or Falling nothing changes.
		if(_state == CharacterStates.Aim)
			SetAim(false);
		else if(_state == CharacterStates.Normal)
			SetAim(true);
	}
	
	public void SetAim(bool aim)
	{
		if(_state == CharacterStates.Dead || _state == CharacterStates.Shooting || _state == CharacterStates.Fighting)
			return;
		// Unlike SwitchAim, this is not limited to Normal and Aim, so calling it with true from
		// Fly enters Aim.
		SwitchState(aim ? CharacterStates.Aim : CharacterStates.Normal);
		_hookObject.SetActive(aim);
		_anim.applyRootMotion = !aim;
		if(aim)
		{
			// Aiming slows the camera: 30 instead of 100 on device, and 200 instead of 400 in the
			// editor.
			CamScript.horizontalAimingSpeed = Application.isEditor ? 200 : 30;
			CamScript.verticalAimingSpeed = Application.isEditor ? 200 : 30;
		}
		else
		{
			CamScript.horizontalAimingSpeed = Application.isEditor ? 400 : 100;
			CamScript.verticalAimingSpeed = Application.isEditor ? 400 : 100;
		}
		_anim.SetBool(_aimBool, aim);
		UIManager.Instance.ShowAimImage(aim);
	}
	
	public void OnShot(bool shot)
	{
		// No state guard runs here. While shooting the animator is off, and ending the shot
		// returns to Aim.
		SwitchState(shot ? CharacterStates.Shooting : CharacterStates.Aim);
		_anim.enabled = !shot;
	}
	
	public void OnGetHooked(bool hooked)
	{
		// While hooked, the fixed joint holds the main body, the ragdoll parts simulate with
		// colliders on, and the aim camera moves back from -1 to -5.
		_fxdJoint.connectedBody = hooked ? _mainRig : null;
		foreach(var t in _rigs)
			t.isKinematic = !hooked;
		foreach(var c in _colls)
			c.enabled = hooked;
		var o = CamScript.aimCamOffset;
		o.z = hooked ? -5 : -1;
		CamScript.aimCamOffset = o;
		_shadow.SetActive(!hooked);
	}
	
	private void FlyManagement(float horizontal, float vertical)
	{
		var targetDirection = Rotating(horizontal * 0.3f, vertical);
		targetDirection = targetDirection.normalized;
		// Example: FlySpeed 4 with a fixed step of 0.02 gives 4 × 0.02 × 5000 = 400, or 800 while
		// sprinting with a factor of 2. Sideways input is scaled by 0.3 before steering.
		_mainRig.AddForce(targetDirection * FlySpeed * Time.fixedDeltaTime * 5000 * (_isSprinting ? _sprintFactor : 1));
	}
	
	private void MovementManagement(float horizontal, float vertical, bool running, bool sprinting)
	{
		// Rotating character on direction
		var targetDirection = Rotating(horizontal, vertical);
		if(_isMoving)
		{
			// FixedUpdate passes running as true, so a moving player gets RunSpeed unless
			// sprinting.
			if(sprinting)
				_speed = SprintSpeed;
			else if(running)
				_speed = RunSpeed;
			else _speed = WalkSpeed;
			// The animator speed is damped while moving but drops to 0 at once on stopping.
			_anim.SetFloat(_speedFloat, _speed, SpeedDampTime, Time.deltaTime);
		}
		else 
		{
			_speed = 0;
			_anim.SetFloat(_speedFloat, 0);
		}
		_mainRig.AddForce(Vector3.forward * _speed);
	}

	private Vector3 Rotating(float horizontal, float vertical)
	{
		// The camera's forward is flattened except in flight, so ground movement stays horizontal.
		var forward = _cameraTransform.TransformDirection(Vector3.forward);
		if(_state != CharacterStates.Fly)
			forward.y = 0;
		forward = forward.normalized;
		// This is forward turned 90 degrees to the right in the horizontal plane: forward (0,0,1)
		// gives right (1,0,0).
		var right = new Vector3(forward.z, 0, -forward.x);
		Vector3 targetDirection;
		float turnSmoothing;
		// Aiming faces the camera's forward whatever the input, and it turns even while standing
		// still.
		if (_state == CharacterStates.Aim)
		{
			targetDirection = forward;
			turnSmoothing = AimTurnSmoothing;
		}
		else
		{
			targetDirection = forward * vertical + right * horizontal;
			turnSmoothing = TurnSmoothing;
		}
		if((_isMoving && targetDirection != Vector3.zero) || _state == CharacterStates.Aim)
		{
			var newRotation = Quaternion.LookRotation(targetDirection, Vector3.up);
			if(_state == CharacterStates.Fly)
				newRotation *= Quaternion.Euler(90, 0, 0);
			// The body moves this fraction of the remaining turn each step; for example 3 × 0.02 =
			// 0.06.
			var newRot = Quaternion.Slerp(_mainRig.rotation, newRotation, turnSmoothing*Time.deltaTime);
			_mainRig.MoveRotation(newRot);
			_lastDirection = targetDirection;
		}
		// This tests the raw axes, not the scaled parameters. Unless one axis exceeds 0.9 in
		// magnitude, the body also eases toward the last direction on the flat plane.
		if(!(Mathf.Abs(_h) > 0.9) && !(Mathf.Abs(_v) > 0.9))
			Repositioning();
		return targetDirection;
	}
	
	private void Repositioning()
	{
		var repositioning = _lastDirection;
		// A zero direction cannot be used to look toward, so nothing happens until the player has
		// moved once.
		if(repositioning != Vector3.zero)
		{
			repositioning.y = 0;
			var targetRotation = Quaternion.LookRotation(repositioning, Vector3.up);
			var lerp = Quaternion.Slerp(_mainRig.rotation, targetRotation, TurnSmoothing * Time.deltaTime);
			_mainRig.MoveRotation(lerp);
		}
	}
	
	public void SetHitColliders(bool enable)
	{
		_fightController.SetHitColliders(enable);
	}
	
	public void OnLevelUp()
	{
		RestoreHealth();
		_levelUpEffect.SetActive(true);
		// Invoke looks up DisableLevelUpEffect by name, so renaming that method breaks this
		// delayed call.
		Invoke("DisableLevelUpEffect", 4f);
	}
	
	private void DisableLevelUpEffect()
	{
		_levelUpEffect.SetActive(false);
	}
	
	public void TakeDamage(float damage)
	{
		if(_state == CharacterStates.Dead)
			return;
		// Armor takes the whole hit while any is left, and damage beyond it is lost. Example: 10
		// armor and a hit of 25 leave 0 armor and health unchanged. The cast cuts 7.9 down to 7.
		if(PlayerStats.CurrentArmor > 0)
		{
			PlayerStats.CurrentArmor -= (int)damage;
			if(PlayerStats.CurrentArmor < 0)
				PlayerStats.CurrentArmor = 0;
		}
		else PlayerStats.CurrentHealth -= (int)damage;
		UIManager.Instance.SetHealth();
		UIManager.Instance.SetArmor();
		if(PlayerStats.CurrentHealth <= 0)
		{
			PlayerStats.CurrentHealth = 0;
			if(_state != CharacterStates.Dead)
				Die();
		}
		else 
		{
			// The result is 0, 1 or 2, and the default case handles 2.
			var i = Random.Range(0, 3);
			SoundManager.SoundName sound;
			switch (i)
			{
				case 0:
					sound = SoundManager.SoundName.Punch1;
					break;
				case 1:
					sound = SoundManager.SoundName.Punch2;
					break;
				default:
					sound = SoundManager.SoundName.Punch3;
					break;
			}
			if (SoundManager.Instance)
				SoundManager.Instance.PlaySound(sound);
		}
	}
	
	public void RestoreHealth()
	{
		// PlayerStats.Health is the maximum that current health refills to.
		PlayerStats.CurrentHealth = PlayerStats.Health;
		UIManager.Instance.SetHealth();
	}
	
	public void SetFight()
	{
		if(_state == CharacterStates.Dead || _state == CharacterStates.Fighting || _state == CharacterStates.Shooting)
			return;
		if(_fightController.CanHit)
			_fightController.Hit();
		// The hit sound plays even when the controller cannot hit yet.
		if (SoundManager.Instance)
			SoundManager.Instance.PlaySound(SoundManager.SoundName.PlayerHit);
	}
	
	public void OnFight(bool fight, Transform enemy)
	{
		// Switching to Normal first restores gravity, shadow and wings before Fighting is set.
		// When the fight ends the player stays Normal with root motion on.
		SwitchState(CharacterStates.Normal);
		if(fight)
		{
			SwitchState(CharacterStates.Fighting);
			_trns.LookAt(enemy);
		}
		else
		{
			_anim.applyRootMotion = true;
		}
		_fightController.StartFight(fight, enemy);
	}
	
	private void Die()
	{
		if(_state == CharacterStates.Dead)
			return;
		SwitchState(CharacterStates.Dead);
		_anim.SetTrigger("Die");
		// OnDie runs after two seconds and is called by name.
		Invoke("OnDie", 2f);
		if (SoundManager.Instance)
			SoundManager.Instance.PlaySound(SoundManager.SoundName.EntityDie);
	}
	
	private void OnDie()
	{
		// If a quest is active, death fails the mission; otherwise the game ends.
		if(QuestManager.Instance.IsQuestActive)
			UIManager.Instance.OnMissionFailed(EndType.MissionDeath);
		else
			UIManager.Instance.End();
	}
	
	public bool IsFlying
	{
		get{ return _state == CharacterStates.Fly; }
	}
	
	public bool IsAiming
	{
		get{ return _state == CharacterStates.Aim; }
	}
	
	public bool IsSprinting
	{
		get{ return _isSprinting; }
	}
}
