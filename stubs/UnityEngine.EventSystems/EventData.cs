// Stand-in for UnityEngine.EventSystems event data: BaseEventData, PointerEventData and
// RaycastResult, filled by the pointer stand-in (PointerInput).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }

		public EventSystem currentEventSystem { get; }
		public bool used { get; private set; }

		public void Use() => used = true;
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerEnter { get; set; }
		/// <summary>The object that took the press (pointer down or, failing that, click).</summary>
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		/// <summary>The object being dragged.</summary>
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public bool dragging { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public Vector2 screenPosition;

		public bool isValid => gameObject != null;
	}
}
