// Stand-in for UnityEngine.EventSystems.EventSystem: a plain component; the enabled one is current.
// The pointer itself is driven by PointerInput.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		/// <summary>The enabled event system, or null when the scene has none.</summary>
		public static EventSystem current { get; set; }

		protected override void OnEnable()
		{
			base.OnEnable();
			current = this;
		}

		protected override void OnDisable()
		{
			if (current == this) current = null;
			base.OnDisable();
		}
	}
}
