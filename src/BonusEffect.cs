/*
 * Shows a floating bonus icon. Start places it at a random horizontal offset, and SetBonusType
 * activates it, picks a sprite for the bonus type and tweens it upward, destroying the object when
 * the tween ends. A type with no matching case destroys the object at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ボーナスタイムの演出処理
/// </summary>
public class BonusEffect : MonoBehaviour
{
    /// <summary>ボーナスアイコン</summary>
    [SerializeField] private Image imgBonusIcon;

    /// <summary>
    /// The x offset is drawn anywhere in -180 to 180, and y is always -50.
    /// </summary>
    public void Start()
    {
        // ボーナスタイルの発生表示をランダムに
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-180f, 180f), -50f);
    }

    public void SetBonusType(PBonusType pBonus)
    {
        // The object is activated before the tween starts. DOLocalMoveY raises it to local y 250
        // over 0.8 seconds with an overshooting OutBack ease, then calls DestroyObj.
        this.gameObject.SetActive(true);
        // 上に繰り上げる
        this.gameObject.GetComponent<RectTransform>().DOLocalMoveY(250, 0.8f).SetEase(Ease.OutBack).OnComplete(DestroyObj);

        // ボーナスタイル種別毎にアイコン変更
        switch (pBonus)
        {
            case PBonusType.DoubleTime:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_doubletime");
                break;

            case PBonusType.PirtyTime:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_pirtytime");
                break;

            case PBonusType.SuperPirtyTime:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_superpirtytime");
                break;

            // All four present-chance types share one icon.
            case PBonusType.PresentChance1:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_presentchance");
                break;

            case PBonusType.PresentChance2:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_presentchance");
                break;

            case PBonusType.PresentChance3:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_presentchance");
                break;

            case PBonusType.PresentChance4:
                this.imgBonusIcon.sprite = Resources.Load<Sprite>("UI/icon/icon_presentchance");
                break;

            // Any other bonus type removes the effect instead of showing an icon.
            default:
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// ボーナス演出削除
    /// </summary>
    public void DestroyObj()
    {
        Destroy(this.gameObject);
    }
}
