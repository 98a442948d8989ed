// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the UI components, with Unity's
// messages as protected virtual methods (the engine finds them by name, most-derived first).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }

		public virtual bool IsActive() => isActiveAndEnabled;
	}
}
