// Stand-in for UnityEngine.UI.ScrollRect: a drag moves the content along the enabled axes, kept
// within the viewport (content anchored at the viewport's top left).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;

		[System.NonSerialized] bool dragging;
		[System.NonSerialized] Vector2 pointerStart, contentStart;

		public RectTransform content { get => m_Content; set => m_Content = value; }

		/// <summary>The visible area; the scroll rect's own rect when none is set.</summary>
		RectTransform ViewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

		Vector2 Hidden
		{
			get
			{
				var view = ViewRect;
				if (m_Content == null || view == null) return Vector2.zero;
				return new Vector2(Mathf.Max(0f, m_Content.sizeDelta.x - view.sizeDelta.x), Mathf.Max(0f, m_Content.sizeDelta.y - view.sizeDelta.y));
			}
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!IsActive() || m_Content == null) return;
			dragging = true;
			pointerStart = eventData.position;
			contentStart = m_Content.anchoredPosition;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!dragging || !IsActive() || m_Content == null) return;
			var pos = contentStart + (eventData.position - pointerStart);
			var hidden = Hidden;
			var current = m_Content.anchoredPosition;
			// Content moves right to reveal the left and up to reveal the bottom.
			float x = m_Horizontal ? Mathf.Clamp(pos.x, -hidden.x, 0f) : current.x;
			float y = m_Vertical ? Mathf.Clamp(pos.y, 0f, hidden.y) : current.y;
			m_Content.anchoredPosition = new Vector2(x, y);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
		}
	}
}
