/*
 * Runs one appearance of a present-box character as a bonus. The character slides in, waits a
 * fixed time for a tap, then slides out. PlayingBonus calls Init, which rolls a coin amount; when
 * ExParam is 1 and a reward movie is ready, Init turns the chance into an ad offer for one of two
 * bonuses. TouchEvent either grants the coins directly or asks whether to watch the movie, and
 * MovieRewardCallback grants the bonus after playback. The exit, FinishMovieChance, sets IsPlaying
 * and tells PresentMovieManager whether its counter may advance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class PresentMovie : MonoBehaviour, IBonus
{
    [SerializeField]
    private GameObject movieCharacterObj;
    [SerializeField]
    private GameObject itemPanelObj;
    [SerializeField]
    private Image imgItem;
    [SerializeField]
    private TMPro.TextMeshProUGUI textPoint;
    [SerializeField]
    private Sprite present_anime1;
    [SerializeField]
    private Sprite present_anime2;
    [SerializeField]
    private Image imgPBox;
    private UnityEngine.Events.UnityAction callback;

    /// <summary>
    /// Index of the offered bonus, 0 or 1. It picks both the logo from pathBonusLogo and the stock
    /// entry in GetMovieBonus (0 double time, 1 party time).
    /// </summary>
    private int targetBonus;
    /// <summary>
    /// True only when ExParam requested the ad offer and a reward movie was prepared at Init time.
    /// </summary>
    private bool isAd;
    private bool isTouch;
    /// <summary>
    /// Set on FinishedPlaying so that the later AdClose status does not end the chance a second
    /// time. After a finished movie, the confirmation dialog in GetMovieBonus ends the chance
    /// instead.
    /// </summary>
    private bool isMovieFinished;
    private PresentMovieManager presentMovieManager;
    /// <summary>
    /// Coins granted on a plain tap, rolled in Init and credited in TouchEvent.
    /// </summary>
    private int getPoint;
    /// <summary>
    /// Indexed by targetBonus, so its order must match the switch in GetMovieBonus.
    /// </summary>
    private string[] pathBonusLogo = new string[] { "UI/logo/logo_doubletime", "UI/logo/logo_pirtytime" };

    public bool IsStart
    {
        get;
        set;
    }
    public bool IsPlaying
    {
        get;
        set;
    }
    public bool IsFinish
    {
        get;
        set;
    }
    public int ExParam
    {
        get;
        set;
    }
    public PBonusType BonusType
    {
        get;
        set;
    }
    public GameObject BIconObj
    {
        get;
        set;
    }

    private BoolEvent bonusResultEvent = new BoolEvent();

    public BoolEvent BonusResultEvent
    {
        get
        {
            return bonusResultEvent;
        }
        set
        {
            bonusResultEvent = value;
        }
    }

    /// <summary>
    /// Each phase method reports completion by setting its flag rather than returning a value. This
    /// one has nothing to prepare, so the start phase completes at once.
    /// </summary>
    public void StartBonus()
    {
        IsStart = true;
    }

    /// <summary>
    /// ExParam 1 requests the ad offer; any other value gives the coin-only chance.
    /// </summary>
    public void PlayingBonus()
    {
        if (ExParam == 1)
        {
            Init(true);
        }
        else
        {
            Init(false);
        }
    }

    public void FinishBonus()
    {
        IsFinish = true;
    }


    public void Init(bool _isAd)
    {
        // Looks the manager up by object name. If no such object is in the scene, Find returns
        // null and the GetComponent call throws.
        presentMovieManager = GameObject.Find("PresentMovieManager").GetComponent<PresentMovieManager>();
        imgPBox.sprite = present_anime1;
        // Random.Range with int arguments excludes the maximum, so the roll is 1 to 9 and the
        // reward is 100 to 900 coins in steps of 100.
        getPoint = UnityEngine.Random.Range(1, 10) * 100;
        textPoint.text = getPoint.ToString();
        // If no movie is prepared, the ad request is dropped and the chance falls back to coins,
        // whatever _isAd says.
        if (AdfurikunMovieRewardUtility.instance.isPreparedMovieReward())
        {
            isAd = _isAd;
            AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject(gameObject);

        }
        else
        {
            isAd = false;
        }
        if (isAd)
        {
            // The int range 0 to 2 yields 0 or 1, matching the two entries of pathBonusLogo.
            targetBonus = UnityEngine.Random.Range(0, 2);
        }
        // The character starts 250 units to the right and slides to x = 0 over 3 seconds. Raycasts
        // stay off during the slide so it cannot be tapped mid-motion, and the tap timeout begins
        // only once it has arrived.
        movieCharacterObj.GetComponent<RectTransform>().anchoredPosition = Vector2.right * 250f;
        movieCharacterObj.GetComponent<Image>().raycastTarget = false;
        movieCharacterObj.GetComponent<RectTransform>().DOAnchorPosX(0f, 3f).OnComplete(() => {
            StartCoroutine(AppearanceTime());
            movieCharacterObj.GetComponent<Image>().raycastTarget = true;
        });

    }

    /// <summary>
    /// 動画宝箱の退場
    /// </summary>
    private void FinishMovieChance()
    {
        movieCharacterObj.GetComponent<Image>().raycastTarget = false;
        // Slides back to x = 250 with raycasts off. When the slide ends, an ad chance that could
        // not show an ad (ExParam 1 but isAd false) reports false so the manager keeps its
        // counter; every other case reports true.
        movieCharacterObj.GetComponent<RectTransform>().DOAnchorPosX(250f, 3f).OnComplete(() => {
            IsPlaying = true;
            if (ExParam == 1 && !isAd)
            {
                presentMovieManager.SetNextItem(false);
            }
            else
            {
                presentMovieManager.SetNextItem(true);
            }
        });
    }

    /// <summary>
    /// タッチされるまでの時間
    /// </summary>
    /// <returns></returns>
    IEnumerator AppearanceTime()
    {
        yield return new WaitForSeconds(GlobalDB.ADMOVIE_APPEARAMCE_TIME);
        // A tap sets isTouch, and the touch paths run their own exit. The timeout therefore only
        // logs a declined chance and exits when no tap arrived.
        if (!isTouch)
        {
            if (isAd)
            {
                PlayerData.AnalyticsSendVideoAdVideo(false);
            }
            else
            {
                PlayerData.AnalyticsSendVideoAdItem(false);
            }
            FinishMovieChance();
        }
        yield return 0;
    }

    public void TouchEvent()
    {
        isTouch = true;
        // Disabling the button stops a second tap from restarting the reward flow.
        movieCharacterObj.GetComponent<Button>().interactable = false;
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_DropInRare);
        imgPBox.sprite = present_anime2;
        Debug.Log("TouchEvent : " + isAd);
        if (isAd)
        {
            string strMessage = string.Empty;
            if (targetBonus == 0)
            {
                strMessage = "動画視聴で\nダブルボーナスゲット！";
            }
            else
            {
                strMessage = "動画視聴で\nパーティータイムゲット！";
            }
            GameObject selectMessage = Instantiate(Resources.Load("System/PresentMovieWatchMessage")) as GameObject;

            selectMessage.transform.SetParent(gameObject.transform, false);
            // A yes plays the movie if it is still prepared and otherwise exits. A no logs a
            // declined video and exits. Once the movie plays, ending the chance is left to
            // MovieRewardCallback.
            selectMessage.GetComponent<SelectMessage>().InitPresentMove(strMessage, pathBonusLogo[targetBonus], _result =>
            {
                if (_result)
                {
                    if (AdfurikunMovieRewardUtility.instance.isPreparedMovieReward())
                    {
                        AdfurikunMovieRewardUtility.instance.playMovieReward();
                    }
                    else
                    {
                        FinishMovieChance();
                    }
                }
                else
                {
                    PlayerData.AnalyticsSendVideoAdVideo(false);
                    FinishMovieChance();
                }
            });
        }
        else
        {
            PlayerData.AnalyticsSendVideoAdItem(true);
            // Pops the panel in over 0.3 s and credits the coins once it is fully shown. It then
            // holds for 2 s, shrinks the panel and exits.
            itemPanelObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.3f).OnComplete(() => {
                PlayerData.psavedata.Coin += getPoint;
                itemPanelObj.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.3f).SetDelay(2f).OnComplete(() => {
                    FinishMovieChance();
                });
            });
        }
    }

    /// <summary>
    /// 動画報酬入手
    /// </summary>
    private void GetMovieBonus()
    {
        // Adds the chosen bonus to the stock, then shows a confirmation. Only a positive answer
        // ends the chance; a negative one leaves it open.
        PlayerData.AnalyticsSendVideoAdVideo(true);
        var message = string.Empty;
        switch (targetBonus)
        {
            case 0:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.DoubleTime);
                message = "ダブルタイムを\nゲットしました！";
                break;
            case 1:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PirtyTime);
                message = "パーティータイムを\nゲットしました！";
                break;
        }
        GameObject selectMessage = Instantiate(Resources.Load("System/ConfirmationMessage")) as GameObject;
        selectMessage.transform.SetParent(gameObject.transform, false);
        selectMessage.GetComponent<SelectMessage>().Init(message, _result =>
        {
            if (_result)
            {
                FinishMovieChance();
            }
        });
    }

    /// <summary>
    /// 動画再生後処理
    /// </summary>
    /// <param name="vars"></param>
    private void MovieRewardCallback(System.Collections.ArrayList vars)
    {
        // vars carries status, network and zone ID in that order. The status is cast to the
        // utility's movie status enum.
        int status = (int)vars[0];
        string network = (string)vars[1];
        string zoneId = (string)vars[2];
        AdfurikunMovieRewardUtility.ADF_MovieStatus movieStatus = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status;
        switch (movieStatus)
        {
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
                break;
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
                break;
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
                // The reward is granted only when playback finishes; a close without finishing
                // gives nothing and ends the chance.
                isMovieFinished = true;
                GetMovieBonus();
                break;
            // A failed playback ends the chance without a reward.
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                FinishMovieChance();
                break;
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                if (!isMovieFinished)
                {
                    FinishMovieChance();
                }
                break;
            default:
                break;
        }
    }
}
