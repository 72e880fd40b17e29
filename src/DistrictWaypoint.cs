/*
 * Marks a district route point; Position is its world position.
 */
using UnityEngine;

public class DistrictWaypoint : MonoBehaviour
{
    public Vector3 Position => transform.position;
}
