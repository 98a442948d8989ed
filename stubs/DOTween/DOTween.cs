// Stand-in for DOTween's DOTween class (DG.Tweening): creates sequences and runs every live tween
// once a frame from the engine's frame loop, on scaled or unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		public static Sequence Sequence() => new Sequence();

		internal static void Add(Tween t)
		{
			if (!hooked)
			{
				hooked = true;
				Engine.tweenUpdate = Update;
				Engine.tweenReset = Reset;
			}
			tweens.Add(t);
		}

		/// <summary>Advances every tween that is not inside a sequence; tweens created during this
		/// update wait for the next frame.</summary>
		static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (var t in tweens.ToArray())
			{
				if (t.owner != null) continue;
				t.Tick(t.independentUpdate ? unscaledDeltaTime : deltaTime);
			}
			tweens.RemoveAll(t => !t.active || t.owner != null);
		}

		static void Reset()
		{
			foreach (var t in tweens) t.active = false;
			tweens.Clear();
		}

		/// <summary>Runs a callback; an exception in it is logged, as DOTween's safe mode does.</summary>
		internal static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Engine.LogException(e); }
		}
	}
}
