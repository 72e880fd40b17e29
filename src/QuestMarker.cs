/*
 * Start marker for a quest: when an object tagged "Player" enters its trigger, it begins the
 * linked quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestMarker : MonoBehaviour {
    private QuestBase _linkedQuest;

    public void LinkQuest(QuestBase quest) {
        _linkedQuest = quest;
    }

    void OnTriggerEnter(Collider coll) {
		if (!coll.CompareTag("Player"))
			return;

	    _linkedQuest.Begin();
    }
}
