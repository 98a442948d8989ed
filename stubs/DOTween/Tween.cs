// Stand-in for DOTween's Tween and Tweener (DG.Tweening): a tween's settings, its clock (delay,
// loops, Restart/Yoyo) and its callbacks. Sequence.cs holds the sequence, DOTween.cs the update.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, FastBeyond360 }

	public abstract class Tween
	{
		internal UnityEngine.Object target;
		internal bool hasTarget;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool independentUpdate;
		internal bool isRelative;
		internal TweenCallback onStart, onComplete;
		internal bool active = true, playing = true, started;
		internal Sequence owner;
		float delayElapsed, position;

		/// <summary>Slack for sums of frame times that should land exactly on a delay or an end.</summary>
		internal const float Epsilon = 1e-5f;

		internal Tween(Ease ease)
		{
			this.ease = ease;
			DOTween.Add(this);
		}

		/// <summary>Seconds of one loop.</summary>
		internal abstract float LoopDuration { get; }

		/// <summary>Seconds of all loops, without the delay; infinite for endless loops.</summary>
		internal float FullDuration => loops < 0 ? float.PositiveInfinity : LoopDuration * loops;

		internal bool TargetGone => hasTarget && target == null;

		/// <summary>Reads the start values, when the tween starts after its delay.</summary>
		internal abstract bool Startup();

		/// <summary>Shows the state at a time inside one loop, lt from 0 to LoopDuration;
		/// false when a target was destroyed.</summary>
		internal abstract bool Render(int loop, float lt);

		/// <summary>Goes to pos (seconds after the delay, over all loops) and shows it.</summary>
		internal bool Goto(float pos)
		{
			float dur = LoopDuration;
			pos = Math.Min(pos, FullDuration);
			int loop;
			float t;
			if (dur <= 0 || pos >= FullDuration) { loop = Math.Max(0, loops - 1); t = dur; }
			else { loop = (int)(pos / dur); t = pos - loop * dur; }
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = dur - t;
			return Render(loop, t);
		}

		/// <summary>Starts the tween: start values, then OnStart. False when it cannot run.</summary>
		internal bool Begin()
		{
			started = true;
			if (!Startup()) return false;
			DOTween.Call(onStart);
			return true;
		}

		/// <summary>Advances a tween that is not inside a sequence by dt seconds.</summary>
		internal void Tick(float dt)
		{
			if (!active || !playing) return;
			if (!started)
			{
				delayElapsed += dt;
				if (delayElapsed < delay - Epsilon) return;
				dt = Math.Max(0, delayElapsed - delay);
				if (!Begin()) { active = false; return; }
				if (!active) return;
			}
			position += dt;
			if (position > FullDuration - Epsilon) position = FullDuration;
			if (!Goto(position)) { active = false; return; }
			if (position >= FullDuration) Finish();
		}

		void Finish()
		{
			active = false;
			DOTween.Call(onComplete);
		}

		/// <summary>Kills the tween; a tween inside a sequence is left to its sequence.</summary>
		internal void KillTween()
		{
			if (owner == null) active = false;
		}
	}

	/// <summary>A tween of one value from its start value to an end value.</summary>
	public class Tweener : Tween
	{
		readonly float duration;
		internal Action startup;
		internal Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration) : base(Ease.OutQuad)
		{
			this.target = target;
			hasTarget = !ReferenceEquals(target, null);
			this.duration = duration;
		}

		internal override float LoopDuration => duration;

		internal override bool Startup()
		{
			if (TargetGone) return false;
			startup?.Invoke();
			return true;
		}

		internal override bool Render(int loop, float lt)
		{
			if (TargetGone) return false;
			apply(EaseCurve.Evaluate(ease, duration <= 0 ? 1f : lt / duration));
			return true;
		}
	}
}
