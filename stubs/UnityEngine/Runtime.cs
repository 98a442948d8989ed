// Stand-ins for Unity's static services: Time (a simulated clock advanced by the frame loop),
// Random (seedable), Debug (prints), Application, PlayerPrefs (a file under persistentDataPath),
// Screen, SystemInfo, QualitySettings, Resources and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeAsDouble, realtime;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)timeAsDouble;
		public static float realtimeSinceStartup => (float)realtime;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			realtime += dt;
			timeAsDouble += deltaTime;
		}

		internal static void Reset()
		{
			timeAsDouble = realtime = 0;
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = 0;
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) => rng = new System.Random(seed);

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		/// <summary>An int from min (included) to max (excluded); min when max is not above min.</summary>
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Engine.LogError("Error: " + message);
	}

	public enum SystemLanguage { Japanese, English }

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string persistentDataPath
		{
			get => dataPath;
			set { dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reset(); }
		}
		public static string version { get; } = "1.0.0";
		public static string productName { get; } = "Game";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		/// <summary>Writes a blank placeholder PNG of the screen's size at the end of the frame.</summary>
		public static void CaptureScreenshot(string filename)
		{
			var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Engine.AtEndOfFrame(() =>
			{
				File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
				Console.WriteLine("Screenshot: " + Path.GetFileName(path));
			});
		}

		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

		internal static void Reset()
		{
			targetFrameRate = -1;
			systemLanguage = SystemLanguage.Japanese;
		}
	}

	/// <summary>Key-value settings kept in a file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return values;
			}
		}

		internal static void Reset() => values = null;

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
		}

		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		internal static void Reset()
		{
			width = 640; height = 1136;
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Host";
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Resources
	{
		/// <summary>What the host registered under that path; null for an unregistered path.</summary>
		public static Object Load(string path) => Engine.LoadAsset(path);

		/// <summary>A registered asset, or a blank placeholder named after the path for missing art.</summary>
		public static T Load<T>(string path) where T : Object
		{
			var o = Engine.LoadAsset(path);
			if (o is T t) return t;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
			if (o == null && IsArt(typeof(T)))
			{
				var placeholder = (T)Activator.CreateInstance(typeof(T), true);
				placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
				Engine.CacheAsset(path, placeholder);
				return placeholder;
			}
			return null;
		}

		static bool IsArt(Type t) => typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(Material)
			|| t == typeof(AudioClip) || t == typeof(RuntimeAnimatorController);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of this frame; an unknown name logs an error and loads nothing.</summary>
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation(sceneName);
			if (Engine.HasScene(sceneName)) Engine.asyncOps.Add(op);
			else Engine.LoadScene(sceneName);
			return op;
		}
	}
}

namespace UnityEngine
{
	/// <summary>A scene load in progress: progress rises to 0.9 and waits there until
	/// allowSceneActivation is set, then the scene loads at the end of that frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		readonly string scene;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		internal AsyncOperation(string scene) { this.scene = scene; }

		internal void Tick()
		{
			if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
			if (!allowSceneActivation) return;
			Engine.asyncOps.Remove(this);
			Engine.AtEndOfFrame(() =>
			{
				Engine.LoadScene(scene);
				progress = 1f;
				isDone = true;
			});
		}
	}
}
