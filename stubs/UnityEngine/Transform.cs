// Stand-in for UnityEngine.Transform and RectTransform. World position is the plain sum of the
// local positions up the tree (rotation and scale of parents are not applied).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentRef;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localEulerAngles = t.localEulerAngles;
			localScale = t.localScale;
			parentRef = t.parentRef;
			if (parentRef != null) parentRef.children[parentRef.children.IndexOf(t)] = this;
			children.AddRange(t.children);
			foreach (var c in children) c.parentRef = this;
		}

		public Transform parent => parentRef;

		public Transform root
		{
			get
			{
				var t = this;
				while (t.parentRef != null) t = t.parentRef;
				return t;
			}
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentRef) return;
			for (var t = p; t != null; t = t.parentRef)
				if (t == this) throw new InvalidOperationException("A transform cannot be its own ancestor");
			var world = position;
			if (parentRef != null) parentRef.children.Remove(this);
			parentRef = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.ParentChanged(gameObject);
		}

		public Vector3 position
		{
			get => parentRef == null ? localPosition : parentRef.position + localPosition;
			set => localPosition = parentRef == null ? value : value - parentRef.position;
		}

		public Vector3 eulerAngles
		{
			// Parent and local Euler angles are simply added here, whereas Unity composes them as
			// rotations.
			get => parentRef == null ? localEulerAngles : parentRef.eulerAngles + localEulerAngles;
			set => localEulerAngles = parentRef == null ? value : value - parentRef.eulerAngles;
		}

		public Quaternion localRotation
		{
			get => Quaternion.Euler(localEulerAngles);
			set => localEulerAngles = value.eulerAngles;
		}

		public Vector3 lossyScale => parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);

		public Vector3 InverseTransformVector(Vector3 v)
		{
			var s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		/// <summary>
		/// relativeTo is ignored and the angles are added to localEulerAngles, unlike Unity, which
		/// composes the rotation and honours Space.World.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
			=> localEulerAngles += new Vector3(xAngle, yAngle, zAngle);

		/// <summary>Finds a descendant by a path of child names, inactive ones included.</summary>
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}
}
