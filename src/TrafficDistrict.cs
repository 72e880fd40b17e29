/*
 * Spawns a random traffic prefab from the mayor's list and uses waypoints with the traffic tag.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class TrafficDistrict : BaseDistrict
{
	#region implemented abstract members of BaseDistrict

	protected override GameObject GetEntityToSpawn ()
	{
		return Mayor.Instance.TrafficPrefabs[Random.Range(0, Mayor.Instance.TrafficPrefabs.Length)];
	}

	protected override string GetWaypointTag ()
	{
		return Mayor.TrafficWaypointsTag;
	}

	#endregion
}
