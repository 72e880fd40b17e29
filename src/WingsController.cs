/*
 * Drives the wing on and off animations. The object starts hidden and is activated before
 * "WingsOn" fires; the wings sound plays on each real change. A call with the current state does
 * nothing.
 */
using UnityEngine;

public class WingsController : MonoBehaviour
{
	private Animator _anim;

	private bool _isOn;

	private void Awake()
	{
		_anim = GetComponent<Animator>();
		gameObject.SetActive(false);
	}

	public void SetWings(bool set)
	{
		if (_isOn != set)
		{
			if (set)
			{
				gameObject.SetActive(true);
			}
			// Both triggers are reset so that a still-pending opposite trigger cannot fire after
			// the new one.
			_anim.ResetTrigger("WingsOff");
			_anim.ResetTrigger("WingsOn");
			_anim.SetTrigger(set ? "WingsOn" : "WingsOff");
			_isOn = set;
			if (SoundManager.Instance)
			{
				SoundManager.Instance.PlaySound(SoundManager.SoundName.Wings);
			}
		}
	}
}
