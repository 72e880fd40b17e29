/*
 * Copies the current camera's rotation (the main or the fight camera) onto this object every frame,
 * so it keeps facing the camera.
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
