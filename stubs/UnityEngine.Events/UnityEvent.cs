// Stand-in for UnityEngine.Events: actions and events with runtime listeners (AddListener) and
// persistent calls (what a scene or prefab file holds: a target object and a method name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		sealed class PersistentCall
		{
			public Object target;
			public string method;
			public object[] args;
		}

		readonly List<PersistentCall> persistent = new List<PersistentCall>();

		/// <summary>Adds a call as the inspector would: a target object, a method name and fixed
		/// arguments; with no arguments, the event's own arguments are passed on.</summary>
		public void AddPersistentListener(Object target, string methodName, params object[] args)
			=> persistent.Add(new PersistentCall { target = target, method = methodName, args = args });

		protected void InvokePersistent(object[] eventArgs)
		{
			foreach (var call in persistent.ToList())
			{
				if (call.target == null) continue;
				var args = call.args.Length > 0 ? call.args : eventArgs;
				var m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(x => x.Name == call.method)
					.OrderByDescending(x => x.GetParameters().Length == args.Length)
					.FirstOrDefault();
				if (m == null) { Debug.LogError("Missing method " + call.method + " on " + call.target); continue; }
				try { m.Invoke(call.target, m.GetParameters().Length == 0 ? null : args); }
				catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
			}
		}

		/// <summary>A copy holding the same persistent calls, their targets passed through remap.</summary>
		internal UnityEventBase CloneRemapped(Func<Object, Object> remap)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var c in persistent)
				copy.persistent.Add(new PersistentCall { target = remap(c.target), method = c.method, args = c.args });
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		event UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke()
		{
			InvokePersistent(new object[0]);
			calls?.Invoke();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		event UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) => calls += call;
		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			calls?.Invoke(arg0);
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void Invoke(T0 arg0, T1 arg1) => InvokePersistent(new object[] { arg0, arg1 });
	}
}
