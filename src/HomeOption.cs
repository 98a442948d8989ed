/*
 * Option panel, opened with PopMsgAnimation's panel behaviour. The sliders start from the saved
 * volumes, and moving them changes SoundManager at once, but the volumes are written to save data
 * and saved only in BtnClose. The panel also toggles the help-message setting, resets the last
 * stage position after a confirmation dialog, and opens a language panel whose close callback
 * refreshes the language label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeOption : PopMsgAnimation
{
	[SerializeField] private Slider bgmSlider;
	[SerializeField] private Slider seSlider;

	[SerializeField] private AutoLocalization.TextLocalizer textHelpBtn;
    [SerializeField] private Image imgHelpBtn;
    [SerializeField] private Sprite spriteNormalBtn;
    [SerializeField] private Sprite spriteGrayBtn;

    [SerializeField] private Text textLangBtn;

    void Start()
	{
		bgmSlider.value = (float)PlayerData.psavedata.VolumeBGM;
		seSlider.value = (float)PlayerData.psavedata.VolumeSE;
		SetHelpBtn ();
        textLangBtn.text = AutoLocalization.LocalizationData.Entity.CurrentLanguage.ToString();
	}

	public void OnChangeBGM()
	{
        // Live preview only; the volume is not stored until BtnClose.
        SingletonMonoBehaviour<SoundManager>.Instance.BGM = bgmSlider.value;
	}

	public void OnChangeSE()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.SE = seSlider.value;
	}

	public void ShowResetConfirmationBox() {
		GameObject go = (GameObject)Instantiate (Resources.Load("System/SelectMessage"));
		go.transform.SetParent (this.gameObject.transform, false);
		// ResetAction is called back with the player's yes/no choice.
		go.GetComponent<SelectMessage>().Init (AutoLocalization.LocalizationData.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.PosResetMsg), ResetAction);
	}

	public void ResetAction(bool _result) {
		if (_result) {
			// Only runs on a yes; a no leaves the position data untouched.
			PlayerData.psavedata.PLastStageData = PlayerData.InitDefaultPosition (12);

            GameObject go = (GameObject)Instantiate (Resources.Load("System/ConfirmationMessage"));
			go.transform.SetParent (this.gameObject.transform, false);
			go.GetComponent<SelectMessage>().Init ("リセットできました", null);
		}
	}

    public void BtnClose()
	{
		PlayerData.psavedata.VolumeBGM = bgmSlider.value;
		PlayerData.psavedata.VolumeSE = seSlider.value;
		SingletonMonoBehaviour<SoundManager>.Instance.BGM = bgmSlider.value;
		SingletonMonoBehaviour<SoundManager>.Instance.SE = seSlider.value;
		PlayerData.SaveToJson();
		ClosePanel ();
	}

	public void ChangeHelpSetting ()
	{
		// The flag changes in memory only and reaches disk through a later SaveToJson, such as the
		// one in BtnClose.
		if (PlayerData.psavedata.IsHelpMessage) {
			PlayerData.psavedata.IsHelpMessage = false;
		} else {
			PlayerData.psavedata.IsHelpMessage = true;
		}
		SetHelpBtn ();
	}

	/// <summary>
	/// Keeps the label key and the sprite in step with the flag: On uses the normal sprite and Off
	/// uses the gray one.
	/// </summary>
	public void SetHelpBtn ()
	{
		if (PlayerData.psavedata.IsHelpMessage) {
			textHelpBtn.Key = AutoLocalization.LocalizedTextKey.On;
			imgHelpBtn.sprite = spriteNormalBtn;
		} else {
			textHelpBtn.Key = AutoLocalization.LocalizedTextKey.Off;
			imgHelpBtn.sprite = spriteGrayBtn;
		}
	}

	public void ShowSelectLang()
	{
        GameObject panelLang = GameObject.Instantiate(Resources.Load("Home/PanelLang")) as GameObject;
        panelLang.transform.SetParent(this.gameObject.transform, false);
		panelLang.GetComponent<HomeLang> ().OpenPanel (() => CallbackCloseLang());
	}

	public void CallbackCloseLang()
	{
        textLangBtn.text = AutoLocalization.LocalizationData.Entity.CurrentLanguage.ToString();
	}

}
