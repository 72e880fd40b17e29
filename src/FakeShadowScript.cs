/*
 * Shows the renderer only while the object sits close above a road surface and stays nearly level
 * about its z axis. Each frame a downward ray of up to 20 units on layer 11 measures the gap. The
 * renderer is hidden when the z rotation is between 10 and 350 degrees or the gap exceeds 0.2. It
 * is shown again once both are back in range.
 */
using UnityEngine;

public class FakeShadowScript : MonoBehaviour
{
    private const float MaxRotationLow = 10f;
    private const float MaxRotationHigh = 350f;
    private const float MaxY = 0.2f;

    private Transform _trns;
    private Renderer _rend;
    private bool _disabled;
    private int _roadLayerMask = 1 << 11;

    private void Awake()
    {
        _trns = transform;
        _rend = GetComponent<Renderer>();
    }

    private void Update()
    {
        // Stays infinite when the ray hits nothing, so a missing surface counts as too far below.
        var dist = Mathf.Infinity;
        RaycastHit hit;
        Physics.Raycast(_trns.position, _trns.up * -1f, out hit, 20f, _roadLayerMask);
        if (hit.collider)
            dist = hit.distance;
        var eulerAngles = _trns.eulerAngles;
        // eulerAngles.z lies in 0..360, so the 10 to 350 band means a tilt of more than 10 degrees
        // either way; for example z = 355 still counts as level.
        if (Mathf.Abs(eulerAngles.z) > MaxRotationLow && Mathf.Abs(eulerAngles.z) < MaxRotationHigh || dist > MaxY)
        {
            if (!_disabled)
            {
                _disabled = true;
                _rend.enabled = false;
                return;
            }
        }

        if (Mathf.Abs(eulerAngles.z) < MaxRotationLow || Mathf.Abs(eulerAngles.z) > MaxRotationHigh)
        {
            if (dist < MaxY && _disabled)
            {
                _disabled = false;
                _rend.enabled = true;
            }
        }
    }
}
