// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material and raycast target of
// a UI element; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material defaultMaterial;

		[SerializeField] Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		/// <summary>The material shared by every graphic that has none of its own.</summary>
		public static Material defaultGraphicMaterial
		{
			get
			{
				if (defaultMaterial == null) defaultMaterial = new Material { name = "Default UI Material" };
				return defaultMaterial;
			}
		}

		public Color color { get => m_Color; set => m_Color = value; }

		/// <summary>Its own material, or the shared default one when none is set.</summary>
		public virtual Material material
		{
			get => m_Material != null ? m_Material : defaultGraphicMaterial;
			set => m_Material = value;
		}

		/// <summary>False keeps the pointer from hitting this element.</summary>
		public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

		public RectTransform rectTransform => transform as RectTransform;

		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic { }
}
