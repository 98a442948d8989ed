using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Message box of the System prefabs: yes/no (SelectMessage), OK (ConfirmationMessage), title and
/// OK (ConfirmationTitleMessage), bonus logo and yes/no (PresentMovieWatchMessage). It opens when
/// initialised; a button closes it, and once it has closed the result goes to the callback: true
/// for yes or OK, false for no.
/// </summary>
public class SelectMessage : PopMsgAnimation
{
	/// <summary>
	/// The message text.
	/// </summary>
	[SerializeField]
	private Text textMessage;

	/// <summary>
	/// The title text (title prefab only).
	/// </summary>
	[SerializeField]
	private Text textTitle;

	/// <summary>
	/// The bonus logo (present movie prefab only).
	/// </summary>
	[SerializeField]
	private Image imgLogo;

	/// <summary>
	/// The yes button, or the OK button of the confirmation prefabs.
	/// </summary>
	[SerializeField]
	private Button btnYes;

	/// <summary>
	/// The no button (yes/no prefabs only).
	/// </summary>
	[SerializeField]
	private Button btnNo;

	/// <summary>
	/// Gets the answer once the panel has closed.
	/// </summary>
	private UnityAction<bool> onResult;

	/// <summary>
	/// The answer given; false when the panel closes without one.
	/// </summary>
	private bool result;

	/// <summary>
	/// Set by the first button press; later presses are ignored.
	/// </summary>
	private bool isAnswered;

	void Awake()
	{
		if (this.btnYes != null) {
			this.btnYes.onClick.AddListener(OnYes);
		}
		if (this.btnNo != null) {
			this.btnNo.onClick.AddListener(OnNo);
		}
	}

	/// <summary>
	/// Shows the message and opens.
	/// </summary>
	public void Init(string message, UnityAction<bool> onResult)
	{
		this.textMessage.text = message;
		Show(onResult);
	}

	/// <summary>
	/// Shows the message under a title and opens.
	/// </summary>
	public void Init(string message, string title, UnityAction<bool> onResult = null)
	{
		this.textMessage.text = message;
		this.textTitle.text = title;
		Show(onResult);
	}

	/// <summary>
	/// Shows the message with the bonus logo loaded from Resources at logoPath and opens.
	/// </summary>
	public void InitPresentMove(string message, string logoPath, UnityAction<bool> onResult)
	{
		this.textMessage.text = message;
		this.imgLogo.sprite = Resources.Load<Sprite>(logoPath);
		Show(onResult);
	}

	/// <summary>
	/// Yes or OK button.
	/// </summary>
	public void OnYes()
	{
		Answer(true);
	}

	/// <summary>
	/// No button.
	/// </summary>
	public void OnNo()
	{
		Answer(false);
	}

	private void Show(UnityAction<bool> onResult)
	{
		this.onResult = onResult;
		OpenPanel(AfterClose);
	}

	/// <summary>
	/// Keeps the first answer and closes.
	/// </summary>
	private void Answer(bool value)
	{
		if (this.isAnswered) {
			return;
		}
		this.isAnswered = true;
		this.result = value;
		ClosePanel();
	}

	/// <summary>
	/// Passes the answer on once the panel has closed.
	/// </summary>
	private void AfterClose()
	{
		if (this.onResult != null) {
			this.onResult(this.result);
		}
	}
}
