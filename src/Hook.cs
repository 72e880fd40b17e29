/*
 * Fires a grappling hook from the camera, either on the V key or through a Shot call. It draws a
 * line and uses DOTween to move a temporary kinematic body that holds a FixedJoint. A hit on a
 * LivingEntity kills it and reels its MainRig back to the hook. Any other hit pulls the player's
 * HookBone to just short of the hit point. A miss only shows the line briefly. _isShot blocks new
 * shots until OnCapReturned, which each of the three outcomes schedules; it destroys the temporary
 * body and tells PlayerControl the shot is over.
 */
using UnityEngine;
using DG.Tweening;

public class Hook : MonoBehaviour
{
    private Transform _camTrns, _trns;
    private LineRenderer _lineRend;
    [SerializeField] private LayerMask _hookableLayers;

    /// <summary>
    /// Created for each shot that hits something and destroyed by OnCapReturned.
    /// </summary>
    private GameObject _currentDragger;

    void Awake()
    {
        _trns = transform;
        _lineRend = GetComponent<LineRenderer>();
        _lineRend.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        _camTrns = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            Shot();
        }
    }

    /// <summary>
    /// Set by Shot and cleared only by OnCapReturned, so a press while a shot is in progress is
    /// ignored.
    /// </summary>
    private bool _isShot;
    
    public void Shot()
    {
        if (_isShot)
        {
            return;
        }

        _isShot = true;
        Vector3 target;
        
        RaycastHit hit;
        // Casts from the camera rather than the hook, so the target is whatever the player aims
        // at. Trigger colliders are skipped, and nothing beyond PlayerStats.HookRange counts. A
        // miss leaves hit.collider null, which is checked below.
        Physics.Raycast(_camTrns.position, _camTrns.forward, out hit, PlayerStats.HookRange, _hookableLayers, QueryTriggerInteraction.Ignore);
        if (hit.collider)
        {
            _currentDragger = new GameObject("Rigidbody dragger");
            var body = _currentDragger.AddComponent<Rigidbody>();
            var joint = _currentDragger.AddComponent<FixedJoint>();
            // Kinematic, so the tween rather than physics moves it, and the joint drags whatever
            // body is connected.
            body.isKinematic = true;
            joint.anchor = Vector3.zero;

            target = hit.point;
            if (hit.rigidbody)
            {
                var enemy = hit.rigidbody.GetComponentInParent<LivingEntity>();
                if (enemy)
                {
                    enemy.Die();
                    // Moved to the hit point before the body is connected, so the link is made
                    // where the enemy was struck instead of at the world origin, where the new
                    // object starts.
                    joint.transform.position = hit.point;
                    joint.connectedBody = enemy.MainRig;

                    // Reel time grows with distance: a hit 30 units away takes 1 + 30/30 = 2
                    // seconds to reach the hook.
                    body.transform.DOMove(_trns.position, 1 + hit.distance/30).OnComplete(OnCapReturned);
                    
                    _lineRend.SetPosition(0, _trns.position);
                    _lineRend.SetPosition(1, target);
                    _lineRend.enabled = true;
                }
                else
                {
                    // A rigidbody that is not part of a LivingEntity is handled like scenery, so
                    // the player is pulled instead. The stop point is 2 units back along the
                    // camera direction, so the player ends short of the surface.
                    MovePlayerToPoint(hit.point - _camTrns.forward*2);
                }
            }
            else
            {
                MovePlayerToPoint(hit.point - _camTrns.forward*2);
            }
        }
        else
        {
            target = _camTrns.position + _camTrns.forward*PlayerStats.HookRange;
            // The string must match the method name. The line stays visible for 0.3 seconds of
            // scaled time.
            Invoke("OnCapReturned", 0.3f);
            _lineRend.SetPosition(0, _trns.position);
            _lineRend.SetPosition(1, target);
            _lineRend.enabled = true;
        }

        PlayerControl.Instance.OnShot(true);

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundName.Rope);
        }
    }

    /// <summary>
    /// Only reached from Shot after _currentDragger was created there. The same object is reused,
    /// but with the player's HookBone connected instead of an enemy.
    /// </summary>
    void MovePlayerToPoint(Vector3 position)
    {
        PlayerControl.Instance.OnGetHooked(true);
        var body = _currentDragger.GetComponent<Rigidbody>();
        var joint = _currentDragger.GetComponent<FixedJoint>();
        joint.transform.position = PlayerControl.Instance.HookBone.transform.position;
        joint.connectedBody = PlayerControl.Instance.HookBone;
        // Linear travel takes 2 seconds plus 1 second per 15 units measured from the hook, so a
        // stop point 30 units away gives 2 + 30/15 = 4 seconds.
        body.transform.DOMove(position, 2 + Vector3.Distance(_trns.position, position) / 15).OnComplete(OnPlayerRichedEnd).SetEase(Ease.Linear);
    }

    void OnPlayerRichedEnd()
    {
        PlayerControl.Instance.OnGetHooked(false);
        OnCapReturned();
    }

    /// <summary>
    /// Public and also invoked by name, so it must keep this name. Destroying the dragger removes
    /// its joint as well, which releases whatever body was attached.
    /// </summary>
    public void OnCapReturned()
    {
        _isShot = false;
        if (_currentDragger)
        {
            Destroy(_currentDragger);
        }
        _lineRend.enabled = false;
        PlayerControl.Instance.OnShot(false);
    }
}
