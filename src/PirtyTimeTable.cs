using UnityEngine;

/// <summary>
/// The party-time table asset; GlobalDB.Awake hands its rows to pirtyTimeTableDatas.
/// </summary>
public class PirtyTimeTable : ScriptableObject
{
	public PirtyTimeTableData[] dataArray;
}
