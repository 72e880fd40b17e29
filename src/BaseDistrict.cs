/*
 * Spawns and tracks moving entities for one district. Subclasses choose the prefab and the
 * waypoint tag, and Start collects the child waypoints carrying that tag. While no mission runs,
 * each Update adds at most one entity until _entitiesCount is reached. Entities walk the waypoints
 * in list order and free their slot through OnEntityDisapeared.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseDistrict : MonoBehaviour
{
    [SerializeField] private int _entitiesCount;

    private readonly List<DistrictWaypoint> _waypoints = new List<DistrictWaypoint>();
    private readonly List<DistrictEntity> _entities = new List<DistrictEntity>();

    protected abstract GameObject GetEntityToSpawn();

    protected abstract string GetWaypointTag();

    private void Start()
    {
        var waypointTag = GetWaypointTag();
        foreach (var waypoint in GetComponentsInChildren<DistrictWaypoint>())
        {
            if (waypoint.CompareTag(waypointTag))
                _waypoints.Add(waypoint);
        }
    }

    private void Update()
    {
        if (Mayor.Instance.IsOnMission || _waypoints.Count == 0 || _entities.Count >= _entitiesCount)
            return;
        SpawnEntity();
    }

    private void SpawnEntity()
    {
        var spawnPoint = _waypoints[Random.Range(0, _waypoints.Count)];
        var obj = Instantiate(GetEntityToSpawn(), spawnPoint.Position, Quaternion.identity);
        var entity = obj.GetComponent<DistrictEntity>();
        entity.DistrictParent = this;
        _entities.Add(entity);
        entity.SendTo(GetNextWaypoint(spawnPoint));
    }

    public DistrictWaypoint GetNextWaypoint(DistrictWaypoint current)
    {
        var index = _waypoints.IndexOf(current);
        // Wraps after the last waypoint: with 3 waypoints, index 2 gives 0. A waypoint not in the
        // list has index -1, so it gives the first.
        return _waypoints[(index + 1) % _waypoints.Count];
    }

    public void OnEntityDisapeared(DistrictEntity entity)
    {
        _entities.Remove(entity);
    }
}
