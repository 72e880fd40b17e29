/*
 * Toggles aiming on each press on this element and passes the new flag to the player.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Fire : MonoBehaviour, IPointerDownHandler {

	private bool _isAim;

	public void OnPointerDown (PointerEventData eventData)
	{
		_isAim = !_isAim;
		PlayerControl.Instance.SetAim(_isAim);
	}
}
