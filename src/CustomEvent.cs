/*
 * Forwards its inspector-set event type string to QuestManager whenever LogEvent is called.
 */
using UnityEngine;

public class CustomEvent : MonoBehaviour {
    [SerializeField] private string _eventType;

    public void LogEvent()
    {
        QuestManager.Instance.OnEventOccurred(_eventType);
    }
}
