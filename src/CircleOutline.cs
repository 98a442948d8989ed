using UnityEngine;

/// <summary>
/// An outline drawn all round a Text; holds the outline colour.
/// </summary>
public class CircleOutline : MonoBehaviour
{
	[SerializeField]
	private Color effectColor = new Color(0f, 0f, 0f, 0.5f);

	/// <summary>
	/// The outline colour; CoinEffect switches it with the point size.
	/// </summary>
	public Color M_EffectColor
	{
		set { effectColor = value; }
	}
}
