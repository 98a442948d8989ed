using UnityEngine;
using UnityEngine.UI;
using AutoLocalization;

/// <summary>
/// Home language settings.
/// </summary>
public class HomeLang : PopMsgAnimation {
	/// <summary>
	/// The language toggles.
	/// </summary>
	[SerializeField]
	private Toggle[] toggleLangs;

	/// <summary>
	/// Gets or sets the select name of the lang.
	/// </summary>
	/// <value>The name of the select lang.</value>
	private string SelectLangName { get; set; }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void  Start (){
		// Sets the toggles to match the current language before the listeners are added, so
		// setting them here does not call RefleshLang.
		this.ChangeSelectLang (LocalizationData.Entity.CurrentLanguage.ToString ());
		this.toggleLangs [0].onValueChanged.AddListener (delegate(bool value) {
			// A toggle turning off leaves the name unchanged; only the toggle turning on sets it.
			if(value == true){
				this.SelectLangName = "Japanese";
			}
			this.RefleshLang();

		}
		);

		this.toggleLangs [1].onValueChanged.AddListener (delegate(bool value) {
			if(value == true){
				this.SelectLangName = "English";
			}
			this.RefleshLang();
			
		}
		);
	}



	/// <summary>
	/// Changes the select lang.
	/// </summary>
	/// <param name="lang">Lang.</param>
	public void ChangeSelectLang(string lang){
		// Any name other than Japanese or English is ignored and leaves the toggles as they are.
		switch (lang) {
			case "Japanese":
				this.toggleLangs[0].isOn  = true;
				this.SelectLangName = lang;
				break;
			case "English":
				this.toggleLangs[1].isOn  = true;
				this.SelectLangName = lang;
				break;
		}
	}


	/// <summary>
	/// 言語設定が変わっていたらリフレッシュ
	/// </summary>
	public void RefleshLang(){
		// The language changes only when it differs from the current one, so the toggle turning
		// off for the old choice does nothing.
		if (LocalizationData.Entity.CurrentLanguage.ToString () != this.SelectLangName) {
			switch (this.SelectLangName) {
			case "Japanese":
				LocalizationData.Entity.ChangeLanguage (AvailableLanguage.Japanese);
				break;
			case "English":
				LocalizationData.Entity.ChangeLanguage (AvailableLanguage.English);
				break;
			}
		}
	}



}
