/*
 * Runs one fighter's combat state machine and drives its Animator through hashed parameter names.
 * Hit, Block and Move change state only from allowed states, and animator state behaviours call
 * OnHitAnimEnd and OnDamageAnimEnd to return to Normal. Incoming triggers with the enemy hit tag
 * deal the attacker's AttackDamage to this object's IDamagable and, during a fight, switch to
 * Damaged. Each attack picks a random _hitsInfo entry, which sets the hit animation and enables
 * one hit collider until the state returns to Normal or Damaged.
 */
using UnityEngine;

public class FightController : MonoBehaviour
{
    public enum FighterStates
    {
        Normal,
        Attacking,
        Damaged,
        Blocking,
        Dead
    }

    /// <summary>
    /// Starts as Normal, the enum's first value.
    /// </summary>
    private FighterStates _state;

    [SerializeField] private float _attackDamage;
    [SerializeField] private string _fightBoolName = "Fight";
    [SerializeField] private string _blockBoolName = "Block";
    [SerializeField] private string _hitTriggerName = "Hit";
    [SerializeField] private string _hitTypeName = "HitType";
    [SerializeField] private string _moveBoolName = "FightMove";
    [SerializeField] private string _moveDirectionName = "FightMoveDirection";
    [SerializeField] private string _damageTriggerName = "Damage";
    [SerializeField] private FightAnimation[] _hitsInfo;
    /// <summary>
    /// Indexed by FightAnimation.ActiveColliderIndex; an entry stays active from a hit until the
    /// next switch to Normal or Damaged.
    /// </summary>
    [SerializeField] protected GameObject[] HitColliders;
    [SerializeField] private string _enemyHitTag;
    private Transform _enemyTrns;
    private Transform _trns;
    private Animator _anim;
    private TargetsScaner _scaner;
    private IDamagable _entity;
    private int _fightBoolHash;
    private int _blockBoolHash;
    private int _hitTriggerHash;
    private int _hitTypeHash;
    private int _moveBoolHash;
    private int _moveDirHash;
    private int _damageTriggerHash;
    private bool _isFight;

    public FighterStates CurrentState { get { return _state; } }
    public float AttackDamage { get { return _attackDamage; }}
    /// <summary>
    /// False while attacking, damaged or dead; Blocking still reports true, while Hit itself acts
    /// only from Normal.
    /// </summary>
    public bool CanHit { get 
    { 
        return _state != FighterStates.Attacking &&
        _state != FighterStates.Damaged &&
        _state != FighterStates.Dead;
    } }

    private void Awake()
    {
        _trns = transform;
        _anim = GetComponent<Animator>();
        _scaner = GetComponent<TargetsScaner>();
        _entity = GetComponent<IDamagable>();
        // Hashes are computed once here so every later animator call uses the integer overloads.
        _fightBoolHash = Animator.StringToHash(_fightBoolName);
        _blockBoolHash = Animator.StringToHash(_blockBoolName);
        _hitTriggerHash = Animator.StringToHash(_hitTriggerName);
        _hitTypeHash = Animator.StringToHash(_hitTypeName);
        _moveBoolHash = Animator.StringToHash(_moveBoolName);
        _moveDirHash = Animator.StringToHash(_moveDirectionName);
        _damageTriggerHash = Animator.StringToHash(_damageTriggerName);
    }

    /// <summary>
    /// Stores the opponent that Move and Hit turn toward; ending a fight also forces Normal, which
    /// clears movement, block and hit colliders.
    /// </summary>
    public void StartFight(bool start, Transform enemy = null)
    {
        _isFight = start;
        _enemyTrns = enemy;
        _anim.SetBool(_fightBoolHash, start);
        if (!start)
            SwitchState(FighterStates.Normal);
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (!coll.collider.CompareTag("Water"))
            return;
        _entity.TakeDamage(1000f);
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Hits are ignored while damaged, blocking or dead, so a block absorbs the whole hit and a
        // running damage reaction is not restarted.
        if (_state == FighterStates.Damaged || _state == FighterStates.Blocking || _state == FighterStates.Dead)
            return;
        if (!coll.CompareTag(_enemyHitTag))
            return;
        // Outside a fight the damage is still taken, but no Damaged state or animation is entered.
        if (_isFight)
            SwitchState(FighterStates.Damaged);
        // The damage amount comes from the FightController found on the hitting collider or its
        // parents.
        _entity.TakeDamage(coll.GetComponentInParent<FightController>().AttackDamage);
    }

    /// <summary>
    /// Sets the animator parameters for the new state and then records it; Attacking and Dead only
    /// record the state.
    /// </summary>
    private void SwitchState(FighterStates state)
    {
        switch (state)
        {
            case FighterStates.Normal:
                _anim.SetBool(_moveBoolHash, false);
                _anim.SetBool(_blockBoolHash, false);
                // Clears a Hit trigger that was never consumed so it cannot fire an attack later.
                _anim.ResetTrigger(_hitTriggerHash);
                SetHitColliders(false);
                break;
            case FighterStates.Blocking:
                _anim.SetBool(_blockBoolHash, true);
                break;
            case FighterStates.Damaged:
                _anim.SetBool(_moveBoolHash, false);
                SetHitColliders(false);
                _anim.SetTrigger(_damageTriggerHash);
                break;
        }
        _state = state;
    }

    /// <summary>
    /// Enabling activates only the chosen collider, while disabling turns every one off; an index
    /// outside HitColliders throws.
    /// </summary>
    public virtual void SetHitColliders(bool enable, int colliderIndex = 0)
    {
        if (enable)
        {
            HitColliders[colliderIndex].SetActive(true);
        }
        else
        {
            foreach (var obj in HitColliders)
            {
                obj.SetActive(false);
            }
        }
    }

    public void Hit()
    {
        // Only Normal can start an attack, so hits cannot chain or interrupt blocking or damage.
        if (_state != FighterStates.Normal)
            return;

        SwitchState(FighterStates.Attacking);
        // Random.Range with int bounds excludes the upper bound, so any entry can be chosen; an
        // empty _hitsInfo throws here.
        var hitInfo = _hitsInfo[Random.Range(0, _hitsInfo.Length)];
        _anim.SetTrigger(_hitTriggerHash);
        _anim.SetInteger(_hitTypeHash, hitInfo.HitTypeIndex);
        SetHitColliders(true, hitInfo.ActiveColliderIndex);
        // In a fight the fighter turns to its fixed opponent with root motion off; otherwise it
        // turns to the nearest target the scanner finds within reach, if any.
        if (_isFight)
        {
            _anim.applyRootMotion = false;
            if (_enemyTrns)
                _trns.LookAt(_enemyTrns);
        } else
        {
            var closestEnemy = _scaner.GetClosestTarget();
            if (closestEnemy)
                _trns.LookAt(closestEnemy);
        }
    }

    public void OnHitAnimEnd()
    {
        SwitchState(FighterStates.Normal);
    }

    public void OnDamageAnimEnd()
    {
        SwitchState(FighterStates.Normal);
    }

    public void Block(bool block)
    {
        // State changes only from Normal or Blocking; a block request while already blocking is
        // ignored, and unblocking from Normal just reapplies Normal.
        if (_state != FighterStates.Blocking && _state != FighterStates.Normal)
            return;
        if (block && _state == FighterStates.Blocking)
            return;
        SwitchState(block ? FighterStates.Blocking : FighterStates.Normal);
    }

    public void Move(bool move, int direction = 0)
    {
        if (_state != FighterStates.Normal)
            return;
        // Faces the fight opponent first; root motion is on only while moving, so the animation
        // carries the fighter.
        _trns.LookAt(_enemyTrns);
        _anim.applyRootMotion = move;
        if (!move)
        {
            // Stopping goes through SwitchState(Normal), which also clears the block, the Hit
            // trigger and the hit colliders.
            SwitchState(FighterStates.Normal);
            return;
        }
        _anim.SetBool(_moveBoolHash, true);
        _anim.SetInteger(_moveDirHash, direction);
    }

    /// <summary>
    /// Changes only the animator's Fight bool, not _isFight or the state.
    /// </summary>
    public void SetFightIdleAnim(bool fight)
    {
        _anim.SetBool(_fightBoolHash, fight);
    }
}
