// Stand-in for DOTween's ShortcutExtensions (DG.Tweening): the Transform and Camera shortcuts the
// game calls, each a tween of one plain member (localPosition, position, localScale,
// localEulerAngles, eulerAngles, orthographicSize).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// ---- helpers shared with DOTweenModuleUI ----

		/// <summary>A tween of a Vector3 from its value at start to end (or start + end when relative).</summary>
		internal static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
		{
			var t = new Tweener(target, duration);
			Vector3 from = Vector3.zero, to = end;
			t.startup = () => { from = get(); to = t.isRelative ? from + end : end; };
			t.apply = e => { var v = from + (to - from) * e; set(snapping ? Round(v) : v); };
			return t;
		}

		/// <summary>A tween of a float from its value at start to end (or start + end when relative).</summary>
		internal static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
		{
			var t = new Tweener(target, duration);
			float from = 0, to = end;
			t.startup = () => { from = get(); to = t.isRelative ? from + end : end; };
			t.apply = e => { var v = from + (to - from) * e; set(snapping ? (float)Math.Round(v) : v); };
			return t;
		}

		static Vector3 Round(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

		// ---- move ----

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
			=> To(target, () => target.position, v => target.position = v, endValue, duration, snapping);

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
			=> To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
			=> To(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
			=> To(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

		/// <summary>numJumps arcs of jumpPower height while moving to endValue, ending there.</summary>
		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			int jumps = Math.Max(1, numJumps);
			var t = new Tweener(target, duration).SetEase(Ease.Linear);
			Vector3 from = Vector3.zero;
			t.startup = () => from = target.localPosition;
			t.apply = e =>
			{
				var p = from + (endValue - from) * e;
				float u = e * jumps;
				u -= (float)Math.Floor(u);
				p.y += jumpPower * 4 * u * (1 - u);
				target.localPosition = snapping ? Round(p) : p;
			};
			var s = DOTween.Sequence();
			s.AppendItem(t);
			return s;
		}

		// ---- scale ----

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
			=> To(target, () => target.localScale, v => target.localScale = v, endValue, duration);

		public static Tweener DOScale(this Transform target, float endValue, float duration)
			=> target.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
			=> To(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
			=> To(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);

		public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
			=> To(target, () => target.localScale.z, z => { var s = target.localScale; s.z = z; target.localScale = s; }, endValue, duration);

		/// <summary>Swings the scale towards start + punch and back, vibrato swings that fade to the
		/// start; elasticity scales the swings below the start.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			var t = new Tweener(target, duration).SetEase(Ease.Linear);
			Vector3 from = Vector3.zero;
			t.startup = () => from = target.localScale;
			t.apply = e =>
			{
				float wave = (float)Math.Sin(Math.PI * Math.Max(1, vibrato) * e);
				if (wave < 0) wave *= elasticity;
				target.localScale = from + punch * (wave * (1 - e));
			};
			return t;
		}

		// ---- shake ----

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
			=> Shake(target, () => target.localPosition, v => target.localPosition = snapping ? Round(v) : v, duration, strength, vibrato, randomness, fadeOut);

		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
			=> Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, fadeOut);

		/// <summary>Moves through random offsets around the start (vibrato a second, each turned from
		/// the one before by 180 degrees give or take randomness, shrinking when fadeOut) and ends back
		/// at the start. UnityEngine.Random picks them, so a seed repeats the shake.</summary>
		static Tweener Shake(Transform target, Func<Vector3> get, Action<Vector3> set, float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			int n = Math.Max(2, (int)Math.Round(vibrato * duration));
			var points = new Vector3[n + 1];
			var t = new Tweener(target, duration).SetEase(Ease.Linear);
			Vector3 from = Vector3.zero;
			t.startup = () =>
			{
				from = get();
				float angle = UnityEngine.Random.Range(0f, 360f);
				for (int i = 1; i < n; i++)
				{
					if (i > 1) angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
					float size = fadeOut ? strength * (n - i) / n : strength;
					float rad = angle * Mathf.Deg2Rad;
					points[i] = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0) * size;
				}
			};
			t.apply = e =>
			{
				float x = e * n;
				int i = Math.Min((int)x, n - 1);
				set(from + Vector3.LerpUnclamped(points[i], points[i + 1], x - i));
			};
			return t;
		}

		// ---- rotate ----

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);

		/// <summary>Turns the euler angles to endValue: Fast takes the shortest way on each axis,
		/// FastBeyond360 goes straight there (more than a full turn when asked); relative adds
		/// endValue to the start. Angles are kept from 0 to 360, as Unity reads them back.</summary>
		static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode mode)
		{
			var t = new Tweener(target, duration);
			Vector3 from = Vector3.zero, to = end;
			t.startup = () =>
			{
				var a = get();
				from = new Vector3(Wrap360(a.x), Wrap360(a.y), Wrap360(a.z));
				if (t.isRelative) to = from + end;
				else if (mode == RotateMode.Fast) to = from + new Vector3(Shortest(from.x, end.x), Shortest(from.y, end.y), Shortest(from.z, end.z));
				else to = end;
			};
			t.apply = e =>
			{
				var v = from + (to - from) * e;
				set(new Vector3(Wrap360(v.x), Wrap360(v.y), Wrap360(v.z)));
			};
			return t;
		}

		static float Wrap360(float a)
		{
			a %= 360;
			return a < 0 ? a + 360 : a;
		}

		static float Shortest(float from, float to)
		{
			float d = (to - from) % 360;
			if (d > 180) d -= 360;
			else if (d < -180) d += 360;
			return d;
		}

		// ---- camera ----

		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
			=> To(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);
	}
}
