/*
 * Mirrors registered world objects as markers on a minimap image. Awake captures the map rect size
 * and the world mesh's x/z bounds once. Each frame, every registered MapItem's world x and z are
 * divided by the world size and multiplied by the map size to give its anchored position. The
 * object's yaw becomes the marker's z rotation. MapItem instances add and remove themselves
 * through the register methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinimapScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the last minimap to wake up becomes the instance.
	/// </summary>
	public static MinimapScript Instance;

	public RectTransform MapImage;

	private Image _mapImage;

	private float _mapWidth;

	private float _mapHeight;

	public MeshRenderer WorldMesh;

	private float _worldWidth;

	private float _worldHeight;

	private List<MapItem> _regItems = new List<MapItem>();

	private void Awake()
	{
		Instance = this;
		_mapImage = MapImage.GetComponent<Image>();
		// Measured once, so later changes to the map rect or the mesh bounds are not reflected.
		_mapWidth = MapImage.rect.width;
		_mapHeight = MapImage.rect.height;
		_worldWidth = WorldMesh.bounds.size.x;
		_worldHeight = WorldMesh.bounds.size.z;
	}

	public void RegisterMapItem(MapItem item)
	{
		// Duplicates are ignored, so each item is positioned once per frame.
		if (!_regItems.Contains(item))
		{
			_regItems.Add(item);
		}
	}

	public void UnregisterMapItem(MapItem item)
	{
		if (_regItems.Contains(item))
		{
			_regItems.Remove(item);
		}
	}

	private void Update()
	{
		SetPointersOnUpdate();
	}

	private void SetPointersOnUpdate()
	{
		foreach (MapItem regItem in _regItems)
		{
			Vector2 unitPos = CalculateRelativePosition(regItem.PhysicalTrns.position);
			SetUiItemPosition(regItem.UiTrns, unitPos);
			SetUiItemRotation(regItem.UiTrns, regItem.PhysicalTrns);
		}
	}

	private Vector2 CalculateRelativePosition(Vector3 globalPosition)
	{
		// Scales only and applies no offset, so the world origin maps to the map's anchor point.
		// For example, with a world width of 500, x = 250 gives 0.5, and with a map width of 300
		// the marker's anchored x becomes 150.
		float x = globalPosition.x / _worldWidth;
		float y = globalPosition.z / _worldHeight;
		return new Vector2(x, y);
	}

	private void SetUiItemPosition(RectTransform item, Vector2 relativePosition)
	{
		item.anchoredPosition = new Vector2(relativePosition.x * _mapWidth, relativePosition.y * _mapHeight);
	}

	private void SetUiItemRotation(RectTransform mapItem, Transform gameItem)
	{
		Vector3 eulerAngles = mapItem.rotation.eulerAngles;
		// Unity yaw turns clockwise seen from above, while UI z rotation turns counterclockwise,
		// hence the negation, plus a fixed -90 degree offset. Yaw 0 gives -90, and yaw 90 gives
		// -180.
		eulerAngles.z = -gameItem.rotation.eulerAngles.y - 90f;
		mapItem.rotation = Quaternion.Euler(eulerAngles);
	}
}
