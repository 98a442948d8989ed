using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using NCMB;
using UnityEngine.SceneManagement;


/// <summary>
/// Data check.
/// </summary>
public class DataCheck : PopMsgAnimation {
	
	/// <summary>
	/// The text message.
	/// </summary>
	[SerializeField]
	private Text textMsg;
	


	/// <summary>
	/// Start this instance.
	/// </summary>
	private void  Start(){
		
	}



	/// <summary>
	/// Starts the check license.
	/// </summary>
	public void StartCheckLicense(){
		StartCoroutine ("WaitForScene");
	}



	/// <summary>
	/// 復帰時に呼ばれる
	/// </summary>
	private void  OnApplicationPause(bool pauseStatus){
		if (!pauseStatus && !PlayerData.IsAuLicense) {
			this.CheckSmartPass ();
		}
	}


	/// <summary>
	/// Waits for the scene.
	/// </summary>
	/// <returns>The for scene.</returns>
	private IEnumerator WaitForScene(){
		this.textMsg.text = "ライセンス認証中";
		yield return new WaitForSeconds (2f);
		this.CheckSmartPass ();
		while (!PlayerData.IsAuLicense) {
			yield return new WaitForSeconds (0.5f);
		}
		this.textMsg.text = "認証完了";
		yield return new WaitForSeconds (2f);
		this.StartDownload ();
		yield return 0;
	}


	/// <summary>
	/// ライセンスを取りに行く
	/// </summary>
	public void CheckSmartPass(){
		#if UNITY_ANDROID
		AndroidJavaClass jc          = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo         = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("CheckSmartPass");
		#endif
	}


	/// <summary>
	/// Starts the download.
	/// </summary>
	public void StartDownload(){
		this.textMsg.text = "データの\nチェック中";
		var am = AssetBundleManager.Instance;
		am.Initialize ("https://downloads.example/app/pochadamamireau/ab/Android/",1);
		var targetAbNames = new string[1];
		targetAbNames [0] = "aupresent";
		am.DownloadAssetBundle (targetAbNames, (progress, fileIndex, isComplete, error) => {
			//ダウンロードエラー発生時や全てのダウンロード処理が終わるとここに来る
			if (error != null) {
				this.ClosePanel();
			} else {
				if (!isComplete) {
					//ダウンロードの進捗状況を表示
					var per = (int)(progress * 100);
					if(per != 0){
						this.textMsg.text = "追加データの\nダウンロード中\n"+per +"%";
					}
				} else {
					this.textMsg.text = "チェック完了";
					this.LoadAssetBundle();

				}
			}
		});
	}


	/// <summary>
	/// Loads the asset bundle.
	/// </summary>
	public void LoadAssetBundle(){
		var am = AssetBundleManager.Instance;
		var targetAbNames = new string[1];
		targetAbNames [0] = "aupresent";
		am.LoadAssetBundle (targetAbNames, (isSuccess, error) => {
			if (isSuccess) {
				StartCoroutine(CompleteDownload());
			} else {
				this.ClosePanel();
			}
		});
	}



	/// <summary>
	/// Completes the download.
	/// </summary>
	/// <returns>The download.</returns>
	private IEnumerator CompleteDownload(){
		yield return new WaitForSeconds (1f);
		this.ClosePanel ();
	}





	/// <summary>
	/// Loads the game scene.
	/// </summary>
	public void LoadGameScene(){
		StartCoroutine ("LoadScene");
	}


	/// <summary>
	/// Loads the scene.
	/// </summary>
	/// <returns>The scene.</returns>
	private IEnumerator  LoadScene(){
		AsyncOperation async = SceneManager.LoadSceneAsync ("main");
		async.allowSceneActivation = false;
		while (async.progress < 0.9f) {
			string currentprogress = (async.progress * 100).ToString ("F0") + "%";
			this.textMsg.text = "ローディング\n"+currentprogress;
			yield return 0;
		}
		this.textMsg.text = "ローディング\n100%";
		yield return new WaitForSeconds (1f);
		async.allowSceneActivation = true;
	}


	/// <summary>
	/// Generates the identifier pw.
	/// </summary>
	/// <returns>The identifier pw.</returns>
	public  Dictionary<string,string> GenerateIdPW(){
		var ret = new Dictionary<string,string>();
		var idProvider = Guid.NewGuid ();
		var pwProvider = Guid.NewGuid ();
		string sid = idProvider.ToString ();
		string spw = pwProvider.ToString ();
		ret.Add ("ID", sid);
		ret.Add ("PW", spw);
		return ret;
	}

	public void NCMBCheckAccount(){
		this.ClosePanel ();
	}


	/// <summary>
	/// Signin this instance.
	/// </summary>
	public void Signin(){
		// The first sign-up makes the account; it is kept in the save once signed up.
		if (PlayerData.psavedata.NcmbAccountData.Count == 0) {
			PlayerData.psavedata.NcmbAccountData = GenerateIdPW ();
		}
		NCMBUser user = new NCMBUser();
		user.UserName = PlayerData.psavedata.NcmbAccountData["ID"];
		user.Password = PlayerData.psavedata.NcmbAccountData["PW"];;
		
		// ユーザーの情報を登録
		user.SignUpAsync((NCMBException e) => {
			if(e != null){
				//エラー
				Debug.Log("新規登録に失敗: " + e.ErrorMessage);
			}
			else{
				//成功の場合の処理
				Debug.Log("新規登録に成功");
				PlayerData.SaveToJson ();
				Login ();
			}
		});
	}



	/// <summary>
	/// Login this instance.
	/// </summary>
	public void Login(){
		NCMBUser.LogInAsync(PlayerData.psavedata.NcmbAccountData["ID"], PlayerData.psavedata.NcmbAccountData["PW"], (NCMBException e) => {
			if(e != null){
				//ログインに失敗した場合の処理
				Debug.Log("ログインに失敗: " + e.ErrorMessage);
			}
			else{
				//ログイン成功
				Debug.Log("ログインに成功！");
				this.ClosePanel();
			}
		});
	}



	/// <summary>
	/// Logout_users this instance.
	/// </summary>
	public void Logout_user(){
		// ログアウト
		NCMBUser.LogOutAsync((NCMBException e) => {
			if(e != null){
				//ログアウト失敗
				Debug.Log("ログアウトに失敗: " + e.ErrorMessage);
			}
			else{
				//ログアウト成功
				Debug.Log("ログアウトに成功");
				Application.LoadLevel("Loginsignin");
			}
		});
	}


	/// <summary>
	/// サーバーに保存
	/// </summary>
	public void StoreObject(){
		NCMBObject savedata = new NCMBObject ("PlayerSaveData");
		savedata["SaveData"] = ES2.Load<string> ("psavedata?tag=json");
		savedata.SaveAsync ((NCMBException e) => {
			if(e != null){
				//保存失敗
				Debug.Log("保存失敗: " + e.ErrorMessage);
			}
			else{
				//保存成功
				Debug.Log("保存成功");
			}
		});
	}



}
