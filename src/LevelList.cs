using UnityEngine;

/// <summary>
/// The level table asset; GlobalDB.Awake hands its rows to levelListData.
/// </summary>
public class LevelList : ScriptableObject
{
	public LevelListData[] dataArray;
}
