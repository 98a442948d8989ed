using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home help.
/// </summary>
public class HomeHelp : PopMsgAnimation {

	/// <summary>
	/// The page number text.
	/// </summary>
	[SerializeField]
	private Text textPangeNo;


	/// <summary>
	/// ヘルプ画像
	/// </summary>
	[SerializeField]
	private Image imgHelp;

	/// <summary>
	/// ページ送りボタン
	/// </summary>
	[SerializeField]
	private GameObject rightBtnObj;

	/// <summary>
	/// ページ戻しボタン
	/// </summary>
	[SerializeField]
	private GameObject leftBtnObj;


	/// <summary>
	/// ヘルプタイトル
	/// </summary>
	[SerializeField]
	private Text textTitle;


	/// <summary>
	/// 現在のページ番号
	/// </summary>
	private int curretPageNo;




	/// <summary>
	/// Start this instance.
	/// </summary>
	void  Start (){
		// Always starts at the first page when the panel opens.
		this.curretPageNo = 0;
		this.ShowPage (this.curretPageNo);
	}



	/// <summary>
	/// Btns the close.
	/// </summary>
	public void BtnClose(){
		this.ClosePanel();
	}



	/// <summary>
	/// Shows the page.
	/// </summary>
	/// <param name="no">No.</param>
	public void ShowPage(int no){
		//ページまきボタン表示/非表示
		if (no == 0) {
			// The first page has no back button and the last has no forward button; with only one
			// page the first branch still shows the forward button.
			this.rightBtnObj.SetActive (true);
			this.leftBtnObj.SetActive (false);
		} else if (no == GlobalDB.helpImgNames.Count - 1) {
			this.rightBtnObj.SetActive (false);
			this.leftBtnObj.SetActive (true);
		} else {
			this.rightBtnObj.SetActive (true);
			this.leftBtnObj.SetActive (true);
		}


		//画像イメージ表示
		this.imgHelp.sprite = Resources.Load<Sprite> ("Help/"+GlobalDB.helpImgNames[no]);
		//タイトル表示
		this.textTitle.text = GlobalDB.helpImgTitles[no];
		//ページ数テキスト表示
		this.textPangeNo.text = (no+1).ToString () + "/" + GlobalDB.helpImgNames.Count.ToString () ;
	}



	/// <summary>
	/// Changes the page.
	/// </summary>
	/// <param name="no">No.</param>
	public void ChangePage(int no){
		// Moves at most one page per press, so a button sending 1 or -1 steps through the pages;
		// the index itself is not limited to the page range.
		no = Mathf.Clamp (no, -1, 1);
		curretPageNo += no;
		this.ShowPage (this.curretPageNo);

	}
}
