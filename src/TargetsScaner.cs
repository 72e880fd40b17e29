/*
 * Finds the nearest object on the target layer within fight reach; FightController.Hit uses it
 * outside a fight.
 */
using System.Linq;
using UnityEngine;

public class TargetsScaner : MonoBehaviour
{
    [SerializeField] private LayerMask _targetLayer;
    private float _maxDistance;
    private Transform _trns;

    private void Awake()
    {
        _trns = transform;
        _maxDistance = PlayerStats.MaximumFightDistance;
    }

    public Transform GetClosestTarget()
    {
        // Sweeps a sphere of radius 1.3 one unit along the object's up axis, so targets in that
        // sphere or along the short sweep are found.
        var hits = Physics.SphereCastAll(_trns.position, _maxDistance, _trns.up, 1f, _targetLayer);
        if (!hits.Any())
            return null;
        // Hits are ordered by distance to each hit's transform, so the first one is the closest.
        var sortedHits = hits.OrderBy(h => Vector3.Distance(_trns.position, h.transform.position)).ToArray();
        return sortedHits[0].transform;
    }
}
