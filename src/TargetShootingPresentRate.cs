using UnityEngine;

/// <summary>
/// The target-shooting present rate asset; GlobalDB.Awake hands its rows to targetShootingPresentDatas.
/// </summary>
public class TargetShootingPresentRate : ScriptableObject
{
	public TargetShootingPresentRateData[] dataArray;
}
