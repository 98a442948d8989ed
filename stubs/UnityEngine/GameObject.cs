// Stand-in for UnityEngine.GameObject: components, active flag, tag, layer, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool keepOnLoad;
		/// <summary>True for a prefab or other asset: it is not in any scene and its scripts do not run.</summary>
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool wasActive;
		Transform trans;

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.BuildingAssets;
			bool rect = components.Contains(typeof(RectTransform));
			trans = rect ? new RectTransform() : new Transform();
			AttachComponent(trans);
			Engine.Register(this);
			foreach (var t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform => trans;
		public GameObject gameObject => this;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (trans.parent == null || trans.parent.gameObject.activeInHierarchy);

		internal void AttachComponent(Component c)
		{
			c.gameObjectRef = this;
			if (c is Transform t && trans != null && trans != t)
			{
				// A RectTransform replaces the plain Transform, keeping its place in the tree.
				t.CopyFrom(trans);
				components.Remove(trans);
				trans = t;
				components.Insert(0, t);
				return;
			}
			components.Add(c);
			Engine.ComponentAdded(c);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default;
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in trans.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (var child in go.trans.children) Collect(child.gameObject, list, includeInactive);
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.RefreshActive(this);
		}

		/// <summary>Finds an active object by name, or by a path of names from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split('/');
				foreach (var root in Engine.RootObjects())
				{
					if (root.name != parts[0]) continue;
					var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.AllSceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.AllSceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		/// <summary>Calls the method of that name on every script of this object, as Unity's SendMessage.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Engine.InvokeMessage(mb, methodName, value == null ? null : new[] { value });
		}
	}
}
