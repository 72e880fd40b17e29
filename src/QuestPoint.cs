/*
 * Trigger that reports its serialized event name to QuestManager when an object tagged "Player"
 * enters it.
 */
using UnityEngine;

public class QuestPoint : MonoBehaviour {
    [SerializeField]
    private string _eventType;

    private void OnTriggerEnter(Collider coll) {
		if (!coll.CompareTag("Player"))
			return;

        QuestManager.Instance.OnEventOccurred(_eventType);
    }
}
