// Stand-in for UnityEngine.UI.Selectable: the interactable flag of a control. As in Unity it takes
// pointer down/up/enter/exit, so a press on a control does not reach the handlers above it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }

		public virtual bool IsInteractable() => m_Interactable;

		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}
}
