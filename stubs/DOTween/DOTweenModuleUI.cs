// Stand-in for DOTween's UI module, DOTweenModuleUI (DG.Tweening): the RectTransform, CanvasGroup
// and Image shortcuts the game calls (anchoredPosition, sizeDelta, alpha, the colour's alpha).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
			=> ShortcutExtensions.To(target, () => target.anchoredPosition.x, x => { var p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, snapping);

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
			=> ShortcutExtensions.To(target, () => (Vector3)target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
			=> ShortcutExtensions.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);

		public static Tweener DOFade(this Image target, float endValue, float duration)
			=> ShortcutExtensions.To(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
	}
}
