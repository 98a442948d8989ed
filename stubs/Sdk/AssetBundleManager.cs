// Stand-in for the game's asset-bundle downloader (AssetBundleManager). The game's download server
// is not rebuilt: nothing is fetched; a download reports its progress over a few frames and then
// completes, a load succeeds for the bundles downloaded since the last Unload, and Unload forgets
// them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager
{
	static AssetBundleManager instance;

	string baseUrl;
	int version;
	bool initialized;
	readonly HashSet<string> downloaded = new HashSet<string>();
	Runner runner;

	public static AssetBundleManager Instance
	{
		get
		{
			if (instance == null) instance = new AssetBundleManager();
			return instance;
		}
	}

	public void Initialize(string baseUrl, int version)
	{
		this.baseUrl = baseUrl;
		this.version = version;
		initialized = true;
	}

	/// <summary>Calls onProgress(progress, fileIndex, false, null) over a few frames, then
	/// onProgress(1, lastIndex, true, null); an error is passed as the last argument.</summary>
	public void DownloadAssetBundle(string[] assetBundleNames, Action<float, int, bool, string> onProgress)
	{
		if (!initialized)
		{
			onProgress?.Invoke(0f, 0, false, "AssetBundleManager has not been initialized.");
			return;
		}
		if (runner == null)
		{
			var go = new GameObject("AssetBundleManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(Download(assetBundleNames ?? new string[0], onProgress));
	}

	IEnumerator Download(string[] names, Action<float, int, bool, string> onProgress)
	{
		const int FramesPerBundle = 4;
		int total = names.Length * FramesPerBundle;
		for (int i = 0; i < names.Length; i++)
		{
			Debug.Log("AssetBundle download (no server, nothing fetched): " + baseUrl + names[i] + " version " + version);
			for (int frame = 1; frame <= FramesPerBundle; frame++)
			{
				yield return null;
				onProgress?.Invoke((float)(i * FramesPerBundle + frame) / total, i, false, null);
			}
			downloaded.Add(names[i]);
		}
		yield return null;
		onProgress?.Invoke(1f, Math.Max(0, names.Length - 1), true, null);
	}

	/// <summary>Succeeds when every named bundle was downloaded; fails with an error otherwise.</summary>
	public void LoadAssetBundle(string[] assetBundleNames, Action<bool, string> onComplete)
	{
		foreach (var name in assetBundleNames ?? new string[0])
		{
			if (!downloaded.Contains(name))
			{
				onComplete?.Invoke(false, "AssetBundle '" + name + "' has not been downloaded.");
				return;
			}
		}
		onComplete?.Invoke(true, null);
	}

	/// <summary>Forgets every bundle; a new download is needed before the next load.</summary>
	public void Unload()
	{
		downloaded.Clear();
	}

	/// <summary>Runs the download coroutines on an object that survives scene loads.</summary>
	sealed class Runner : MonoBehaviour
	{
	}
}
