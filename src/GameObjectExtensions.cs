using UnityEngine;

/// <summary>
/// Extension methods for GameObject.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Sets the object's layer and, when includeChildren is true, every descendant's too.
	/// </summary>
	public static void SetLayer(this GameObject go, int layer, bool includeChildren)
	{
		go.layer = layer;
		if (!includeChildren)
		{
			return;
		}
		foreach (Transform child in go.transform)
		{
			child.gameObject.SetLayer(layer, true);
		}
	}
}
