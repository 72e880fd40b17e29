/*
 * Gives a world object a marker on the minimap. It registers with the minimap singleton, creates
 * its marker from a prefab under the map image, and on disable unregisters and destroys the
 * marker. MinimapScript then moves and turns the marker each frame from PhysicalTrns.
 */
using UnityEngine;

public class MapItem : MonoBehaviour
{
	[SerializeField]
	private GameObject _uiPrefab;

	private RectTransform _uiTrns;

	private Transform _physicalTrns;

	public RectTransform UiTrns => _uiTrns;

	public Transform PhysicalTrns => _physicalTrns;

	private void Awake()
	{
		_physicalTrns = transform;
	}

	private void Start()
	{
		MinimapScript.Instance.RegisterMapItem(this);
		_uiTrns = Instantiate(_uiPrefab).GetComponent<RectTransform>();
		_uiTrns.SetParent(MinimapScript.Instance.MapImage);
	}

	private void OnDisable()
	{
		// Unity's bool conversion is false for a null or destroyed minimap, so in that case
		// nothing is unregistered or destroyed here.
		if (MinimapScript.Instance)
		{
			MinimapScript.Instance.UnregisterMapItem(this);
			if (_uiTrns)
			{
				Destroy(_uiTrns.gameObject);
			}
		}
	}
}
