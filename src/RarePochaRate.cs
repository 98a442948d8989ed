using UnityEngine;

/// <summary>
/// The rare-pocha drop rate asset; GlobalDB.Awake hands its rows to rarePochadbDatas.
/// </summary>
public class RarePochaRate : ScriptableObject
{
	public RarePochaRateData[] dataArray;
}
