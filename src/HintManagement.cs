/*
 * A trigger zone that shows its message through the parent's ControlsTutorial the first time the
 * Player-tagged object enters. When the player leaves, it hides the message and destroys itself.
 */
using UnityEngine;

public class HintManagement : MonoBehaviour
{
	private GameObject player;

	private bool used;

	private ControlsTutorial manager;

	public string message = string.Empty;

	private void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		// This object must be a child of the one holding ControlsTutorial.
		manager = transform.parent.GetComponent<ControlsTutorial>();
	}

	private void OnTriggerEnter(Collider other)
	{
		// The used flag keeps a second entry from re-showing the message before the exit destroys
		// the zone.
		if (other.gameObject == player && !used)
		{
			manager.setShowMsg(true);
			manager.setMessage(message);
			used = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject == player)
		{
			manager.setShowMsg(false);
			Destroy(gameObject);
		}
	}
}
