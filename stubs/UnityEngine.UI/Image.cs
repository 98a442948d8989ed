// Stand-in for UnityEngine.UI.Image: a sprite holder; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public override void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}
}
