using UnityEngine;

/// <summary>
/// One present-box item table asset; GlobalDB keeps each table's rows as one list entry.
/// </summary>
public class PresentBoxItem : ScriptableObject
{
	public PresentBoxItemData[] dataArray;
}
