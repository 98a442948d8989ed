using UnityEngine;

/// <summary>
/// The pocha table asset; GlobalDB.Awake hands its rows to pochadbdatas.
/// </summary>
public class Pochadb : ScriptableObject
{
	public PochadbData[] dataArray;
}
