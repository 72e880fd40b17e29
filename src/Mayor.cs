/*
 * Holds scene-wide state through Instance, which is set by the latest Mayor to wake: prefabs, and
 * whether a mission runs, which halts district spawning.
 */
using UnityEngine;

public class Mayor : MonoBehaviour
{
    public const string TrafficWaypointsTag = "TrafficWaypoint";

    public static Mayor Instance;

    public GameObject MoneyPrefab;
    public GameObject[] TrafficPrefabs;

    public bool IsOnMission { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void OnMisson(bool onMission)
    {
        IsOnMission = onMission;
    }
}
