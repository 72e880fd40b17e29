/*
 * Holds an entity's current waypoint. On entering the collider of that waypoint, the entity asks
 * its district for the next one, so it loops the route. Subclasses override SetDestination to
 * move, and ResetDestination re-sends the current target.
 */
using UnityEngine;

public class DistrictEntity : MonoBehaviour
{
    [HideInInspector]
    public BaseDistrict DistrictParent;
    protected DistrictWaypoint CurrentDestination;

    public void SendTo(DistrictWaypoint waypoint)
    {
        SetDestination(waypoint);
    }

    protected virtual void SetDestination(DistrictWaypoint waypoint)
    {
        CurrentDestination = waypoint;
    }

    protected void ResetDestination()
    {
        if (CurrentDestination)
            SetDestination(CurrentDestination);
    }

    protected virtual void OnTargetReached()
    {
        if (!DistrictParent)
            return;
        SetDestination(DistrictParent.GetNextWaypoint(CurrentDestination));
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (CurrentDestination && other.GetComponent<DistrictWaypoint>() == CurrentDestination)
            OnTargetReached();
    }
}
