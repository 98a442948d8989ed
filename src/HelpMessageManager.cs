using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using AutoLocalization;
using DG.Tweening;

/// <summary>
/// The message manager.
/// </summary>
public class HelpMessageManager : MonoBehaviour
{
	[SerializeField]
	public GameObject systemPanleObj;

	/// <summary>
	/// The message table.
	/// </summary>
	private static Dictionary<HelpMessageKey,HelpMessage> dicMessage = new Dictionary<HelpMessageKey, HelpMessage>()
	{
		{HelpMessageKey.FirstTouch,new HelpMessage("画面をタッチして\nぽちゃだまを飛ばそう",false,true)},
		{HelpMessageKey.NewPocha,new HelpMessage("あたらしいぽちゃだまが\nこうかんできるよ",true,false)},
		{HelpMessageKey.StartPT,new HelpMessage("パーティータイムが\nはじまるよ！",true,true)},
		{HelpMessageKey.StartSPT,new HelpMessage("スーパーパーティータイムが\nはじまるよ！\n",true,true)},
		{HelpMessageKey.StartDT1,new HelpMessage("ダブルタイムが\nはじまるよ！",true,true)},
		{HelpMessageKey.StartDT2,new HelpMessage("落としたときにもらえる\nぽちゃコインが２倍！",true,true)},
		{HelpMessageKey.StartPC,new HelpMessage("プレゼントチャンスが\nはじまるよ！",true,true)},
		{HelpMessageKey.PBoxTouch,new HelpMessage("すきなはこをタッチしてね",false,true)},
		{HelpMessageKey.PShopOpen1,new HelpMessage("ぽちゃだまショップが\nオープンしたよ！",true,false)},
		{HelpMessageKey.PShopOpen2,new HelpMessage("あたらしいぽちゃだまを\nこうかんしよう",true,false)},
		{HelpMessageKey.PTSelectOpen1,new HelpMessage("パーティーへんしゅうが\nオープンしたよ！",true,false)},
		{HelpMessageKey.PTSelectOpen2,new HelpMessage("こうかんしたぽちゃを\nパーティーに入れてみよう",true,false)},
		{HelpMessageKey.StartPBoost1,new HelpMessage("ぽちゃブーストスタート！",true,false)},
		{HelpMessageKey.StartPBoost2,new HelpMessage("落としたときにもらえる\nぽちゃコインが２倍！",true,false)},
		{HelpMessageKey.StartTargetShooting1,new HelpMessage("何か近づいているよ！\n気を付けてね",true,true)},
		{HelpMessageKey.StartTargetShooting2,new HelpMessage("飛んでるばつ丸を狙ってね",true,true)},
		{HelpMessageKey.FirstBom,new HelpMessage("ジョーイはばくはつするから\nいそいで落とそう！",true,false)},
		{HelpMessageKey.FirstRare1,new HelpMessage("大きなキティは\nレアぽちゃだまだよ！",true,false)},
		{HelpMessageKey.FirstRare2,new HelpMessage("カゴにうまくいれてみよう！",true,false)},
	};


	/// <summary>
	/// The trigger touch.
	/// </summary>
	public static bool TriggerTouch { get; set; }


	/// <summary>
	/// The normal message stock.
	/// </summary>
	private static List<HelpMessage> normalMessageStock = new List<HelpMessage>();


	/// <summary>
	/// The priority message stock.
	/// </summary>
	private static List<HelpMessage> priorityMessageStock = new List<HelpMessage>();


	/// <summary>
	/// The event message.
	/// </summary>
	private UnityEvent eventMessage = new UnityEvent();


	/// <summary>
	/// The current message.
	/// </summary>
	public HelpMessage currentMessage;


	/// <summary>
	/// The message text box.
	/// </summary>
	[SerializeField]
	private Text messageTextBox;



	/// <summary>
	/// 開始
	/// </summary>
	private IEnumerator Start ()
	{
		// The queues are static and outlive the scene, so anything queued by a previous scene is
		// dropped here before the loop starts.
		normalMessageStock.Clear ();
		priorityMessageStock.Clear ();

		yield return new WaitForSeconds(1f);

		// The polling loop starts only after the one-second delay, so messages queued during that
		// second wait until then.
		StartCoroutine (CheckMessage ());

		//////初回起動の場合は説明メッセージを登録
		if (this.currentMessage == null) {
			// Queued as priority so it shows before any normal message already waiting.
			SetPriorityMessage (HelpMessageKey.FirstTouch);
		}

		// Shows the first help page once per save; later calls do nothing because the name is
		// recorded as used.
		ShowTutorialImg (GlobalDB.helpImgNames [0],GlobalDB.helpImgTitles [0], false);
	}



	/// <summary>
	/// Shows the tutorial image.
	/// </summary>
	/// <param name="imgName">Image name.</param>
	public static void ShowTutorialImg(string imgName,string imgTitle, bool isForce = false){
		//////初回ならチュートリアル画像表示
		if (!PlayerData.psavedata.UsedTutorialImgl.Contains (imgName)||isForce) {
			// A forced show leaves the used list untouched, so it never marks a picture as seen.
			if (!isForce) {
				PlayerData.psavedata.UsedTutorialImgl.Add (imgName);
			}
			// The panel is parented under the object named "Canvas_System", which must exist in
			// the scene or the parenting call fails.
			var g = (GameObject)Instantiate (Resources.Load ("Help/PanelTutorial"));
			GameObject canvas = GameObject.Find ("Canvas_System");
			g.transform.SetParent (canvas.transform, false);
			PanelTutorial p = g.GetComponent<PanelTutorial> ();
			p.SetImage(imgName,imgTitle);
		}
	}



	/// <summary>
	/// Sets the normal message.
	/// </summary>
	/// <param name="key">Key.</param>
	public static void SetNormalMessage(HelpMessageKey key){
		// Throws KeyNotFoundException for a key missing from the table; duplicates are allowed and
		// show twice.
		normalMessageStock.Add (dicMessage [key]);
	}



	/// <summary>
	/// Sets the priority message.
	/// </summary>
	/// <param name="key">Key.</param>
	public static void SetPriorityMessage(HelpMessageKey key){
		priorityMessageStock.Add (dicMessage [key]);
	}


	/// <summary>
	/// Checks the message.
	/// </summary>
	/// <returns>The message.</returns>
	private IEnumerator CheckMessage(){
		// Runs every frame for the life of this object; a new message is taken only once the
		// current one is null, so just one shows at a time.
		while (true) {
			if (this.currentMessage == null) {
				// Clears any touch made before this message opened, so an old tap cannot close the
				// next one.
				HelpMessageManager.TriggerTouch = false;

				// Every priority message is shown before any normal one; within each queue the
				// order is first in, first out.
				if (priorityMessageStock.Count > 0) {
					this.currentMessage = priorityMessageStock [0];
					priorityMessageStock.RemoveAt (0);
					OpenMessage ();
				} else if (normalMessageStock.Count > 0) {
					this.currentMessage = normalMessageStock [0];
					normalMessageStock.RemoveAt (0);
					OpenMessage ();
				}
			}
			yield return 0;
		}
	}


	/// <summary>
	/// Opens the message.
	/// </summary>
	private void OpenMessage(){
		// A message that the player can switch off is dropped when help messages are disabled, and
		// the next frame picks the following one.
		if (this.currentMessage.IsShowSettable && !PlayerData.psavedata.IsHelpMessage) {
			this.currentMessage = null;
		} else {
			this.messageTextBox.text = this.currentMessage.Message;
			if (this.currentMessage.IsAutoClose) {
				StartCoroutine (CountShowMessageTime ());
			} else {
				StartCoroutine (WaitTouchEvent ());
			}
			// Slides the banner in to y = 97; CloseMessage slides it back to 0.
			gameObject.GetComponent<RectTransform> ().DOLocalMoveY (97f, 0.5f);
		}
	}



	/// <summary>
	/// Counts the show message time.
	/// </summary>
	/// <returns>The show message time.</returns>
	private IEnumerator CountShowMessageTime(){
		// Auto-close messages stay on screen for 4 seconds plus the 0.5 second slide back.
		yield return new WaitForSeconds (4f);
		this.CloseMessage ();
	}



	/// <summary>
	/// Waits the touch event.
	/// </summary>
	/// <returns>The touch event.</returns>
	private IEnumerator WaitTouchEvent(){
		// Touches in the first 2 seconds are ignored; the flag is checked only after that.
		yield return new WaitForSeconds (2f);
		while (!HelpMessageManager.TriggerTouch) {
			yield return 0;
		}
		// After a touch the banner stays 1 more second before closing.
		yield return new WaitForSeconds (1f);
		this.CloseMessage ();
	}


	/// <summary>
	/// Closes the message.
	/// </summary>
	private void CloseMessage(){
		gameObject.GetComponent<RectTransform> ().DOLocalMoveY (0f, 0.5f).OnComplete (AfterCloseMessage);
	}


	/// <summary>
	/// Afters the close message.
	/// </summary>
	private void AfterCloseMessage(){
		// Cleared only when the slide-out finishes, so the next message cannot start while this
		// one is still moving.
		this.currentMessage = null;
	}


}
