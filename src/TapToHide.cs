/*
 * Hides its own object on any pointer press on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TapToHide : MonoBehaviour, IPointerDownHandler {

    public void OnPointerDown (PointerEventData eventData) {
        gameObject.SetActive (false);
    }
}
