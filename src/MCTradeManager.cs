/*
 * Candy trading panel. It shows the candy balance, capped at 999 for display, and two offers:
 * coins scaled by player level and boost time. Each trade checks the balance, then asks for
 * confirmation; on yes it shows a success dialog, credits the item, deducts candy, refreshes the
 * label, saves and sends an analytics event. Success and failure dialogs attach two levels above
 * this object, while confirmations attach one level up. Closing the item shop refreshes the
 * balance.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class MCTradeManager : MonoBehaviour , ISubPanel
{

	[SerializeField] private Text textMyCandy;
    [SerializeField] private Text textItemPcoinNumber;
    [SerializeField] private Text textItemPcoinCandy;
    [SerializeField] private Text textItemPboostNumber;
    [SerializeField] private Text textItemPboostCandy;

    //プレイヤーレベルの倍数
    private int getPCoinNumber;

	void Start () {
		textMyCandy.text = TextMyCandy(PlayerData.psavedata.MagicalCandy);

        // Computed once here, so a level change while the panel is open is not reflected. At level
        // 4 the offer is 5 × the base number.
        getPCoinNumber = GlobalDB.MCTRADE_ITEM_PCOIN_BASENUMBER * (PlayerData.psavedata.PlayerLevel + 1);
        textItemPcoinNumber.text = getPCoinNumber.ToString() + "P";
        textItemPcoinCandy.text = GlobalDB.MCTRADE_ITEM_PCOIN_REQUIREDMC.ToString();
        
        textItemPboostNumber.text = GlobalDB.MCTRADE_ITEM_PBOOST_TIME.TotalMinutes.ToString() + "分";
        textItemPboostCandy.text = GlobalDB.MCTRADE_ITEM_PBOOST_REQUIREDMC.ToString();
	}

	private string TextMyCandy(int no) {
		// Display only: negative values show 0, and values above 999 show 999; the stored amount
		// is unchanged.
		return Mathf.Clamp (no, 0, 999).ToString ();
	}

	public void ShowItemShop() {
		GameObject panel = (GameObject)Instantiate (Resources.Load ("SubPanel/ItemShop"));
		panel.transform.SetParent (this.gameObject.transform, false);
		panel.GetComponent<PopMsgAnimation> ().IsIgnoreTimeScale = true;
		panel.GetComponent<PopMsgAnimation> ().OpenPanel (()=>CallBackItemShop());
	}

	public void CallBackItemShop() {
		textMyCandy.text = TextMyCandy(PlayerData.psavedata.MagicalCandy);
	}

    //ポチャコインとこうかん。
	public void TradePCoin() {
        // The balance is checked only before the dialog; AfterTradePCoin deducts without checking
        // again.
        if (PlayerData.psavedata.MagicalCandy >= GlobalDB.MCTRADE_ITEM_PCOIN_REQUIREDMC) {
			GameObject dialog = (GameObject)Instantiate (Resources.Load ("System/SelectMessage"));
			dialog.transform.SetParent (this.gameObject.transform.parent.transform, false);
			dialog.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
            dialog.GetComponent<SelectMessage>().Init ("ぽちゃコインとこうかんしますか？", AfterTradePCoin);
		} else {
            FailureMCTrade();
		}
	}

	public void AfterTradePCoin(bool _result) {
		if (_result) {
            SuccessMCTrade();
			// The success dialog appears before the coins are credited, and the candy is deducted
			// and saved afterwards.
			PlayerData.psavedata.Coin += getPCoinNumber;
            PlayerData.psavedata.MagicalCandy -= GlobalDB.MCTRADE_ITEM_PCOIN_REQUIREDMC;
			textMyCandy.text = TextMyCandy(PlayerData.psavedata.MagicalCandy);

			PlayerData.SaveToJson();
			PlayerData.AnalyticsSendMCTrade ("PochaCoin");
		}
	}

    //ポチャブーストこうかん
    public void TradePBoost() {
        if (PlayerData.psavedata.MagicalCandy >= GlobalDB.MCTRADE_ITEM_PBOOST_REQUIREDMC)
        {
            GameObject dialog = (GameObject)Instantiate(Resources.Load("System/SelectMessage"));
            dialog.transform.SetParent(this.gameObject.transform.parent.transform, false);
            dialog.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
            dialog.GetComponent<SelectMessage>().Init("ぽちゃブーストとこうかんしますか？", AfterTradePBoost);
        }
        else
        {
            FailureMCTrade();
        }
    }

    public void AfterTradePBoost(bool _result)
    {
        if (_result)
        {
            SuccessMCTrade();
            // The boost time is added to PlayerData.CurrentLastBoostTime rather than to psavedata.
            PlayerData.CurrentLastBoostTime += GlobalDB.MCTRADE_ITEM_PBOOST_TIME;
            PlayerData.psavedata.MagicalCandy -= GlobalDB.MCTRADE_ITEM_PBOOST_REQUIREDMC;
            textMyCandy.text = TextMyCandy(PlayerData.psavedata.MagicalCandy);

            PlayerData.SaveToJson();
            PlayerData.AnalyticsSendMCTrade("PochaBoost");
        }
    }

    private void FailureMCTrade() {
		GameObject dialog = (GameObject)Instantiate (Resources.Load ("System/ConfirmationMessage"));
		dialog.transform.SetParent (this.gameObject.transform.parent.transform.parent.transform, false);
		dialog.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
		dialog.GetComponent<SelectMessage>().Init ("マジカルキャンディが足りません", null);
	}

	private void SuccessMCTrade() {
		GameObject dialog = (GameObject)Instantiate (Resources.Load ("System/ConfirmationMessage"));
		dialog.transform.SetParent (this.gameObject.transform.parent.transform.parent.transform, false);
		dialog.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
		dialog.GetComponent<SelectMessage>().Init ("こうかんできました", null);
	}

	#region ISubPanel
	/// <summary>
	/// Required by ISubPanel; neither move callback does anything here.
	/// </summary>
	public void MoveInComplete() {
		
	}
    
	public void MoveOutComplete() {
	}
	#endregion

}
