/*
 * Floating damage text that drifts up one local unit per second and is destroyed after about a
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpper : MonoBehaviour
{
	private Transform tform;

	public Text damageText;

	private float lifeTime = 1f;

	private float speed = 1f;

	private void Awake()
	{
		tform = transform;
	}

	private void Update()
	{
		Vector2 position = tform.localPosition;
		position.y += speed * Time.deltaTime;
		tform.localPosition = position;
		// Destruction is rescheduled every frame, but the first scheduled call removes the object
		// about lifeTime after its first Update.
		Destroy(gameObject, lifeTime);
	}
}
