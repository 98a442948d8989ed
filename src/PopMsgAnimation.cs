using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Base of the pop-up panels: the panel pops in from scale 0 when opened and shrinks away when
/// closed, then the close callback runs and the panel is destroyed.
/// </summary>
public class PopMsgAnimation : MonoBehaviour
{
	/// <summary>
	/// Seconds the pop-in takes.
	/// </summary>
	private const float OPEN_TIME = 0.3f;

	/// <summary>
	/// Seconds the shrink-out takes.
	/// </summary>
	private const float CLOSE_TIME = 0.2f;

	/// <summary>
	/// True runs the tweens on unscaled time, so the panel still moves while Time.timeScale is 0.
	/// </summary>
	[SerializeField]
	private bool isIgnoreTimeScale;

	/// <summary>
	/// Runs once, after the panel has closed.
	/// </summary>
	private UnityAction closedCallback;

	/// <summary>
	/// The pop-in, while it plays.
	/// </summary>
	private Tweener openTween;

	/// <summary>
	/// Set by the first ClosePanel; later calls are ignored.
	/// </summary>
	private bool isClosing;

	/// <summary>
	/// Read when the panel opens or closes, so set it before calling either.
	/// </summary>
	public bool IsIgnoreTimeScale {
		set { isIgnoreTimeScale = value; }
	}

	/// <summary>
	/// Pops the panel in. The callback runs after the panel has closed; a null callback keeps the
	/// one given earlier. A panel that is already closing keeps closing and still runs the callback
	/// given here.
	/// </summary>
	public void OpenPanel(UnityAction onClosed = null)
	{
		if (onClosed != null) {
			this.closedCallback = onClosed;
		}
		if (this.isClosing) {
			return;
		}
		if (this.openTween != null) {
			this.openTween.Kill();
		}
		this.transform.localScale = Vector3.zero;
		this.openTween = this.transform.DOScale(Vector3.one, OPEN_TIME)
			.SetEase(Ease.OutBack)
			.SetUpdate(this.isIgnoreTimeScale)
			.OnComplete(() => this.openTween = null);
	}

	/// <summary>
	/// Shrinks the panel away, then runs the close callback and destroys the panel. Only the first
	/// call counts.
	/// </summary>
	public void ClosePanel()
	{
		if (this.isClosing) {
			return;
		}
		this.isClosing = true;
		if (this.openTween != null) {
			this.openTween.Kill();
			this.openTween = null;
		}
		this.transform.DOScale(Vector3.zero, CLOSE_TIME)
			.SetEase(Ease.InBack)
			.SetUpdate(this.isIgnoreTimeScale)
			.OnComplete(AfterClosePanel);
	}

	/// <summary>
	/// Runs the close callback once, then destroys the panel.
	/// </summary>
	private void AfterClosePanel()
	{
		UnityAction callback = this.closedCallback;
		this.closedCallback = null;
		if (callback != null) {
			callback();
		}
		Destroy(this.gameObject);
	}
}
