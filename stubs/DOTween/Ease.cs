// Stand-in for DOTween's Ease (DG.Tweening): the ease curves the game names, and OutQuad, DOTween's
// default for tweens.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// Only nine of DOTween's eases, without its leading Unset, so the numbers differ and
	/// default(Ease) is Linear, not DOTween's Unset.
	/// </summary>
	public enum Ease { Linear, OutQuad, InOutQuad, InOutSine, InOutCubic, InQuart, InBack, OutBack, OutBounce }

	internal static class EaseCurve
	{
		const float Back = 1.70158f;

		/// <summary>The eased progress for t from 0 to 1.</summary>
		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			switch (ease)
			{
				case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
				case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
				case Ease.InQuart: return t * t * t * t;
				case Ease.InBack: return t * t * ((Back + 1) * t - Back);
				case Ease.OutBack: { float u = t - 1; return 1 + u * u * ((Back + 1) * u + Back); }
				case Ease.OutBounce: return Bounce(t);
				default: return t;
			}
		}

		static float Bounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1 / d) return k * t * t;
			if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}
	}
}
