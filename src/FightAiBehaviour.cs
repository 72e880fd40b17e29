/*
 * Drives an enemy's FightController while a fight is on, as toggled by OnFight. Each frame it
 * reads the controller's state. In Normal it either raises a pending block or moves and attacks
 * based on the distance to the player. Damaged queues a block, and Blocking counts down one second
 * before dropping it. After each hit it backs away for two seconds before it may attack again.
 */
using UnityEngine;

public class FightAiBehaviour : MonoBehaviour
{
    private FightController _fightController;
    private Transform _trns;
    private Transform _playerTrns;
    private bool _isFight;
    private bool _block;
    private const float BlockTime = 1f;
    private float _blockTimer;
    private bool _attack;
    private const float AttackDelayTime = 2f;
    private float _attackTimer;
    private float _maxDist;
    private float _minDist;

    private void Awake()
    {
        _fightController = GetComponent<FightController>();
        _trns = transform;
    }

    private void Start()
    {
        _maxDist = PlayerStats.MaximumFightDistance;
        _minDist = PlayerStats.MinimumFightDistance;
        _playerTrns = PlayerControl.Instance.transform;
    }

    private void Update()
    {
        if (!_isFight)
            return;

        // While the post-attack delay runs, DoMove only moves with direction -1.
        if (_attack)
        {
            _attackTimer -= Time.deltaTime;
            if (_attackTimer <= 0f)
            {
                _attack = false;
            }
        }

        switch (_fightController.CurrentState)
        {
            case FightController.FighterStates.Normal:
                // A block queued during Damaged is raised on the first frame back in Normal, so
                // the AI blocks right after taking a hit.
                if (_block)
                {
                    DoBlock();
                    _block = false;
                }
                else
                {
                    DoMove();
                }
                break;
            case FightController.FighterStates.Damaged:
                _block = true;
                // Reset on every Damaged frame, so the one-second block time counts only from when
                // Blocking begins.
                _blockTimer = BlockTime;
                break;
            case FightController.FighterStates.Blocking:
                _blockTimer -= Time.deltaTime;
                if (_blockTimer <= 0f)
                {
                    _blockTimer = BlockTime;
                    Unblock();
                }
                break;
        }
    }

    private void DoMove()
    {
        var dist = Vector3.Distance(_trns.position, _playerTrns.position);

        if (_attack)
        {
            _fightController.Move(true, -1);
            return;
        }

        // Distance bands come from PlayerStats: farther than 1.3 moves with direction 1, closer
        // than 1.0 moves with -1, and in between the AI stops and hits; for example at 1.2 it
        // attacks.
        if (dist <= _maxDist)
        {
            if (dist < _minDist)
            {
                _fightController.Move(true, -1);
            }
            else
            {
                _fightController.Move(false);
                _fightController.Hit();
                _attack = true;
                _attackTimer = AttackDelayTime;
            }
        }
        else
        {
            _fightController.Move(true, 1);
        }
    }

    private void DoBlock()
    {
        _fightController.Block(true);
    }

    private void Unblock()
    {
        _fightController.Block(false);
    }

    public void OnFight(bool fight)
    {
        _isFight = fight;
    }
}
