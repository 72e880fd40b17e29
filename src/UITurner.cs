/*
 * Copies the current fight camera's rotation onto this object every frame, so it keeps facing the
 * camera.
 */
using UnityEngine;

public class UITurner : MonoBehaviour
{
	private Transform tform;

	private void Awake()
	{
		tform = transform;
	}

	private void Update()
	{
		tform.rotation = FightManager.Instance.CurrentCamTrns.rotation;
	}
}
