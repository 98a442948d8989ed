// Stand-in for DOTween's Sequence (DG.Tweening): tweens placed on one timeline by Append and Join;
// a nested tween's delay offsets it there, and the sequence's own delay, loops, ease, update mode
// and callbacks apply to the whole.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public Tween tween;
			public float at;
			public bool done;
		}

		readonly List<Item> items = new List<Item>();
		float duration, lastInsert;
		int lastLoop;
		float lastTime;

		internal Sequence() : base(Ease.Linear) { }

		internal override float LoopDuration => duration;

		/// <summary>Places t at insertAt (plus its own delay) on the timeline.</summary>
		internal void Insert(float insertAt, Tween t)
		{
			if (t == null || t == this || t.owner != null || t.started) return;
			t.owner = this;
			lastInsert = insertAt;
			var item = new Item { tween = t, at = insertAt + t.delay };
			items.Add(item);
			duration = Math.Max(duration, item.at + t.FullDuration);
		}

		internal void AppendItem(Tween t) => Insert(duration, t);

		internal void JoinItem(Tween t) => Insert(lastInsert, t);

		internal override bool Startup()
		{
			lastLoop = 0;
			lastTime = 0;
			return true;
		}

		internal override bool Render(int loop, float lt)
		{
			float time = duration <= 0 ? 0 : EaseCurve.Evaluate(ease, lt / duration) * duration;
			bool ok;
			if (loop == lastLoop) ok = Run(lastTime, time);
			else
			{
				bool wasBackward = loopType == LoopType.Yoyo && lastLoop % 2 == 1;
				float edge = wasBackward ? 0 : duration;
				ok = Run(lastTime, edge);
				if (loopType == LoopType.Restart)
				{
					Rewind();
					ok = ok && Run(0, time);
				}
				else ok = ok && Run(edge, time);
			}
			lastLoop = loop;
			lastTime = time;
			return ok;
		}

		/// <summary>Moves the timeline from one time to another, starting, advancing and completing
		/// the nested tweens it passes, in the direction it moves.</summary>
		bool Run(float from, float to)
		{
			if (to >= from)
			{
				foreach (var item in items)
				{
					var t = item.tween;
					if (to < item.at - Epsilon || item.done) continue;
					if (!t.started && !t.Begin()) return false;
					if (!t.Goto(Math.Max(0, to - item.at))) return false;
					if (to >= item.at + t.FullDuration - Epsilon)
					{
						item.done = true;
						DOTween.Call(t.onComplete);
					}
				}
			}
			else
			{
				for (int i = items.Count - 1; i >= 0; i--)
				{
					var item = items[i];
					var t = item.tween;
					if (!t.started || from < item.at || to > item.at + t.FullDuration) continue;
					if (!t.Goto(Math.Max(0, to - item.at))) return false;
					item.done = false;
				}
			}
			return true;
		}

		/// <summary>Puts every nested tween back to its start, for the next Restart loop.</summary>
		void Rewind()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				var item = items[i];
				if (item.tween.started) item.tween.Goto(0);
				item.done = false;
			}
		}
	}
}
