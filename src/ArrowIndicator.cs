/*
 * Moves a UI arrow vertically between two serialized anchored-Y limits in proportion to a value
 * from 0 to 1.
 */
using UnityEngine;

public class ArrowIndicator : MonoBehaviour {
    [SerializeField]
    private float _maxY;
    [SerializeField]
    private float _minY;

    private RectTransform _rectTrns;

    private void Awake() {
        _rectTrns = GetComponent<RectTransform>();
    }

    public void SetValue(float amount) {
        amount = Mathf.Clamp01(amount);

        float deltaY = Mathf.Abs(_maxY - _minY);
        // Example: min 10, max 110, amount 0.25 gives 10 + 100 × 0.25 = 35; with max below min the
        // arrow still rises above min.
        float resultY = _minY + deltaY * amount;
        var anchoredPos = _rectTrns.anchoredPosition;
        anchoredPos.y = resultY;
        _rectTrns.anchoredPosition = anchoredPos;
    }
}
