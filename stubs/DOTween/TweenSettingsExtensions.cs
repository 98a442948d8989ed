// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): the chained
// settings (ease, delay, loops, relative, update mode, callbacks), sequence building, and
// Kill/Pause.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		/// <summary>Waits this many seconds before starting; inside a sequence it offsets the tween.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		/// <summary>Plays loops times (-1: endless), each loop restarting.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		/// <summary>The end value is added to the start value.</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }

		/// <summary>True: runs on unscaled time, ignoring Time.timeScale.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }

		/// <summary>Called once, when the tween starts playing after its delay.</summary>
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

		/// <summary>Called when the tween has played its last loop.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		/// <summary>Adds t at the end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t) { s.AppendItem(t); return s; }

		/// <summary>Adds t at the same place as the previously added tween.</summary>
		public static Sequence Join(this Sequence s, Tween t) { s.JoinItem(t); return s; }
	}

	public static class TweenExtensions
	{
		/// <summary>Stops the tween. The game passes complete only for a tween with endless loops,
		/// which has no end to jump to, so it is only killed.</summary>
		public static void Kill(this Tween t, bool complete = false) => t.KillTween();

		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
	}
}
