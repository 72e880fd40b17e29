/*
 * When this object is pressed, it triggers the sibling CustomEvent found in Awake. If there is no
 * sibling CustomEvent, the press is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventListenerUI : MonoBehaviour, IPointerDownHandler
{
    private CustomEvent _event;

    void Awake()
    {
        _event = GetComponent<CustomEvent>();
    }
 
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!_event)
        {
            return;
        }
        _event.LogEvent();
    } 
}
