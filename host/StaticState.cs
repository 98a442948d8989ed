// The example that does the engine's part: a fresh start inside one process. The game and the
// outside SDKs' stand-ins keep static state; this puts every such field back to the value it had
// before the first start, as a new process would have it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Host
{
	static class StaticState
	{
		sealed class Saved
		{
			public FieldInfo Field;
			public object Value;
			public object[] Items;
		}

		static List<Saved> saved;

		static IEnumerable<FieldInfo> StaticFields()
		{
			var game = typeof(GlobalDB).Assembly;
			var stubs = typeof(UnityEngine.Object).Assembly;
			var types = new HashSet<Type>();
			foreach (var t in game.GetTypes().Concat(stubs.GetTypes()).Where(t => !t.ContainsGenericParameters))
				for (var b = t; b != null && b.Assembly != typeof(object).Assembly; b = b.BaseType)
					if (!b.ContainsGenericParameters && !(b.Assembly == stubs && ((b.Namespace ?? "").StartsWith("UnityEngine") || (b.Namespace ?? "").StartsWith("DG"))))
						types.Add(b);
			foreach (var type in types)
			{
				foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) yield return f;
			}
		}

		/// <summary>Records the first values, once, before anything has run.</summary>
		public static void Capture()
		{
			if (saved != null) return;
			saved = new List<Saved>();
			foreach (var f in StaticFields())
			{
				RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
				var v = f.GetValue(null);
				saved.Add(new Saved { Field = f, Value = v, Items = v is IList l && !(v is Array) ? l.Cast<object>().ToArray() : v is IDictionary d ? Entries(d) : null });
			}
		}

		static object[] Entries(IDictionary d)
		{
			var items = new List<object>();
			var e = d.GetEnumerator();
			while (e.MoveNext()) items.Add(e.Entry);
			return items.ToArray();
		}

		/// <summary>Puts every static field back to its first value; lists get their first items back.</summary>
		public static void Restore()
		{
			Capture();
			foreach (var s in saved)
			{
				if (s.Value is IList list && s.Items != null)
				{
					list.Clear();
					foreach (var i in s.Items) list.Add(i);
				}
				else if (s.Value is IDictionary dict)
				{
					dict.Clear();
					foreach (DictionaryEntry e in s.Items) dict.Add(e.Key, e.Value);
				}
				if (!s.Field.IsInitOnly) s.Field.SetValue(null, s.Value);
			}
		}
	}
}
