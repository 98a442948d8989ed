// Stand-in for TextMeshPro's UI text (TMPro): a string holder with its own font material; nothing
// is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] string m_text = "";
		[NonSerialized] Material instanceMaterial;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public void SetText(string text)
		{
			this.text = text;
		}

		/// <summary>This text's own font material, made on first use, so changing it changes no other text.</summary>
		public Material fontMaterial
		{
			get
			{
				if (instanceMaterial == null) instanceMaterial = new Material { name = name + " font (Instance)" };
				return instanceMaterial;
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
