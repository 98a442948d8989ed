// The example that does the engine's part: starts the game (data folder, random seed, data tables,
// scenes, prefabs, the home scene), then runs the typed commands a player would give, 30 frames a
// second of simulated time, and prints what each command changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// All game state lives in the engine and in static fields, so an instance carries only Quit.
	/// </summary>
	public sealed class Session
	{
		/// <summary>The path of the game's touch area (a pointer down there is a throw).</summary>
		public static string TouchArea = "Canvas_Main/Panel/TouchArea";

		/// <summary>
		/// Set only by the quit command. The caller decides when to stop.
		/// </summary>
		public bool Quit { get; private set; }

		/// <summary>A fresh game: every object, static and setting reset, then the home scene loaded.</summary>
		public static Session Start(string dataPath, int seed, SystemLanguage language = SystemLanguage.Japanese)
		{
			// The order matters: statics, objects and recorded sounds are cleared first, then the
			// data path, language and seed are applied. Prefabs and scenes are registered before
			// the home scene is loaded.
			StaticState.Restore();
			Engine.Reset();
			AudioSource.Played.Clear();
			Application.persistentDataPath = dataPath;
			Application.systemLanguage = language;
			UnityEngine.Random.InitState(seed);
			// Only the localization texts are read here. The other tables are read by Data.Fill.
			Data.Localize();
			Prefabs.Register();
			Scenes.Register();
			Engine.LoadScene(Scenes.Home);
			Engine.Step();
			return new Session();
		}

		/// <summary>Runs one command line and returns what it printed.</summary>
		public string Run(string line)
		{
			// Takes the visible state and the count of played sounds before the command runs, so
			// that afterwards only the changes and the sounds it caused are printed.
			var before = Snapshot();
			int played = AudioSource.Played.Count;
			var output = new StringWriter();
			var console = Console.Out;
			// Console output written during the command goes into the same writer, so it appears
			// in the returned text. The finally block restores the console even when an error
			// occurs.
			Console.SetOut(output);
			try
			{
				var reply = Execute(line.Trim());
				if (!string.IsNullOrEmpty(reply)) output.WriteLine(reply);
				// show commands skip the diff because they print the tree themselves.
				if (!line.TrimStart().StartsWith("show"))
					foreach (var change in Diff(before, Snapshot())) output.WriteLine(change);
				if (AudioSource.Played.Count > played) output.WriteLine("  sound: " + string.Join(", ", AudioSource.Played.Skip(played)));
			}
			catch (Exception e) when (!(e is OutOfMemoryException))
			{
				output.WriteLine("error: " + e.Message);
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		string Execute(string line)
		{
			// Splits on spaces and drops empty entries, so runs of spaces are fine. An empty line
			// or one starting with # prints nothing.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return null;
			// A missing argument throws with the usage text, which Run then prints as an error.
			string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException("usage: " + Usage);
			// Parses with the invariant culture, so "0.5" reads the same on every system.
			float Num(int i) => float.Parse(Arg(i), CultureInfo.InvariantCulture);
			switch (words[0])
			{
				case "wait":
					Engine.Run(Num(1));
					return null;
				case "tap":
					var area = Find(TouchArea);
					// Y defaults to half the screen height, so "tap 100" on a 1920-pixel-high
					// screen presses at (100, 960).
					var pos = new Vector2(Num(1), words.Length > 2 ? Num(2) : Screen.height / 2f);
					bool hit = PointerInput.Down(area, pos);
					// The pointer is released even when the press hit nothing.
					PointerInput.Up(area, pos);
					Engine.Step();
					return hit ? null : "nothing to touch";
				case "click":
					var clicked = PointerInput.Click(Find(Arg(1)));
					Engine.Step();
					return clicked ? null : "not clickable: " + Arg(1);
				case "send":
					// This one method name is refused before any object is looked up.
					if (Arg(2) == "CallBackAuLicense") return "refused: only the au SDK gives the licence";
					// Every word after the method name is passed as an argument.
					Send(Find(Arg(1)), Arg(2), words.Skip(3).ToArray());
					Engine.Step();
					return null;
				case "open":
					// Instantiates the prefab, parents it without keeping its world position, and
					// opens it only if it has a PopMsgAnimation.
					var panel = (GameObject)Object.Instantiate(Resources.Load(Arg(1)));
					panel.transform.SetParent(Find(Arg(2)).transform, false);
					panel.GetComponent<PopMsgAnimation>()?.OpenPanel();
					Engine.Step();
					return null;
				case "drag":
					var dropped = PointerInput.Drag(Find(Arg(1)), Find(Arg(2)));
					Engine.Step();
					return dropped ? null : "nothing to drag";
				case "set":
					SetValue(Find(Arg(1)), string.Join(" ", words.Skip(2)));
					Engine.Step();
					return null;
				case "land":
					// Without an ON path, the first object tagged "Stage" is used, such as a
					// ground in the main scene.
					var on = words.Length > 2 ? Find(Arg(2)) : GameObject.FindWithTag("Stage");
					// Sends OnCollisionEnter with a Collision built for that object, without
					// running any physics.
					Find(Arg(1)).SendMessage("OnCollisionEnter", new Collision(on));
					Engine.Step();
					return null;
				case "enter":
					var other = Find(Arg(2)).GetComponent<Collider>();
					// Both colliders must be enabled. An object on the first path that has no
					// collider at all still passes this check.
					if (Find(Arg(1)).GetComponent<Collider>()?.enabled == false) return "collider off: " + Arg(1);
					if (other == null || !other.enabled) return "collider off: " + Arg(2);
					Find(Arg(1)).SendMessage("OnTriggerEnter", other);
					Engine.Step();
					return null;
				case "pause":
					// Sent as a broadcast to every object, with true for pause and false for
					// resume.
					Engine.Broadcast("OnApplicationPause", true);
					Engine.Step();
					return null;
				case "resume":
					Engine.Broadcast("OnApplicationPause", false);
					Engine.Step();
					return null;
				case "quit":
					Engine.Broadcast("OnApplicationQuit");
					Quit = true;
					return "bye";
				case "show":
					return Show(words.Length > 1 ? Find(words[1]) : null);
				default:
					return "unknown command. " + Usage;
			}
		}

		const string Usage = "commands: wait SECONDS | tap X [Y] | click PATH | send PATH METHOD [ARG] | open PREFAB PARENT | drag FROM TO | set PATH VALUE | land PATH [ON] | enter AREA PATH | pause | resume | quit | show [PATH]";

		/// <summary>Finds an object by a path of names from any level ("(Clone)" may be left out);
		/// among several, the newest active one.</summary>
		public static GameObject Find(string path)
		{
			// Matches the parts from the last one upward through the parents, so "Panel/BtnClose"
			// finds a BtnClose whose parent is Panel, at any depth.
			var parts = path.Trim('/').Split('/');
			GameObject best = null;
			foreach (var go in Engine.AllSceneObjects())
			{
				var t = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= 0 && match; i--, t = t?.parent)
					match = t != null && Named(t, parts[i]);
				// The last match in AllSceneObjects' order wins, except that an inactive match
				// never replaces an active one. If no match is active, the last inactive match is
				// returned.
				if (match && (best == null || go.activeInHierarchy || !best.activeInHierarchy)) best = go;
			}
			return best ?? throw new ArgumentException("no object " + path);
		}

		/// <summary>Whether t has the name; "Name[n]" is the n-th (from 0) of its parent's children so named.</summary>
		static bool Named(Transform t, string part)
		{
			// k > 0 requires a name before the bracket, so a part such as "[2]" is treated as a
			// plain name.
			int k = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
			string name = k > 0 ? part.Substring(0, k) : part;
			bool Is(Transform c) => c.name == name || c.name == name + "(Clone)";
			if (!Is(t) || k <= 0) return Is(t);
			// For example, "Btn[1]" matches only the second child of the parent named Btn or
			// Btn(Clone). A root object never matches an index.
			return t.parent != null && t.parent.Cast<Transform>().Where(Is).ElementAtOrDefault(int.Parse(part.Substring(k + 1, part.Length - k - 2))) == t;
		}

		public static string PathOf(GameObject go)
		{
			var names = new List<string>();
			// Lists the names from the root down, joined with slashes. Unlike a Find path, it
			// keeps "(Clone)".
			for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
			return string.Join("/", names);
		}

		static void Send(GameObject go, string method, string[] args)
		{
			// The first component with a public instance method of that name and argument count is
			// called. Overloads are told apart only by their count.
			foreach (var c in go.GetComponents<MonoBehaviour>())
			{
				var m = c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
				try { m.Invoke(c, values); }
				catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
				return;
			}
			throw new ArgumentException("no method " + method + " on " + go.name);
		}

		static object Convert(string s, Type t)
		{
			// Enums are parsed by member name. Everything else goes through ChangeType with the
			// invariant culture, so "1.5" becomes a float.
			if (t.IsEnum) return Enum.Parse(t, s);
			return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		static void SetValue(GameObject go, string value)
		{
			// If an object has more than one, Slider is chosen before Toggle, and Toggle before
			// Dropdown.
			if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
			else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "on" || value == "true" || value == "1";
			else if (go.GetComponent<Dropdown>() is Dropdown dropdown)
			{
				int index = dropdown.options.FindIndex(o => o.text == value);
				// An option's text is tried first. Otherwise the value must be an index, such as
				// "2", or int.Parse throws.
				dropdown.value = index >= 0 ? index : int.Parse(value);
			}
			else throw new ArgumentException(go.name + " has no value to set");
		}

		/// <summary>What a player sees of an object: its text, value or button.</summary>
		static string Describe(GameObject go, bool full)
		{
			var parts = new List<string>();
			foreach (var c in go.GetComponents<Component>())
			{
				switch (c)
				{
					// Newlines are written as \n so each object stays on one output line.
					case Text t: parts.Add("\"" + t.text.Replace("\n", "\\n") + "\""); break;
					case TMPro.TMP_Text t: parts.Add("\"" + t.text.Replace("\n", "\\n") + "\""); break;
					case TextMesh t: parts.Add("\"" + t.text + "\""); break;
					case Slider s: parts.Add("slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
					case Toggle t: parts.Add(t.isOn ? "on" : "off"); break;
					// If the index is past the options, the number is printed instead.
					case Dropdown d: parts.Add("option " + (d.options.Count > d.value ? d.options[d.value].text : d.value.ToString())); break;
					case Button b: parts.Add(b.interactable && b.enabled ? "[button]" : "[button, disabled]"); break;
					// Images and dimmed or non-blocking canvas groups are described only in full
					// mode, so they never enter the diff snapshots.
					case Image i when full: parts.Add("image " + (i.sprite != null ? i.sprite.name : "none") + (i.color != Color.white ? " " + i.color : "") + (i.enabled ? "" : " hidden")); break;
					case CanvasGroup g when full && (g.alpha < 1 || !g.blocksRaycasts): parts.Add("alpha " + g.alpha.ToString("0.##", CultureInfo.InvariantCulture) + (g.blocksRaycasts ? "" : " no-input")); break;
				}
			}
			return string.Join(" ", parts);
		}

		static Dictionary<string, string> Snapshot()
		{
			var shown = new Dictionary<string, string>();
			foreach (var go in Engine.AllSceneObjects())
			{
				// Records only active objects that have something to describe, keyed by path.
				// Objects sharing a path keep the last description.
				if (!go.activeInHierarchy) continue;
				var d = Describe(go, false);
				if (d.Length > 0) shown[PathOf(go)] = d;
			}
			return shown;
		}

		static IEnumerable<string> Diff(Dictionary<string, string> before, Dictionary<string, string> after)
		{
			foreach (var p in after)
				if (!before.TryGetValue(p.Key, out var old) || old != p.Value) yield return "  " + p.Key + ": " + p.Value;
			foreach (var p in before)
				if (!after.ContainsKey(p.Key)) yield return "  (gone) " + p.Key;
		}

		static string Show(GameObject root)
		{
			var sb = new StringBuilder();
			// The header gives the active scene, Time.time to one decimal place, and "(stopped)"
			// when timeScale is 0.
			sb.AppendLine("scene " + Engine.ActiveScene + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" + (Time.timeScale == 0 ? " (stopped)" : ""));
			var roots = root != null ? new[] { root } : Engine.RootObjects().ToArray();
			// Without a path, every root is listed flat with full paths. With a path, that subtree
			// is indented and every active object is shown by name.
			foreach (var r in roots) ShowTree(r, root != null, 0, sb);
			return sb.ToString().TrimEnd();
		}

		static void ShowTree(GameObject go, bool full, int depth, StringBuilder sb)
		{
			// An inactive object hides its whole subtree.
			if (!go.activeInHierarchy) return;
			var d = Describe(go, full);
			if (full || d.Length > 0) sb.AppendLine(new string(' ', depth * 2) + (full ? go.name : PathOf(go)) + (d.Length > 0 ? ": " + d : ""));
			foreach (Transform child in go.transform) ShowTree(child.gameObject, full, full ? depth + 1 : 0, sb);
		}
	}
}
