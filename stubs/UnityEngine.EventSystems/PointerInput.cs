// Stand-in for the pointer device, Unity's EventSystem input module and its raycaster, for one
// pointer aimed at a named object: press, release, click and drag events reach the handlers as
// Unity sends them (the first object from the target up its parents that handles the event).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public static class PointerInput
	{
		/// <summary>The press between Down and Up.</summary>
		static PointerEventData press;

		/// <summary>Whether the pointer can hit go: active, not blocked by a CanvasGroup, and its own
		/// Graphic (if any) enabled and a raycast target.</summary>
		public static bool CanHit(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			if (!CanvasGroup.GroupsAllow(go, g => g.blocksRaycasts)) return false;
			var graphic = go.GetComponent<Graphic>();
			return graphic == null || (graphic.enabled && graphic.raycastTarget);
		}

		/// <summary>A press and release on go: down, up and click.</summary>
		public static bool Click(GameObject go)
		{
			if (!CanHit(go)) return false;
			Vector2 position = go.transform.position;
			bool down = Down(go, position);
			bool up = Up(go, position);
			return down || up;
		}

		/// <summary>Presses on go: pointer down to the first handler up from go; that object (or
		/// else the click handler) takes the press.</summary>
		public static bool Down(GameObject go, Vector2 position)
		{
			press = null;
			if (!CanHit(go)) return false;
			var ev = NewEvent(go, position);
			ev.pointerPressRaycast = ev.pointerCurrentRaycast;
			ev.rawPointerPress = go;
			ev.eligibleForClick = true;
			ev.pointerDrag = GetEventHandler<IDragHandler>(go);
			var pressed = ExecuteHierarchy<IPointerDownHandler>(go, ev, (h, e) => h.OnPointerDown(e));
			ev.pointerPress = pressed ?? GetEventHandler<IPointerClickHandler>(go);
			press = ev;
			return pressed != null;
		}

		/// <summary>Releases over go: pointer up to the object that took the press, then a click
		/// when go's click handler is that object. Without a press, pointer up goes to go's handler.</summary>
		public static bool Up(GameObject go, Vector2 position)
		{
			var ev = press;
			press = null;
			if (ev != null && ev.rawPointerPress == null) ev = null;
			bool hit = CanHit(go);
			if (ev == null)
			{
				if (!hit) return false;
				return ExecuteHierarchy<IPointerUpHandler>(go, NewEvent(go, position), (h, e) => h.OnPointerUp(e)) != null;
			}
			ev.delta = position - ev.position;
			ev.position = position;
			ev.pointerCurrentRaycast = new RaycastResult { gameObject = hit ? go : null };
			bool ran = Execute<IPointerUpHandler>(ev.pointerPress, ev, (h, e) => h.OnPointerUp(e));
			var clickHandler = hit ? GetEventHandler<IPointerClickHandler>(go) : null;
			if (ev.eligibleForClick && clickHandler != null && ev.pointerPress == clickHandler)
				ran |= Execute<IPointerClickHandler>(ev.pointerPress, ev, (h, e) => h.OnPointerClick(e));
			ev.eligibleForClick = false;
			ev.pointerPress = null;
			ev.rawPointerPress = null;
			return ran;
		}

		/// <summary>Drags from one object onto another: begin drag and drag on from, then pointer
		/// enter, drop (pointerDrag = from) and pointer exit on to, then end drag on from.</summary>
		public static bool Drag(GameObject from, GameObject to)
		{
			press = null;
			if (!CanHit(from)) return false;
			Vector2 start = from.transform.position;
			bool toHit = CanHit(to);
			Vector2 end = to != null ? (Vector2)to.transform.position : start;
			var ev = NewEvent(from, start);
			ev.pointerPressRaycast = ev.pointerCurrentRaycast;
			ev.rawPointerPress = from;
			ev.pointerDrag = from;

			bool ran = ExecuteHierarchy<IBeginDragHandler>(from, ev, (h, e) => h.OnBeginDrag(e)) != null;
			ev.position = end;
			ev.delta = end - start;
			ev.pointerCurrentRaycast = new RaycastResult { gameObject = toHit ? to : null };
			ran |= ExecuteHierarchy<IDragHandler>(from, ev, (h, e) => h.OnDrag(e)) != null;
			ev.delta = Vector2.zero;
			if (toHit)
			{
				ran |= ExecuteHierarchy<IPointerEnterHandler>(to, ev, (h, e) => h.OnPointerEnter(e)) != null;
				ran |= ExecuteHierarchy<IDropHandler>(to, ev, (h, e) => h.OnDrop(e)) != null;
				ran |= ExecuteHierarchy<IPointerExitHandler>(to, ev, (h, e) => h.OnPointerExit(e)) != null;
			}
			ran |= ExecuteHierarchy<IEndDragHandler>(from, ev, (h, e) => h.OnEndDrag(e)) != null;
			ev.pointerDrag = null;
			return ran;
		}

		static PointerEventData NewEvent(GameObject go, Vector2 position) => new PointerEventData
		{
			position = position,
			pointerCurrentRaycast = new RaycastResult { gameObject = go }
		};

		/// <summary>The enabled components of go that handle T.</summary>
		static List<T> Handlers<T>(GameObject go)
		{
			if (go == null) return new List<T>();
			return go.GetComponents<Component>()
				.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))
				.Cast<T>().ToList();
		}

		/// <summary>The first object from go up its parents with a handler for T.</summary>
		static GameObject GetEventHandler<T>(GameObject go)
		{
			if (go == null) return null;
			for (var t = go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}

		/// <summary>Sends the event to every handler on go; an exception is logged, as Unity does.</summary>
		static bool Execute<T>(GameObject go, PointerEventData ev, Action<T, PointerEventData> send)
		{
			var handlers = Handlers<T>(go);
			foreach (var h in handlers)
			{
				try { send(h, ev); }
				catch (Exception e) { Engine.LogException(e); }
			}
			return handlers.Count > 0;
		}

		static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData ev, Action<T, PointerEventData> send)
		{
			var target = GetEventHandler<T>(go);
			if (target != null) Execute(target, ev, send);
			return target;
		}
	}
}
