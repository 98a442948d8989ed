using UnityEngine;

/// <summary>
/// The party-time box rate asset; GlobalDB.Awake hands its rows to pirtyTimeBoxRateDatas.
/// </summary>
public class PirtyTimeBoxRate : ScriptableObject
{
	public PirtyTimeBoxRateData[] dataArray;
}
