// Stand-in for the Unity engine's object model: UnityEngine.Object, its null rules, Instantiate,
// Destroy, DontDestroyOnLoad and FindObjectOfType. Plain C#; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public string name
		{
			get => this is Component c && c.gameObjectRef != null ? c.gameObjectRef.name : objectName;
			set
			{
				if (this is Component c && c.gameObjectRef != null) c.gameObjectRef.name = value;
				else objectName = value ?? "";
			}
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Cloner.Instantiate(original);

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);

		/// <summary>Destroys at the end of this frame, or after t seconds of scaled time.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) return c;
			}
			return null;
		}
	}

	/// <summary>Instantiate: copies a GameObject tree with its components' serialized fields, and
	/// points references inside the copied tree at the copies.</summary>
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly stubAssembly = typeof(Object).Assembly;

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// A plain asset (Material, ScriptableObject ...): a field copy.
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				var map = new Dictionary<Object, Object> { { original, copy } };
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var mapping = new Dictionary<Object, Object>();
			GameObject clone;
			using (Engine.SuspendAwake())
			{
				clone = CloneTree(srcGo, mapping, null);
				foreach (var pair in mapping)
					if (pair.Key is Component sc && !(pair.Key is Transform))
						CopyFields(sc, pair.Value, mapping);
				clone.name = srcGo.name + "(Clone)";
			}
			return mapping[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			var st = src.transform;
			var t = go.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = st.localPosition;
			t.localEulerAngles = st.localEulerAngles;
			t.localScale = st.localScale;
			if (st is RectTransform srt) ((RectTransform)t).sizeDelta = srt.sizeDelta;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachComponent(nc);
				map[c] = nc;
			}
			foreach (var child in st.children.ToArray())
				CloneTree(child.gameObject, map, t);
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					bool stub = t.Assembly == stubAssembly;
					if (!stub && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (!stub && f.IsInitOnly) continue;
					list.Add(f);
				}
			}
			return fieldCache[type] = list.ToArray();
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case string _: return v;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Delegate _: return null;
				case Events.UnityEventBase e: return e.CloneRemapped(x => x != null && map.TryGetValue(x, out var mx) ? mx : x);
				case Array a:
				{
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				}
			}
			var type = v.GetType();
			if (type.IsValueType) return v;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)v) nl.Add(CopyValue(item, map));
				return nl;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				&& !(v is IDictionary))
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, map);
				return copy;
			}
			// Anything not matched above, a dictionary included, is shared by reference between
			// the original and the clone here, whereas Unity's Instantiate goes through
			// serialization, which does not carry dictionaries over.
			return v;
		}
	}
}
