/*
 * Shows a help image with a title in a popup that pauses the game, and sets the time scale again
 * when it closes. SetImage loads the sprite and title and calls Show. Show records whether time
 * was running, sets Time.timeScale to 0 and opens the panel. BtnClose uses that record to resume
 * at 1 or stay at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// チュートリアルパネル
/// </summary>
public class PanelTutorial : PopMsgAnimation
{
    /// <summary>チュートリアル画像</summary>
    [SerializeField] private Image imgTutorial;

    /// <summary>チュートリアル画像のタイトル</summary>
    [SerializeField] private Text textTitle;

    /// <summary>
    /// 時間が動いているかどうか
    /// </summary>
    private bool isTimeActive;

    private void Show()
    {
        if (Time.timeScale == 0)
        {
            // 時間が止まっていたらアクティブフラグfalse
            isTimeActive = false;
        }
        else
        {
            isTimeActive = true;
        }

        // 時間進行を止める
        Time.timeScale = 0f;
        IsIgnoreTimeScale = true;
        OpenPanel(null);
    }

    /// <summary>
    /// 画像の変更
    /// </summary>
    /// <param name="imgName"></param>
    public void SetImage(string imgName,string imgTitle)
    {
        // imgName is a path under the Help folder of Resources.
        this.imgTutorial.sprite = Resources.Load <Sprite>("Help/"+ imgName);
        this.textTitle.text = imgTitle;
        Show();
    }

    /// <summary>
    /// 閉じるボタン押下
    /// </summary>
    public void BtnClose()
    {
        if (isTimeActive)
        {
            // 時間進行を戻す（動いていたら）
            Time.timeScale = 1f;
        }
        else
        {
            Time.timeScale = 0f;
        }

        ClosePanel();
    }
}
