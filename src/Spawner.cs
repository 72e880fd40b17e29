/*
 * Spawns its prefab at its own position with no rotation each time it is enabled, and registers
 * the copy with the current quest.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
    [SerializeField]
    private GameObject _somethingToSpawn;

    private void OnEnable() {
        Spawn();
    }

    private void Spawn() {
        var obj = Instantiate(_somethingToSpawn, transform.position, Quaternion.identity);
        // Registered objects are destroyed when the quest ends.
        QuestManager.Instance.CurrentQuest.AddTempStuff(obj);
    }
}
