// Stand-in for the custom URL scheme plugin: the query of the URL that launched the app comes from
// the environment variable LAUNCH_URL_QUERY; there is none by default.
using System;
using UnityEngine;

public static class CustomUrlSchemeAndroid
{
	static bool environmentCleared;

	/// <summary>The launch URL's query, or null; clear forgets it after reading.</summary>
	public static string GetLaunchedUrlQuery(bool clear)
	{
		string query = environmentCleared ? null : Environment.GetEnvironmentVariable("LAUNCH_URL_QUERY");
		if (string.IsNullOrEmpty(query)) query = null;
		if (clear) environmentCleared = true;
		if (query != null) Debug.Log("Launched with URL query: " + query);
		return query;
	}
}
