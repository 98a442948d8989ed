// Stand-in for the Unity player loop: the object registry, Awake/OnEnable/Start/Update and the
// other messages found by name (private methods too), coroutines, delayed destroys, scene loading
// and the per-frame tween update. The host program drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
		static readonly List<GameObject> pendingActivation = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Func<Object>> assetFactories = new Dictionary<string, Func<Object>>();
		static readonly List<Action> endOfFrame = new List<Action>();
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		static int assetDepth, suspendDepth;
		static string pendingScene;

		/// <summary>Every error and exception logged since the last reset.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Seconds of one frame: 30 frames a second.</summary>
		public const float FrameTime = 1f / 30f;
		public static int FrameCount { get; private set; }
		public static string ActiveScene { get; private set; } = "";

		/// <summary>Set by the tween library: called once a frame with scaled and unscaled delta time.</summary>
		internal static Action<float, float> tweenUpdate;
		internal static Action tweenReset;

		internal static bool BuildingAssets => assetDepth > 0;

		sealed class Scope : IDisposable
		{
			readonly Action end;
			public Scope(Action end) { this.end = end; }
			public void Dispose() => end();
		}

		/// <summary>Objects created inside this scope are assets (prefabs): not in the scene, scripts not run.</summary>
		public static IDisposable BuildAssets()
		{
			assetDepth++;
			return new Scope(() => assetDepth--);
		}

		/// <summary>Inside this scope Awake and OnEnable wait until the scope ends, as when a scene
		/// or prefab is loaded with all its fields already set.</summary>
		public static IDisposable SuspendAwake()
		{
			suspendDepth++;
			return new Scope(() =>
			{
				if (--suspendDepth > 0) return;
				var pending = pendingActivation.ToList();
				pendingActivation.Clear();
				foreach (var go in pending) RefreshActive(go);
			});
		}

		/// <summary>Clears every object, asset, scene, coroutine, tween and clock.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); scripts.Clear(); coroutines.Clear(); destroyQueue.Clear(); timedDestroys.Clear();
			pendingActivation.Clear(); scenes.Clear(); assets.Clear(); assetFactories.Clear(); endOfFrame.Clear();
			asyncOps.Clear(); Errors.Clear();
			assetDepth = suspendDepth = 0;
			pendingScene = null;
			FrameCount = 0;
			ActiveScene = "";
			Time.Reset();
			Random.InitState(0);
			PlayerPrefs.Reset();
			Application.Reset();
			Screen.Reset();
			RenderTexture.active = null;
			tweenReset?.Invoke();
		}

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) objects.Add(go);
		}

		public static IEnumerable<GameObject> AllSceneObjects() => objects.Where(g => !g.destroyed).ToList();

		public static IEnumerable<GameObject> RootObjects() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToList();

		internal static void ComponentAdded(Component c)
		{
			var go = c.gameObjectRef;
			if (go.isAsset) return;
			if (c is MonoBehaviour mb) scripts.Add(mb);
			if (suspendDepth > 0) { pendingActivation.Add(go); return; }
			RefreshActive(go);
		}

		internal static void ParentChanged(GameObject go)
		{
			if (go.isAsset) return;
			if (suspendDepth > 0) { pendingActivation.Add(go); return; }
			RefreshActive(go);
		}

		/// <summary>Sends Awake/OnEnable to what became active and OnDisable to what became inactive.</summary>
		internal static void RefreshActive(GameObject go)
		{
			if (go.isAsset || go.destroyed) return;
			if (go.activeInHierarchy)
			{
				go.wasActive = true;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) Activate(mb);
			}
			else if (go.wasActive)
			{
				go.wasActive = false;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb) Deactivate(mb);
			}
			foreach (var child in go.transform.children.ToArray())
				RefreshActive(child.gameObject);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				InvokeMessage(mb, "Awake");
			}
			if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObjectRef.activeInHierarchy)
			{
				mb.enabledCalled = true;
				InvokeMessage(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.enabledCalled)
			{
				mb.enabledCalled = false;
				InvokeMessage(mb, "OnDisable");
			}
			StopAllCoroutines(mb);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || b.gameObjectRef == null || b.gameObjectRef.isAsset || suspendDepth > 0) return;
			if (!mb.gameObjectRef.activeInHierarchy) return;
			if (mb.enabled) Activate(mb);
			else if (mb.enabledCalled) { mb.enabledCalled = false; InvokeMessage(mb, "OnDisable"); }
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
				if (m != null) break;
			}
			return methodCache[(type, name)] = m;
		}

		/// <summary>Calls a message method by name, as Unity does; an exception is logged, not thrown.</summary>
		internal static bool InvokeMessage(MonoBehaviour mb, string name, object[] args = null)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				var result = m.Invoke(mb, ps.Length == 0 ? null : args ?? new object[ps.Length]);
				if (result is IEnumerator routine && mb.gameObjectRef.activeInHierarchy) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			return true;
		}

		/// <summary>Sends a message to every active script, as Unity sends OnApplicationPause and OnApplicationQuit.</summary>
		public static void Broadcast(string name, params object[] args)
		{
			foreach (var mb in scripts.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled) InvokeMessage(mb, name, args);
		}

		internal static void LogException(Exception e)
		{
			var text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Console.WriteLine(text);
		}

		internal static void LogError(string text)
		{
			Errors.Add(text);
			Console.WriteLine(text);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			if (co == null) return;
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void StopAllCoroutines(MonoBehaviour mb)
		{
			foreach (var co in coroutines.Where(c => c.owner == (object)mb).ToList()) StopCoroutine(co);
		}

		static void Advance(Coroutine co)
		{
			co.frameStarted = FrameCount;
			co.waitFor = null;
			while (true)
			{
				if (co.done) return;
				if (co.stack.Count == 0) { StopCoroutine(co); return; }
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); StopCoroutine(co); return; }
				if (!moved) { co.stack.Pop(); continue; }
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = cur;
				if (cur is WaitForSeconds w) co.waitUntil = Time.timeAsDouble + w.seconds;
				else if (cur is WaitForSecondsRealtime r) co.waitUntil = Time.realtime + r.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds _: return Time.timeAsDouble >= co.waitUntil - 1e-6;
				case WaitForSecondsRealtime _: return Time.realtime >= co.waitUntil - 1e-6;
				case Coroutine inner: return inner.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
			else timedDestroys.Add(new KeyValuePair<double, Object>(Time.timeAsDouble + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) DestroyTree(go, true);
			else if (obj is Transform) LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObjectRef.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool detach)
		{
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
			// Every script hears OnDestroy while its siblings still exist, as in Unity.
			var components = go.components.ToArray();
			foreach (var c in components) DestroyComponent(c, false);
			foreach (var c in components) c.destroyed = true;
			if (detach && go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool mark = true)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.enabledCalled) { mb.enabledCalled = false; InvokeMessage(mb, "OnDisable"); }
				StopAllCoroutines(mb);
				if (mb.awoken) InvokeMessage(mb, "OnDestroy");
				scripts.Remove(mb);
			}
			if (mark) c.destroyed = true;
		}

		// ---- assets and scenes ----

		/// <summary>Registers an asset (prefab, sprite, material ...) under a Resources path.</summary>
		public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

		/// <summary>Registers a prefab built on first load, as an asset outside every scene.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) => assetFactories[path] = build;

		internal static Object LoadAsset(string path)
		{
			if (assets.TryGetValue(path, out var a)) return a;
			if (!assetFactories.TryGetValue(path, out var f)) return null;
			using (BuildAssets()) a = f();
			if (a != null) a.name = path.Substring(path.LastIndexOf('/') + 1);
			return assets[path] = a;
		}

		internal static void CacheAsset(string path, Object asset) => assets[path] = asset;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		internal static bool HasScene(string name) => scenes.ContainsKey(name);

		/// <summary>Unloads every root object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var root in RootObjects())
				if (!root.keepOnLoad) DestroyTree(root, true);
			ActiveScene = name;
			using (SuspendAwake()) build();
		}

		internal static void RequestScene(string name)
		{
			if (!HasScene(name)) { LoadScene(name); return; }
			pendingScene = name;
		}

		internal static void AtEndOfFrame(Action a) => endOfFrame.Add(a);

		// ---- the frame ----

		/// <summary>Runs one frame of dt seconds (unscaled).</summary>
		public static void Step(float dt = FrameTime)
		{
			// Step sends no FixedUpdate and runs no physics, unlike Unity's loop, which calls
			// FixedUpdate on its fixed timestep before Update.
			FrameCount++;
			Time.Advance(dt);
			StartPending();
			foreach (var mb in scripts.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) InvokeMessage(mb, "Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.frameStarted == FrameCount) continue;
				if (co.owner == null) { StopCoroutine(co); continue; }
				if (Ready(co)) Advance(co);
			}
			foreach (var mb in scripts.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) InvokeMessage(mb, "LateUpdate");
			tweenUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
			foreach (var op in asyncOps.ToArray()) op.Tick();
			// Objects made during the frame start before it ends, as in Unity.
			StartPending();
			EndFrame();
		}

		static void StartPending()
		{
			foreach (var mb in scripts.ToArray())
			{
				if (mb.destroyed || mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				InvokeMessage(mb, "Start");
			}
		}

		static void EndFrame()
		{
			var actions = endOfFrame.ToList();
			endOfFrame.Clear();
			foreach (var a in actions)
			{
				try { a(); } catch (Exception e) { LogException(e); }
			}
			var due = timedDestroys.Where(p => p.Key <= Time.timeAsDouble + 1e-6).ToList();
			foreach (var p in due) { timedDestroys.Remove(p); destroyQueue.Add(p.Value); }
			var queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (var o in queue) DestroyNow(o);
			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		/// <summary>Runs frames covering the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}
	}
}
