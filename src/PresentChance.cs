/*
 * Runs a present-box bonus as an IBonus: Start draws a prize item and its amount up front,
 * StartBonus plays a logo tween, PlayingBonus spawns the box prefab and hands it the drawn item,
 * and FinishBonus pays the prize out. Progress is reported through three flags. IsStart is set
 * when the logo sequence completes, IsPlaying when the PresentBoxManager raises its finish event,
 * and IsFinish two seconds after the reward coroutine ends. Main UI touch is turned off in Start
 * and back on in FinishBonus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;


public class PresentChance : MonoBehaviour , IBonus
{
    public bool IsStart { get; set; }
    public bool IsPlaying { get; set; }
    public bool IsFinish { get; set; }
    /// <summary>
    /// Index into GlobalDB.presentBoxItemDatas that picks the item table for both SelectItem and
    /// SelectItemNumber; it is also passed on to PresentBoxManager.SetPresentChance.
    /// </summary>
    public int ExParam { get; set; }

    private GameObject bonusObj;
    private GameManager gameManager;
    /// <summary>
    /// Read from BIconObj's children in Start, so BIconObj must be assigned before Start runs.
    /// </summary>
    private Text textCommonCounter;

    private PBoxItem currentPBoxItem;
    public PBoxItem CurrentPBoxItem
    {
        get { return currentPBoxItem; }
        set { currentPBoxItem = value; }
    }

    /// <summary>
    /// The prize amount is kept as a string. For most items it is a count that GetItem parses with
    /// int.Parse, but for NewFace it is a pocha ID.
    /// </summary>
    private string currentPBoxItemParam;
    public string CurrentPBoxItemParam
    {
        get { return currentPBoxItemParam; }
        set { currentPBoxItemParam = value; }
    }
    public PBonusType BonusType { get; set; }

    public GameObject BIconObj { get; set; }
    
    /// <summary>
    /// The prize is drawn here, once, so PlayingBonus and GetItem both read the stored result
    /// rather than drawing again.
    /// </summary>
    void Start()
    {
        this.textCommonCounter = BIconObj.transform.GetComponentInChildren<Text>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        //デバッグメニュー非表示(タッチ無効)
        gameManager.MainUITouchable(false);

        //アイテム選択
        this.CurrentPBoxItem = SelectItem();

        //アイテム個数(数量)選択
        this.CurrentPBoxItemParam = SelectItemNumber( currentPBoxItem );
    }


    IEnumerator CheckBOX()
    {
        int i = 0;
        while (true)
        {
            PBoxItem item = SelectItem();
            i++;
            Debug.Log(item);
            if (item == PBoxItem.NewFace)
            {
                Debug.Log(i);
            }
            yield return 0;
        }

    }

    public void StartBonus()
    {
        this.ShowLogo();
    }

    /// <summary>
    /// ロゴを表示する
    /// </summary>
    void ShowLogo()
    {
        HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartPC);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_StartDoubleTime);

        // Finds the logo row whose PBONUSTYPE matches this bonus; its Filename names the prefab
        // under Resources/UI/logo.
        BonusdbData logoData = GlobalDB.bonusdbdatas.First(p => p.PBONUSTYPE == this.BonusType);
        GameObject logo = Instantiate(UnityEngine.Resources.Load("UI/logo/" + logoData.Filename)) as GameObject;
        logo.transform.SetParent(this.gameObject.transform, false);
        // Starts at zero scale so the first tween grows it from nothing.
        logo.transform.localScale = new Vector3(0, 0, 0);


        //エフェクト表示
        GameObject effect = Instantiate( UnityEngine.Resources.Load("Effects/DoubleTimeStartEffect")) as GameObject;
        effect.transform.SetParent(this.gameObject.transform, false);

        //Sequenceで管理
        Sequence sequence = DOTween.Sequence();
        sequence.Append(logo.transform.DOScale(1.2f, 0.5f).SetEase(Ease.OutBounce));
        // OnComplete is attached to the whole sequence. IsStart is therefore set after the bounce
        // to 1.2 (0.5 s), the 1.5 s hold and the 0.3 s shrink, about 2.3 s in all.
        sequence.Append(logo.transform.DOScale(0, 0.3f).SetDelay(1.5f)).OnComplete(() => this.AfterShowLogo());

    }

    void AfterShowLogo()
    {
        this.IsStart = true;
    }

    /// <summary>
    /// ボーナス再生中
    /// </summary>
    public void PlayingBonus()
    {
        //インスタンス生成
        this.bonusObj = Instantiate(Resources.Load<GameObject>("Bonus/PlayPresentChance"));

        //Canvasに紐づける
        this.bonusObj.transform.SetParent(gameObject.transform.parent.transform, false);

        //スケール初期化
        this.bonusObj.GetComponent<RectTransform>().localScale = Vector3.one;

        //抽選結果表示終了通知
        this.bonusObj.GetComponent<PresentBoxManager>().EventFinishPChance.AddListener(isResult => this.OnBonusFinish(isResult) );

        //抽選結果をPBmanagerに渡す
        this.bonusObj.GetComponent<PresentBoxManager>().CurrentPBoxItem = this.CurrentPBoxItem;
        this.bonusObj.GetComponent<PresentBoxManager>().CurrentPBoxItemParam = this.CurrentPBoxItemParam;
        this.bonusObj.GetComponent<PresentBoxManager>().IsTrueBox = true;

        this.bonusObj.GetComponent<PresentBoxManager>().SetPresentChance(this.ExParam);
    }
    /// <summary>
    /// Listener for EventFinishPChance; the isResult argument is ignored and only IsPlaying is
    /// raised.
    /// </summary>
    public void OnBonusFinish( bool isResult ) {

        this.IsPlaying = true;
    }

    /// <summary>
    /// IsFinish is not set here. It is set later by the reward coroutine that GetItem starts.
    /// </summary>
    public void FinishBonus()
    {
        //メニューのみタッチ可
        gameManager.MainUITouchable(true);
        
        //景品獲得
        this.GetItem();
    }
    /// <summary>
    /// Every reward path ends by starting this, so IsFinish turns true two seconds after the payout
    /// finishes. For the instant rewards, that is two seconds after GetItem.
    /// </summary>
    IEnumerator AfterFinishBonus()
    {
        yield return new WaitForSeconds(2);
        this.IsFinish = true;
    }

    /// <summary>
    /// 選ばれたitemによって処理を行い、賞品を獲得する
    /// </summary>
    void GetItem()
    {

        // Each case runs a coroutine that applies the reward and then starts AfterFinishBonus.
        // Counts come from parsing CurrentPBoxItemParam, while NewFace passes it through as an ID.
        switch (this.CurrentPBoxItem)
        {
            case PBoxItem.DropPochaPTRandom:
                this.StartCoroutine(DropPTRandomPocha(int.Parse(this.CurrentPBoxItemParam)));
                break;
            case PBoxItem.DropPochaPTOnly:
                this.StartCoroutine(this.DropPTOnlyPocha(int.Parse(this.CurrentPBoxItemParam)));
                break;
            case PBoxItem.DropPochaRare:
                this.StartCoroutine(DropRarePocha(int.Parse(this.CurrentPBoxItemParam)));
                break;
            case PBoxItem.PochaCoin:
                this.StartCoroutine(this.GetItemCoin(int.Parse(this.CurrentPBoxItemParam)));
                break;
            case PBoxItem.MagicalCandy:
                this.StartCoroutine(this.GetItemMC(int.Parse(this.CurrentPBoxItemParam)));
                break;
            case PBoxItem.BonusDoubleTime:
                this.StartCoroutine(this.GetDTBonus());
                break;
            case PBoxItem.BonusPirtyTime:
                this.StartCoroutine(this.GetPTBonus());
                break;
            case PBoxItem.NewFace:
                this.StartCoroutine(this.GetSPPocha(this.CurrentPBoxItemParam));
                break;
            // None and any unhandled item give nothing; the bonus still finishes.
            default:
                // 処理なし
                this.StartCoroutine(AfterFinishBonus());
                break;

        }
    }
    

    #region アイテム選択

    /// <summary>
    /// アイテムを選択する
    /// </summary>
    /// <returns>アイテムID</returns>
    public PBoxItem SelectItem()
    {
        // Walks the table, adding each Rate to a running total, and returns the first item whose
        // total reaches the roll in 0 to 100. With rates 30, 50 and 20, a roll of 65 passes 30,
        // stops at 80 and picks the second item. A roll of exactly 30 picks the first item because
        // the test is <=.
        float totalRate = 0;
        //pr.ExParam:intのID
        float result = UnityEngine.Random.Range(0f, 100f);

        foreach (PresentBoxItemData itemData in GlobalDB.presentBoxItemDatas[this.ExParam] )
        {
            totalRate += itemData.Rate;
            if (result <= totalRate)
            {
                //新ポチャが当たった場合はすでに解禁済みでないか判定して当選
                if (itemData.PBOXITEM == PBoxItem.NewFace)
                {
                    // NewFace only stands if some PresentBox row is within the player's level and
                    // not yet released. SelectItemNumber repeats the same filter to choose the ID.
                    PochadbData pochadbData = GlobalDB.pochadbdatas.FirstOrDefault(p =>		p.POPENCONDITION == POpenCondition.PresentBox && 
																					PlayerData.psavedata.PlayerLevel >= p.Open_pram1 &&
																					!PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha );
                    //既に全部解禁済みの場合は外れにする
                    if (pochadbData == null)
                    {
                        return PBoxItem.DropPochaPTRandom;
                    }
                }
                return itemData.PBOXITEM;
            }
        }
        return PBoxItem.None;
    }


    public string SelectItemNumber(PBoxItem srcPboxItem)
    {
        switch (srcPboxItem)
        {
            case PBoxItem.NewFace:
                // Uses the same filter as SelectItem and returns the ID of the first matching row.
                return GlobalDB.pochadbdatas.First(p => p.POPENCONDITION == POpenCondition.PresentBox && PlayerData.psavedata.PlayerLevel >= p.Open_pram1 && !PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha).ID;
            default:
                // None, or DropPochaPTRandom substituted for NewFace with no such row in the
                // table, has no row and gets the amount 0.
                PresentBoxItemData resultItem = GlobalDB.presentBoxItemDatas[this.ExParam].FirstOrDefault(p => p.PBOXITEM == srcPboxItem );
                if (resultItem == null)
                {
                    return "0";
                }
                // The int overload of Random.Range excludes its upper bound, hence the +1. With
                // min 3 and max 5, it yields 3, 4 or 5.
                return UnityEngine.Random.Range(resultItem.Getnumbermin, resultItem.Getnumbermax + 1).ToString(); //getnumbermax max値を含む
        }
    }

    #endregion

    #region リワード処理
    
    
    IEnumerator DropPTRandomPocha( int number)
    {
        // The counter starts at the full count and drops by one as each pocha spawns: for 3 it
        // reads 3, then 2, 1 and 0.
        this.textCommonCounter.text = number.ToString();
        for (int i = 0; i < number; i++)
        {
            // The spawn point varies only in x, between -3 and 3, at a fixed height of 13 and
            // depth of 12.
            Vector3 spownPos = new Vector3(Random.Range(-3.0f, 3.0f), 13f, 12f);
            this.textCommonCounter.text = (number - (i + 1)).ToString();
            float targetType = Random.Range(0f, 100f);

            GameObject pocha;
            // Each drop rolls 0 to 100 on its own. A roll at or under SHOT_SPRATE takes a random
            // slot from SpPochas, otherwise from NormalPochas, both of party entry 0.
            if (targetType <= GlobalDB.SHOT_SPRATE)
            {
                int targetPocha = Random.Range(0, GlobalDB.NUMBER_SPSLOT);
                pocha = gameManager.CreateSelectPocha(PlayerData.psavedata.PPochasPirtys[0].SpPochas[targetPocha]);
            }
            else
            {
                int targetPocha = Random.Range(0, GlobalDB.NUMBER_NORMLSLOT);
                pocha = gameManager.CreateSelectPocha(PlayerData.psavedata.PPochasPirtys[0].NormalPochas[targetPocha]);

            }
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = spownPos;
            // Drops are 0.4 s apart, so 10 drops take about 4 s before AfterFinishBonus starts.
            yield return new WaitForSeconds(0.4f);

        }

        this.StartCoroutine(AfterFinishBonus());
    }
    IEnumerator DropPTOnlyPocha(int number)
    {
        this.textCommonCounter.text = number.ToString();
        // The slot is chosen once before the loop, so every drop in this reward is the same
        // NormalPochas entry.
        int targetPocha = Random.Range(0, GlobalDB.NUMBER_NORMLSLOT);
        for (int i = 0; i < number; i++)
        {
            Vector3 spownPos = new Vector3(Random.Range(-3.0f, 3.0f), 13f, 12f);

            this.textCommonCounter.text = (number - (i + 1)).ToString();
            GameObject pocha = gameManager.CreateSelectPocha(PlayerData.psavedata.PPochasPirtys[0].NormalPochas[targetPocha]);
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = spownPos;
            yield return new WaitForSeconds(0.4f);

        }
        this.StartCoroutine(AfterFinishBonus());
    }
    IEnumerator DropRarePocha(int number)
    {
        this.textCommonCounter.text = number.ToString();
        int targetPocha = Random.Range(0, GlobalDB.NUMBER_SPSLOT);
        for (int i = 0; i < number; i++)
        {
            Vector3 spownPos = new Vector3(Random.Range(-3.0f, 3.0f), 13f, 12f);

            this.textCommonCounter.text = (number - (i + 1)).ToString();
            float targetType = Random.Range(0f, 100f);
            
            // Rare picks come from GameManager.SelectRarePocha, called once per drop, with a
            // longer 0.6 s gap.
            GameObject pocha = gameManager.CreateSelectPocha(gameManager.SelectRarePocha() );
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = spownPos;
            yield return new WaitForSeconds(0.6f);

        }
        this.StartCoroutine(AfterFinishBonus());
    }

    IEnumerator GetItemCoin(int number)
    {
        // Applied at once; the single yield lets this run as a coroutine like the spawning
        // rewards.
        PlayerData.psavedata.Coin += (number);
        this.StartCoroutine(AfterFinishBonus());
        yield return 0;
    }
    IEnumerator GetItemMC(int number)
    {
        PlayerData.psavedata.MagicalCandy += (number);
        this.StartCoroutine(AfterFinishBonus());
        yield return 0;
    }


    IEnumerator GetDTBonus()
    {
        // Queues a DoubleTime bonus in the player's PBonusStock rather than starting it now.
        PlayerData.psavedata.PBonusStock.Add(PBonusType.DoubleTime);
        this.StartCoroutine(AfterFinishBonus());
        yield return 0;
    }
    IEnumerator GetPTBonus()
    {
        // Queues a PirtyTime bonus in PBonusStock, the same way as the DoubleTime reward.
        PlayerData.psavedata.PBonusStock.Add(PBonusType.PirtyTime);
        this.StartCoroutine(AfterFinishBonus());
        yield return 0;
    }
    IEnumerator GetSPPocha(string id)
    {
        // Marking the pocha released removes it from the NewFace filter in SelectItem and
        // SelectItemNumber, so later draws cannot pick it again. The first-get time is stored in
        // UTC before the unlock is sent to analytics.
        PlayerData.psavedata.PPochaData[id].IsReleasePocha = true;
        PlayerData.psavedata.PPochaData[id].FirstGetTimePocha = System.DateTime.UtcNow;
        PlayerData.AnalyticsSendUnLockPocha(id);
        this.StartCoroutine(AfterFinishBonus());
        yield return 0;
    }

    #endregion
}
