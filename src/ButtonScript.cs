/*
 * Plays the click sound on pointer press, and stays silent when no SoundManager exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScript : MonoBehaviour, IPointerDownHandler {

    public void OnPointerDown (PointerEventData eventData) {
        if (SoundManager.Instance)
            SoundManager.Instance.PlaySound(SoundManager.SoundName.Click);
    }
}
