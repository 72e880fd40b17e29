/*
 * Scrolls a menu background layer sideways every frame at the speed HeadMenuBack gives for its
 * layer index. It reverses direction whenever HeadMenuBack raises its direction event. Subclasses
 * may override each step.
 */
using UnityEngine;

public class MenuBack : MonoBehaviour
{
	[SerializeField]
	private int _layerIndex;

	protected RectTransform RectTrns;

	protected bool MovinBackward;

	protected virtual void Awake()
	{
		RectTrns = GetComponent<RectTransform>();
	}

	protected virtual void Start()
	{
		HeadMenuBack.Instance.SetDirectionEvent += SetDirection;
	}

	protected virtual void Update()
	{
		Vector2 anchoredPosition = RectTrns.anchoredPosition;
		// For example, a speed of 20 with deltaTime 0.05 moves the layer 1 unit right, or 1 unit
		// left when moving backward.
		if (!MovinBackward)
		{
			anchoredPosition.x += Time.deltaTime * HeadMenuBack.Instance.GetSpeed(_layerIndex);
		}
		else
		{
			anchoredPosition.x -= Time.deltaTime * HeadMenuBack.Instance.GetSpeed(_layerIndex);
		}
		RectTrns.anchoredPosition = anchoredPosition;
	}

	public virtual void SetDirection(bool backward)
	{
		MovinBackward = backward;
	}
}
