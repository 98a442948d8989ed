using UnityEngine;

/// <summary>
/// The bonus table asset; GlobalDB.Awake hands its rows to bonusdbdatas.
/// </summary>
public class Bonusdb : ScriptableObject
{
	public BonusdbData[] dataArray;
}
