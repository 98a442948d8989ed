/*
 * Extends the scroll view so that a drag ending close to where it began counts as a click. The
 * click goes to any Button under the original press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollRectEx : ScrollRect
{
	/// <summary>
	/// Threshold in screen units: a drag of 99.9 fires onClicked, one of 100 does not.
	/// </summary>
	private const float MAX_DISTANCE = 100;
	public ScrollRectExEvent onClicked;
	private Vector2 startPos;

	void Start()
	{
		base.Start();

		if (onClicked == null)
		{
			onClicked = new ScrollRectExEvent();
			onClicked.AddListener(OnClicked);
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		Debug.Log("OnBeginDrag");

		startPos = eventData.position;
		base.OnBeginDrag(eventData);
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		Debug.Log("OnEndDrag");

		base.OnEndDrag(eventData);

		var distance = Vector2.Distance(startPos, eventData.position);
		if (distance < MAX_DISTANCE)
		{
			onClicked.Invoke(eventData);
		}
	}

	public void OnClicked(PointerEventData eventData)
	{
		Debug.Log("OnClicked");

		// Takes the object hit when the press began, not at release.
		var button = eventData.pointerPressRaycast.gameObject.GetComponent<Button>();
		if (button != null)
		{
			button.onClick.Invoke();
		}
	}
}
