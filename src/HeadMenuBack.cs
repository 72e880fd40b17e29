/*
 * Keeps a menu background rectangle's X position between 0 and a serialized limit. At each limit
 * it raises SetDirectionEvent: true at the right edge and false at the left. It also hands out
 * per-layer speeds that fall off with layer index. The base MenuBack class supplies the rectangle
 * and its own Awake and Update.
 */
using UnityEngine;

public class HeadMenuBack : MenuBack {
    public static HeadMenuBack Instance;
    
    public delegate void EventContainer(bool direction);

    public event EventContainer SetDirectionEvent;

    [SerializeField]
    private float _moveSpeed = 20f;
    [SerializeField]
    private int _moveDelta = 210;

    protected override void Awake() {
        base.Awake();
        // Each Awake overwrites Instance, so the most recently woken background wins.
        Instance = this;
    }

    protected override void Update() {
        base.Update();

        var pos = RectTrns.anchoredPosition;
        // The position is snapped back and the event fires on every frame the rectangle sits at or
        // beyond a limit, not only once.
        if (pos.x >= _moveDelta) {
            pos.x = _moveDelta;
            RectTrns.anchoredPosition = pos;
            if(SetDirectionEvent != null)
                SetDirectionEvent(true);
        } else if (pos.x <= 0) {
            pos.x = 0;
            RectTrns.anchoredPosition = pos;
            if(SetDirectionEvent != null)
                SetDirectionEvent(false);
        }
    }

    public float GetSpeed(int layerIndex) {
        // Computes (speed × (1 − layer/8))²; with speed 20, layer 0 gives 400, layer 4 gives 100
        // and layer 8 gives 0.
        return Mathf.Pow((_moveSpeed - _moveSpeed * (layerIndex / 8f)), 2);
    }
}
