using UnityEngine;
using UnityEngine.UI;

public class DebugStatus : PopMsgAnimation
{
	/// <summary>
	/// 現在の金額
	/// </summary>
	[SerializeField] Text textCurretCoin;

	/// <summary>
	/// 現在のレベル
	/// </summary>
	[SerializeField] Text textCurretLevel;

	/// <summary>
	/// 現在のマジカルキャンディ
	/// </summary>
	[SerializeField] Text textCurretMC;

	/// <summary>
	/// レベルのデバッグ機能を使用するためのコンポーネント
	/// </summary>
	UILevel uiLevel;

	
	// Use this for initialization
	void Start()
    {
        OpenPanel(null);
		// Found by hierarchy path. Level-ups are delegated to UILevel rather than written to the
		// save directly.
		uiLevel = GameObject.Find("Canvas_Main/Panel/Level").GetComponent<UILevel>();
	}
	
	// Update is called once per frame
	void Update()
    {
        // Refreshed every frame, so changes made elsewhere also show here.
        textCurretCoin.text = PlayerData.psavedata.Coin.ToString();
        textCurretLevel.text = PlayerData.psavedata.PlayerLevel.ToString();
        textCurretMC.text = PlayerData.psavedata.MagicalCandy.ToString();
    }

    /// <summary>
    /// コイン数を変える
    /// </summary>
    /// <param name="number"></param>
    public void ChangeCoin(int number)
	{
        PlayerData.psavedata.Coin += number;
		// Coin may go negative down to -99999999. MagicalCandy below is held to 0–999.
		PlayerData.psavedata.Coin = Mathf.Clamp(PlayerData.psavedata.Coin, -99999999, 99999999);
    }

    /// <summary>
    /// マグ数を変える
    /// </summary>
    /// <param name="number"></param>
    public void ChangeMC(int number)
    {
        PlayerData.psavedata.MagicalCandy += number;
        PlayerData.psavedata.MagicalCandy = Mathf.Clamp(PlayerData.psavedata.MagicalCandy, 0, 999);
    }

    /// <summary>
    /// レベルアップ
    /// </summary>
    public void ChangeLevel()
    {
        uiLevel.DebugLevelUp();
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public void BtnClose()
	{
		// 閉じるアニメーションを呼ぶ
		ClosePanel();
	}
}
