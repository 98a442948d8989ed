/*
 * Runs the party-time bonus: a logo and a stage change open it, then present chances follow one
 * after another while they hold a real box. Start picks a rate table and locks the main UI, and
 * StartBonus plays the logo and sets IsStart once the bonus stage is in. PlayingBonus turns on the
 * double-time and party-time flags and loads a chance, whose result returns through OnBonusFinish.
 * A real box drops balls and loads the next chance; an empty one sets IsPlaying. FinishBonus
 * returns to the normal stage and clears the flags before setting IsFinish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class SuperPirtyTime : MonoBehaviour, IBonus
{
    private GameManager gameManager;
    private Text textCommonCounter;
    /// <summary>
    /// Chosen once in Start, so every chance in one bonus follows the same drop-rate sequence.
    /// </summary>
    private PirtyTimeTableData tableData;
    /// <summary>
    /// Count of successful drops so far. It indexes the rate table in Judge and advances only on a
    /// hit.
    /// </summary>
    private int currentNumber;
    private GameObject mainEffect;
    private PBoxItem currentPBoxItem;
    private string currentPBoxItemParam;
    /// <summary>
    /// Result of the latest Judge call. It is passed to the present chance and read back in
    /// OnBonusFinish.
    /// </summary>
    private bool isTrueBox;
    /// <summary>
    /// Set by Judge for the chance being loaded. SelectItemNumber reads this field rather than
    /// taking the level as an argument.
    /// </summary>
    private int boxLevel;
    private bool isBigBox;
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
    public PBoxItem CurrentPBoxItem
    {
        get
        {
            return currentPBoxItem;
        }
        set
        {
            currentPBoxItem = value;
        }
    }
    public string CurrentPBoxItemParam
    {
        get
        {
            return currentPBoxItemParam;
        }
        set
        {
            currentPBoxItemParam = value;
        }
    }
    public bool IsTrueBox
    {
        get
        {
            return isTrueBox;
        }
        set
        {
            isTrueBox = value;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // BIconObj must be assigned before Start runs; its child Text serves as the remaining-ball
        // counter.
        textCommonCounter = BIconObj.transform.GetComponentInChildren<Text>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // The main UI stays locked for the whole bonus except while balls drop. OutMoveInterval
        // unlocks it at the end.
        gameManager.MainUITouchable(false);
        tableData = SelectTable();
    }

    public void StartBonus()
    {
        ShowLogo();
    }

    public void PlayingBonus()
    {
        PlayerData.IsDoubleTime = true;
        PlayerData.IsPirtyTime = true;
        mainEffect = Instantiate(Resources.Load("Effects/DoubleTimeMainEffect")) as GameObject;
        mainEffect.transform.SetParent(gameObject.transform.parent.transform, false);
        LoadPresentChance();
    }

    public void FinishBonus()
    {
        GameObject.Find("Stage").GetComponent<StageController>().ShiftToNormalStage("Normal_01");
        StartCoroutine(OutMoveInterval());
    }

    /// <summary>
    /// ロゴ表示
    /// </summary>
    private void ShowLogo()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_StartDoubleTime);
        HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartSPT);
        // First throws if no bonus entry matches BonusType, so the type must be set before
        // StartBonus.
        var srcBonusData = GlobalDB.bonusdbdatas.First(p => p.PBONUSTYPE == BonusType);
        Debug.Log(srcBonusData.Filename + "Test");
        GameObject gameObjLogo = Instantiate(Resources.Load("UI/logo/" + srcBonusData.Filename)) as GameObject;
        gameObjLogo.transform.SetParent(gameObject.transform, false);
        gameObjLogo.transform.localScale = new Vector3(0f, 0f, 0f);
        GameObject effect = Instantiate(Resources.Load("Effects/DoubleTimeStartEffect")) as GameObject;
        effect.transform.SetParent(gameObject.transform, false);
        // The logo bounces from scale 0 to 1.2 in 0.5 s, waits 1.5 s, then shrinks in 0.3 s.
        // OnComplete is attached to the sequence, so AfterShowLogo runs after the whole 2.3 s.
        Sequence seq = DOTween.Sequence();
        seq.Append(gameObjLogo.transform.DOScale(1.2f, 0.5f).SetEase(Ease.OutBounce));
        seq.Append(gameObjLogo.transform.DOScale(0f, 0.3f).SetDelay(1.5f)).OnComplete(() => {
            AfterShowLogo();
        });
    }

    /// <summary>
    /// ロゴ表示後の閉店！ガラガラ
    /// </summary>
    private void AfterShowLogo()
    {
        GameObject.Find("Stage").GetComponent<StageController>().ShiftToBonusStage("Bonus_01");
        // IsStart is set 2 seconds after the stage shift begins.
        StartCoroutine(InMoveInterval());
    }

    /// <summary>
    /// 待機
    /// </summary>
    /// <returns></returns>
    private IEnumerator InMoveInterval()
    {
        yield return new WaitForSeconds(2f);
        IsStart = true;
    }

    /// <summary>
    /// ダブルタイム状態解除
    /// </summary>
    /// <returns></returns>
    IEnumerator OutMoveInterval()
    {
        // Emission stops first, so existing particles run out during the 2-second wait before the
        // effect is destroyed.
        mainEffect.GetComponent<ParticleSystem>().enableEmission = false;
        yield return new WaitForSeconds(2f);
        PlayerData.IsDoubleTime = false;
        PlayerData.IsPirtyTime = false;
        Destroy(mainEffect);
        gameManager.MainUITouchable(true);
        IsFinish = true;
    }

    public void OnBonusFinish(bool isResult)
    {
        // A real box unlocks the UI and starts the item drop, which loads the next chance itself.
        // An empty box ends the playing phase.
        if (IsTrueBox)
        {
            gameManager.MainUITouchable(true);
            GetItem();
        }
        else
        {
            IsPlaying = true;
        }
    }

    /// <summary>
    /// 宝箱を落下
    /// </summary>
    private void LoadPresentChance()
    {
        // Clears the counter so no stale count shows while the new chance plays.
        textCommonCounter.text = string.Empty;
        IsTrueBox = Judge();
        var obj = Instantiate<GameObject>(Resources.Load<GameObject>("Bonus/PlayPresentChance"));
        obj.transform.SetParent(gameObject.transform.parent.transform, false);
        obj.GetComponent<RectTransform>().localScale = Vector3.one;
        // The listener and the box data are set before SetBigPresentChance or SetPresentChance,
        // which receive only the level.
        obj.GetComponent<PresentBoxManager>().EventFinishPChance.AddListener(OnBonusFinish);
        obj.GetComponent<PresentBoxManager>().CurrentPBoxItem = CurrentPBoxItem;
        obj.GetComponent<PresentBoxManager>().CurrentPBoxItemParam = CurrentPBoxItemParam;
        obj.GetComponent<PresentBoxManager>().IsTrueBox = IsTrueBox;
        if (isBigBox)
        {
            obj.GetComponent<PresentBoxManager>().SetBigPresentChance(boxLevel);
        }
        else
        {
            obj.GetComponent<PresentBoxManager>().SetPresentChance(boxLevel);
        }
    }

    /// <summary>
    /// 宝箱が落ちるか落ちないかを判定
    /// </summary>
    /// <returns></returns>
    public bool Judge()
    {
        float dropRate;
        // Picks the drop rate for the current hit count. With a 3-entry table and currentNumber 4,
        // a looping table uses entry 1 (4 % 3), while a non-looping one stays at the last entry,
        // 2. An empty table makes both branches throw.
        var range = tableData.Ratetable.Length;
        if (tableData.Rateloop)
        {
            dropRate = tableData.Ratetable[currentNumber % range];
        }
        else
        {
            if (currentNumber >= range)
            {
                dropRate = tableData.Ratetable[range - 1];
            }
            else
            {
                dropRate = tableData.Ratetable[currentNumber];
            }
        }
        // The level is rolled on every call, hit or miss, and the item choice below depends on it.
        boxLevel = SelectBoxLevel();
        // Rates are percentages: a rate of 30 hits when the 0–100 roll is below 30. A hit then has
        // a 10% chance of being a big box.
        if (UnityEngine.Random.Range(0f, 100f) < dropRate)
        {
            if (UnityEngine.Random.Range(0f, 100f) < 10f)
                isBigBox = true;
            else
                isBigBox = false;
            CurrentPBoxItem = SelectItem(boxLevel);
            CurrentPBoxItemParam = SelectItemNumber(CurrentPBoxItem);
            currentNumber++;
            return true;
        }
        else
        {
            // A miss still fills the item fields, using a zero-count default, so the chance
            // receives defined values.
            isBigBox = false;
            CurrentPBoxItem = PBoxItem.DropPochaPTRandom;
            CurrentPBoxItemParam = "0";
            return false;
        }
    }

    /// <summary>
    /// 宝箱の種類を決定
    /// </summary>
    /// <returns></returns>
    public int SelectBoxLevel()
    {
        // Walks the level weights cumulatively. With rates 70 and 30, a roll of 80 passes the
        // first total (70) and lands in the second (100). Returns 0 if the weights sum below the
        // roll.
        var rate = 0f;
        var random = UnityEngine.Random.Range(0f, 100f);
        foreach (var pboxLevelData in GlobalDB.pirtyTimeBoxRateDatas)
        {
            rate += pboxLevelData.Rate;
            if (random <= rate)
            {
                return pboxLevelData.Pboxlevel;
            }
        }
        return 0;
    }

    /// <summary>
    /// 宝箱の種類からアイテムを決定
    /// </summary>
    /// <param name="srcLevel"></param>
    /// <returns></returns>
    public PBoxItem SelectItem(int srcLevel)
    {
        var rate = 0f;
        var random = UnityEngine.Random.Range(0f, 100f);
        // Same cumulative pick over the item list of the given level. Returns PBoxItem.None if no
        // running total reaches the roll.
        foreach (var srcBoxItemData in GlobalDB.ptpBoxItemDatas[srcLevel])
        {
            rate += srcBoxItemData.Rate;
            if (random <= rate)
            {
                return srcBoxItemData.PBOXITEM;
            }
        }
        return PBoxItem.None;
    }

    /// <summary>
    /// アイテムの個数を決定
    /// </summary>
    /// <param name="srcPboxItem"></param>
    /// <returns></returns>
    public string SelectItemNumber(PBoxItem srcPboxItem)
    {
        // Uses the boxLevel field, so it must follow the Judge call that set it. First throws if
        // the item is not in that level's list.
        var srcItemData = GlobalDB.ptpBoxItemDatas[boxLevel].First(p => p.PBOXITEM == srcPboxItem);
        // Int Range excludes the maximum, hence the +1: a min of 2 and a max of 5 give 2 to 5
        // inclusive.
        var number = UnityEngine.Random.Range(srcItemData.Getnumbermin, srcItemData.Getnumbermax + 1);
        return number.ToString();
    }

    /// <summary>
    /// テーブルを選ぶ
    /// </summary>
    /// <returns></returns>
    public PirtyTimeTableData SelectTable()
    {
        // Cumulative pick by Selectrate, falling back to the first table when the roll exceeds the
        // total.
        var rate = 0f;
        var random = UnityEngine.Random.Range(0f, 100f);
        foreach (var jackpotTableData in GlobalDB.pirtyTimeTableDatas)
        {
            rate += jackpotTableData.Selectrate;
            if (random <= rate)
            {
                return jackpotTableData;
            }
        }
        return GlobalDB.pirtyTimeTableDatas[0];
    }

    private void GetItem()
    {
        // CurrentPBoxItemParam is parsed as the ball count. Any other item starts no drop, so no
        // further chance is loaded from here.
        switch (CurrentPBoxItem)
        {
            case PBoxItem.DropPochaPTRandom:
                StartCoroutine(DropPTRandomPocha(int.Parse(CurrentPBoxItemParam)));
                break;
            case PBoxItem.DropPochaPTOnly:
                StartCoroutine(DropPTOnlyPocha(int.Parse(CurrentPBoxItemParam)));
                break;
            case PBoxItem.DropPochaRare:
                StartCoroutine(DropRarePocha(int.Parse(CurrentPBoxItemParam)));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ボーナスを獲得(PTスロットのランダムな玉が落下)
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private IEnumerator DropPTRandomPocha(int number)
    {
        textCommonCounter.text = number.ToString();
        // number balls drop while the counter counts down to 0.
        for (int i = 1; i <= number; i++)
        {
            // Each ball spawns at a random x from -3 to 3 above the field and flies on its own.
            var vec = new Vector3(Random.Range(-3f, 3f), 13f, 12f);
            textCommonCounter.text = (number - i).ToString();

            var targetType = Random.Range(0f, 100f);
            GameObject pocha;
            // A roll at or below SHOT_SPRATE takes a random special-slot ball; otherwise a
            // normal-slot ball is used. Both come from the first party set.
            if (targetType <= GlobalDB.SHOT_SPRATE)
            {
                var targetPocha = Random.Range(0, GlobalDB.NUMBER_SPSLOT);
                pocha = gameManager.CreateSelectPocha(PlayerData.psavedata.PPochasPirtys[0].SpPochas[targetPocha]);
            }
            else
            {
                var targetPocha = Random.Range(0, GlobalDB.NUMBER_NORMLSLOT);
                pocha = gameManager.CreateSelectPocha(PlayerData.psavedata.PPochasPirtys[0].NormalPochas[targetPocha]);
            }
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = vec;
            yield return new WaitForSeconds(0.4f);
        }
        // Relocks the UI and loads the next chance, continuing the loop started in OnBonusFinish.
        gameManager.MainUITouchable(false);
        LoadPresentChance();
    }

    /// <summary>
    /// ボーナスを獲得(通常スロットのランダムな玉が落下)
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private IEnumerator DropPTOnlyPocha(int number)
    {
        textCommonCounter.text = number.ToString();
        // The normal slot is picked once, so every ball in this drop is the same type.
        var targetPocha = Random.Range(0, GlobalDB.NUMBER_NORMLSLOT);
        for (int i = 1; i <= number; i++)
        {
            var vec = new Vector3(Random.Range(-3f, 3f), 13f, 12f);
            textCommonCounter.text = (number - i).ToString();

            GameObject pocha;
            pocha = gameManager.CreateSelectPocha(PlayerData.psavedata.PPochasPirtys[0].NormalPochas[targetPocha]);
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = vec;
            yield return new WaitForSeconds(0.4f);
        }
        gameManager.MainUITouchable(false);
        LoadPresentChance();
    }

    /// <summary>
    /// ボーナスを獲得(レアスロットのランダムな玉が落下)
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private IEnumerator DropRarePocha(int number)
    {
        textCommonCounter.text = number.ToString();
        var targetPocha = Random.Range(0, GlobalDB.NUMBER_SPSLOT);
        for (int i = 1; i <= number; i++)
        {
            var vec = new Vector3(Random.Range(-3f, 3f), 13f, 12f);
            textCommonCounter.text = (number - i).ToString();

            var targetType = Random.Range(0f, 100f);
            GameObject pocha;
            // Each ball comes from GameManager.SelectRarePocha, and the balls fall 0.6 s apart.
            pocha = gameManager.CreateSelectPocha(gameManager.SelectRarePocha());
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = vec;
            yield return new WaitForSeconds(0.6f);
        }
        gameManager.MainUITouchable(false);
        LoadPresentChance();
    }
}
