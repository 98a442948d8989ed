// Stand-in for the SocialConnector plugin (the platform's share sheet): prints what it would have
// shared.
using System.IO;
using UnityEngine;

namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url, string textureUrl)
		{
			Debug.Log("Share: \"" + text + "\", url \"" + (url ?? "").Trim() + "\", image "
				+ (string.IsNullOrEmpty(textureUrl) ? "none" : Path.GetFileName(textureUrl)));
		}
	}
}
