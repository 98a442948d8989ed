/*
 * Shows a floating "+N" point label. Start sets a random horizontal position. SetPoint fills the
 * text, picks big or small colours from the game state, and tweens the label upward, destroying
 * the object when the rise ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// コインエフェクトの処理
/// </summary>
public class CoinEffect : MonoBehaviour
{
    /// <summary>獲得ポイントテキスト</summary>
    [SerializeField] private Text textPoint;

    /// <summary>
    /// 少量コインの文字色
    /// </summary>
    [SerializeField] private Color smallPointTextColor;

    /// <summary>
    /// 少量コインの縁取り色
    /// </summary>
    [SerializeField] private Color smallPointOutlineColor;

    /// <summary>
    /// 大量コインの文字色
    /// </summary>
    [SerializeField] private Color bigPointTextColor;

    /// <summary>
    /// 大量コインの縁取り色
    /// </summary>
    [SerializeField] private Color bigPointOutlineColor;

    /// <summary>
    /// コインの文字色が変わる基準
    /// </summary>
    [SerializeField] private int colorChangeBorder = 100;

    public void Start()
    {
        // 文字量の変化表示をランダムに
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-180f, 180f), -50f);
    }

    public void SetPoint(int point)
    {
        this.gameObject.SetActive(true);
        // For example, a point of 25 is shown as "+25".
        this.textPoint.text = "+" + point.ToString();

        //ダブルタイム中、もしくはポチャダマブーストモードであれば「大量コイン」、そうでなければ「少量コイン」
        if (PlayerData.IsDoubleTime || PlayerData.IsPochaBoost)
        {
            // The big colours depend only on the double-time and boost flags in PlayerData, not on
            // the point amount. The outline colour is written to a CircleOutline component, which
            // must be on the text object.
            this.textPoint.color = bigPointTextColor;
            this.textPoint.transform.gameObject.GetComponent<CircleOutline>().M_EffectColor = bigPointOutlineColor;
        }
        else
        {
            this.textPoint.color = smallPointTextColor;
            this.textPoint.transform.gameObject.GetComponent<CircleOutline>().M_EffectColor = smallPointOutlineColor;
        }

        // 上に繰り上げる
        this.gameObject.GetComponent<RectTransform>().DOLocalMoveY(250, 0.8f).SetEase(Ease.OutBack).OnComplete(DestroyCoin);
    }

    /// <summary>
    /// コイン削除
    /// </summary>
    public void DestroyCoin()
    {
        // DestroyCoin is called by the tween's OnComplete after the 0.8-second rise.
        Destroy(this.gameObject);
    }
}
