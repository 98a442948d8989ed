// Stand-in for UnityEngine.EventSystems event data: BaseEventData, PointerEventData and
// RaycastResult, filled by the pointer stand-in (PointerInput).
namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		/// <summary>The object that took the press (pointer down or, failing that, click).</summary>
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		/// <summary>The object being dragged.</summary>
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
