/*
 * Groups the serializable settings blocks, one per service, into a single ScriptableObject asset
 * so they can be edited and read as one object.
 */
using UnityEngine;

[System.Serializable]
public class ApplicationConfigs : ScriptableObject
{
	public PhotonConfig PhotonConfig;
	public ApiConfig ApiConfig;
	public NcmbConfig NcmbConfig;
}

[System.Serializable]
public class ApiConfig
{
	public string BaseUrl = string.Empty;
}

[System.Serializable]
public class PhotonConfig
{
	public string gameVersion = string.Empty;
}

[System.Serializable]
public class NcmbConfig
{
	public string ApplicationKey = string.Empty;
	public string ClientKey = string.Empty;
}
