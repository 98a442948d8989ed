using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raised by ScrollRectEx when a press ends as a click rather than a drag.
/// </summary>
[System.Serializable]
public class ScrollRectExEvent : UnityEvent<PointerEventData>
{
}
