// Stand-in for UnityEngine.CanvasGroup and Canvas: state holders; the pointer stand-in
// (EventSystems.PointerInput) reads a group's blocksRaycasts.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;

		/// <summary>True when every enabled group on go and its parents passes the test.</summary>
		internal static bool GroupsAllow(GameObject go, System.Func<CanvasGroup, bool> test)
		{
			for (var t = go.transform; t != null; t = t.parent)
			{
				foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!test(g)) return false;
				}
			}
			return true;
		}
	}

	/// <summary>The root of a UI tree; nothing is drawn.</summary>
	public sealed class Canvas : Behaviour { }
}
