// The example that does the engine's part: helpers that build scene and prefab objects as Unity
// would load them from scene and prefab files (serialized fields set, events wired, a child for
// every unset serialized reference).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Build
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>A plain object under parent (a UI object with a RectTransform when the parent has one).</summary>
		public static GameObject Obj(string name, Transform parent = null, params Type[] components)
		{
			bool ui = parent is RectTransform || components.Any(t => t.Namespace == "UnityEngine.UI");
			var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}

		public static GameObject Obj(string name, GameObject parent, params Type[] components) => Obj(name, parent?.transform, components);

		/// <summary>A UI object (RectTransform) under parent.</summary>
		public static GameObject Ui(string name, GameObject parent, params Type[] components)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent.transform, false);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}

		static readonly List<Component> toFill = new List<Component>();

		/// <summary>Adds a script; once the scene or prefab is built, its serialized fields left unset
		/// are filled as a scene file would hold them (see Fill).</summary>
		public static T Add<T>(GameObject go) where T : Component
		{
			var c = go.AddComponent<T>();
			toFill.Add(c);
			return c;
		}

		/// <summary>Runs a scene or prefab build, then fills what it left unset.</summary>
		public static R Done<R>(Func<R> build)
		{
			var result = build();
			foreach (var c in toFill.ToList()) Fill(c);
			toFill.Clear();
			return result;
		}

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
						yield return f;
		}

		/// <summary>Gives every serialized field what Unity's loader would: events, lists and strings
		/// are never null, and each unset reference to an engine object gets a child named after the field.</summary>
		public static void Fill(Component c)
		{
			foreach (var f in Serialized(c.GetType()))
			{
				var v = f.GetValue(c);
				var t = f.FieldType;
				if (v != null && !(v is Object o && o == null)) continue;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t);
				else if (t == typeof(GameObject)) value = Child(c, f.Name);
				else if (t == typeof(Transform) || t == typeof(RectTransform)) value = Child(c, f.Name).transform;
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(Object).Assembly)
					value = Child(c, f.Name).AddComponent(t);
				else if ((typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(Material) || t == typeof(AudioClip)) && !t.IsAbstract)
				{
					var art = (Object)Activator.CreateInstance(t, true);
					art.name = f.Name;
					value = art;
				}
				if (value != null) f.SetValue(c, value);
			}
		}

		static GameObject Child(Component c, string field)
		{
			var existing = c.transform.Find(field);
			return existing != null ? existing.gameObject : Obj(field, c.transform);
		}

		/// <summary>Sets a serialized field (private ones too) by name.</summary>
		public static T Set<T>(T c, string field, object value) where T : Component
		{
			FieldInfo f = null;
			for (var t = c.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(field, Fields);
			if (f == null) throw new ArgumentException(c.GetType().Name + " has no field " + field);
			f.SetValue(c, value is IList list && f.FieldType.IsGenericType && !(value.GetType() == f.FieldType) ? ToList(list, f.FieldType) : value);
			return c;
		}

		static object ToList(IList items, Type listType)
		{
			var l = (IList)Activator.CreateInstance(listType);
			foreach (var i in items) l.Add(i);
			return l;
		}

		/// <summary>Reads a field (private ones too) by name.</summary>
		public static object Get(object c, string field)
		{
			FieldInfo f = null;
			for (var t = c.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(field, Fields);
			return f?.GetValue(c);
		}

		/// <summary>Wires a persistent call, as the inspector does for a button or an event.</summary>
		public static void Wire(UnityEventBase evt, Object target, string method, params object[] args) => evt.AddPersistentListener(target, method, args);

		/// <summary>A button under parent whose click calls target.method(args).</summary>
		public static GameObject Button(string name, GameObject parent, Object target, string method, params object[] args)
		{
			var go = Ui(name, parent, typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
			if (target != null) Wire(go.GetComponent<UnityEngine.UI.Button>().onClick, target, method, args);
			return go;
		}

		/// <summary>A UI text under parent.</summary>
		public static UnityEngine.UI.Text Text(string name, GameObject parent) => Ui(name, parent, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();

		/// <summary>Registers a prefab built on first load.</summary>
		public static void Prefab(string path, Func<GameObject> build) => Engine.RegisterPrefab(path, () => Done(build));
	}
}
