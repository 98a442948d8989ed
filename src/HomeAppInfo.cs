using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Home app info.
/// </summary>
public class HomeAppInfo : PopMsgAnimation {
	/*Constance*/
	const string MAIL_ADRESS = "support@company.example";
	/// <summary>
	/// Appended after each template line; together with the extra "\n" it leaves blank lines
	/// between sections.
	/// </summary>
	const string NEW_LINE_STRING = "\n";
	/// <summary>
	/// Marks where the device details begin, below the part the user fills in.
	/// </summary>
	const string CAUTION_STATEMENT = "---------以下の内容はそのままで---------\n";
	const string TEMPLETE1 = "以下お書き添えのうえ、お問い合わせください。";
	const string INPUT_LIST1 = "・ご申告内容が発生した日時";
	const string INPUT_LIST2 = "・今回のお問い合わせ内容";


	/// <summary>
	/// The app version text.
	/// </summary>
	[SerializeField]
	private Text textAppVersion;



	/// <summary>
	/// Start this instance.
	/// </summary>
	void  Start (){
		// Shown with a "Ver" prefix, for example "Ver" + "1.2.0" gives "Ver1.2.0".
		this.textAppVersion.text = "Ver" + Application.version;
	}
	
	
	/// <summary>
	/// Btns the close.
	/// </summary>
	public void BtnClose(){
		this.ClosePanel();
	}


	/// <summary>
	/// Opens the privacy.
	/// </summary>
	public void OpenPrivacy(){
		GameObject panelObj = (GameObject)Instantiate (Resources.Load ("Home/PanelAppInfoPrivacy"));
		// Parented to this panel's parent, not to this panel, so the sub-panel stays open even if
		// this panel closes.
		panelObj.transform.SetParent (gameObject.transform.parent.transform, false);
	}



	/// <summary>
	/// Opens the commercial.
	/// </summary>
	public void OpenCommercial(){
		GameObject panelObj = (GameObject)Instantiate (Resources.Load ("Home/PanelAppInfoCommercial"));
		panelObj.transform.SetParent (gameObject.transform.parent.transform, false);
	}


	/// <summary>
	/// Opens the credit.
	/// </summary>
	public void OpenCredit(){
		GameObject panelObj = (GameObject)Instantiate (Resources.Load ("Home/PanelAppInfoCredit"));
		panelObj.transform.SetParent (gameObject.transform.parent.transform, false);
	}


	/// <summary>
	/// Opens the terms.
	/// </summary>
	public void OpenTerms(){
		GameObject panelObj = (GameObject)Instantiate (Resources.Load ("Home/PanelAppInfoTerms"));
		panelObj.transform.SetParent (gameObject.transform.parent.transform, false);
	}


	/// <summary>
	/// Opens the mailer.
	/// </summary>
	public void OpenMailer(){
		string subject = Application.productName + "問い合わせの件";
		string appStore = string.Empty;
		// Always reported as GooglePlay.
		appStore = "GooglePlay";
		string device  = SystemInfo.deviceModel;
		string body    = TEMPLETE1 + NEW_LINE_STRING + "\n" +
			INPUT_LIST1 + NEW_LINE_STRING +
			INPUT_LIST2 + NEW_LINE_STRING + "\n\n" +
			CAUTION_STATEMENT + "\n";
		// The device, OS, version and market lines go below the caution line so support gets them
		// with every mail.
		body = body + "Device   : " + device + "\n";
		body = body + "OS       : "    + SystemInfo.operatingSystem + "\n";
		body = body + "Ver      : "    + Application.version + "\n";
		body = body + "Market   : " + appStore + "\n";
		
		// Both parts are escaped so line breaks, spaces and Japanese text survive inside the
		// mailto URL.
		body    = System.Uri.EscapeDataString( body );
		subject = System.Uri.EscapeDataString( subject );
		
		Application.OpenURL( "mailto:" + MAIL_ADRESS +"?subject=" + subject + "&body=" + body );
	}

	/// <summary>
	/// Opens the privacy au.
	/// </summary>
	public void OpenPrivacyAu(){
		Application.OpenURL ("http://img.au-market.com/mapi/policy/8353500000008");
	}


}
