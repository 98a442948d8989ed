/*
 * Holds the player's save record in a static PlayerSaveData, stored as one JSON string under a
 * single ES2 key, along with per-session flags that are reset whenever a save is created or
 * loaded. Start keeps the object alive across scenes, then either builds a new save or loads the
 * stored one. Each Create method builds an entry for every pocha in GlobalDB, fills a first party
 * with released ids up to the slot limits, generates twelve stage positions and then saves. The
 * party must be added before InitDefaultPosition runs, because it reads party 0.
 * ResetInstanceVariable must run only after psavedata.LastBoostTime is set. The remaining methods
 * send analytics events, including play time reported on each pause.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// State lives in static members, so other code can reach it without the singleton instance; the
/// instance itself only supplies Start and OnApplicationPause.
/// </summary>
public class PlayerData : SingletonMonoBehaviour<PlayerData> {

    /// <summary>
    /// Null until Start has created or loaded a save, and most static methods here dereference it
    /// without checking.
    /// </summary>
    public static PlayerSaveData psavedata;

	public static bool IsDoubleTime { set; get;}

    /// <summary>
    /// ResetInstanceVariable fills this from the saved string, and SaveToJson writes it back on
    /// every save. A LastBoostTime set directly on psavedata is therefore overwritten by the next
    /// save.
    /// </summary>
    public static TimeSpan CurrentLastBoostTime;

    /// <summary>
    /// Backing field for NoRarePochaCounter; it is not part of PlayerSaveData, so it is not saved.
    /// </summary>
    private static int noRarePochaCounter = 0;

	/// <summary>
	/// ResetInstanceVariable replaces this with a new list, so references taken before a create or
	/// load no longer see later additions.
	/// </summary>
	public static List<string> DropStockList = new List<string>();
    public static bool IsPirtyTime { get; set; }

    public static bool IsPochaBoost { get; set; }

    public static int NoRarePochaCounter
    {
    	set{noRarePochaCounter = value;}
    	get{return noRarePochaCounter;}
    }

    public static bool IsAuLicense {get; set;}

    /// <summary>
    /// Only ever sets the flag to true; nothing in this class clears it.
    /// </summary>
    public void CallBackAuLicense()
    {
    	IsAuLicense = true;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // 存在しない場合は新規作成
        if(!ES2.Exists("psavedata?tag=json"))
        {
            // CreateSaveData ends with SaveToJson, so the next launch takes the load branch.
            CreateSaveData();
        }
        else
        {
            // With no argument, LoadFromJson reads the stored string from ES2.
            LoadFromJson();
        }
    }

    public void CreateSaveData()
    {
        psavedata = new PlayerSaveData();
        psavedata.PlayerLevel = 0;
        psavedata.PlayerExp = 0;
        psavedata.PlayerToltaExp = 0;
        psavedata.Coin = 100;
        psavedata.MagicalCandy = 0;
        psavedata.IsSoundBGM = true;
        psavedata.IsSoundSE = true;
        psavedata.VolumeBGM = 1d;
        psavedata.VolumeSE = 1d;
        psavedata.IsPShopUnLock = false;
        psavedata.IsPTSelectUnLock = false;
        // TimeSpan.Zero with escaped colons formats as "00:00:00", which ResetInstanceVariable
        // parses back to zero.
        psavedata.LastBoostTime = string.Format("{0:hh\\:mm\\:ss}", TimeSpan.Zero);
        psavedata.LastLoginTime = string.Empty;
        // The all-open variants fill this list with every help image name instead of clearing it.
        psavedata.UsedTutorialImgl.Clear();
        psavedata.IsHelpMessage = true;
        // Must come after LastBoostTime is set, because it parses that string.
        ResetInstanceVariable();

        var pp = new PlayerPochaPirty();

		foreach (var data in GlobalDB.pochadbdatas)
		{
			var pocha = new PlayerPochaData();
			pocha.NumPocha = 0;
			pocha.IsCheckLibrary = false;
            pocha.IsCheckPShop = false;
            // Only pochas with no open condition start released; the others still get an entry,
            // with release and first-get time left as the type sets them.
            if (data.POPENCONDITION == POpenCondition.None)
            {
                pocha.IsReleasePocha = true;
                pocha.FirstGetTimePocha = DateTime.UtcNow;
                switch(data.PRARETYPE)
                {
                    case PRareType.Normal:
                        // Once the normal slots are full, later released normal pochas stay
                        // released but are not placed in the party.
                        if (pp.NormalPochas.Count < GlobalDB.NUMBER_NORMLSLOT)
                            pp.NormalPochas.Add(data.ID);
                        break;
                    case PRareType.SP:
                        if (pp.SpPochas.Count < GlobalDB.NUMBER_SPSLOT)
                            pp.SpPochas.Add(data.ID);
                        break;
                }
            }

			// Dictionary.Add throws if GlobalDB lists the same ID twice.
			psavedata.PPochaData.Add(data.ID, pocha);
		}

		// The party is added only while the save holds fewer than NUMBER_PIRTYSLOT parties.
		if (psavedata.PPochasPirtys.Count < GlobalDB.NUMBER_PIRTYSLOT && pp != null)
			psavedata.PPochasPirtys.Add(pp);
		
		// Picks from party 0's normal list, so at least one normal pocha must have been placed
		// there; with an empty list the index lookup throws.
		psavedata.PLastStageData = InitDefaultPosition(12);
			
		SaveToJson();
    }

    /// <summary>
    /// Uses Add for every GlobalDB ID, so PPochaData must not already hold any of them, or Add
    /// throws.
    /// </summary>
    void CheckUpdateBaseData()
    {
		foreach (var data in GlobalDB.pochadbdatas)
		{
			var pocha = new PlayerPochaData();
			pocha.NumPocha = 0;
			pocha.IsCheckLibrary = false;
            psavedata.PPochaData.Add(data.ID, pocha);
		}

		SaveToJson();
    }

    /// <summary>
    /// Builds pnumber entries, each with a random normal pocha from party 0. They are laid out
    /// three to a row, four rows to a layer, with layers stacked three units apart.
    /// </summary>
    public static List<LastPlayStageData> InitDefaultPosition(int pnumber)
    {
        List<LastPlayStageData> lastplaystage = new List<LastPlayStageData>();
        UnityEngine.Vector3 basePos = new UnityEngine.Vector3(-3f, -1.4f, -6.52f);

        for (int i = 0; i < pnumber; i++)
        {
            LastPlayStageData lastdata = new LastPlayStageData();
            // Needs party 0 to exist with a non-empty NormalPochas list.
            var setumber = psavedata.PPochasPirtys[0].NormalPochas.Count;
            var ransu = UnityEngine.Random.Range(0, setumber);
            lastdata.PochaID = psavedata.PPochasPirtys[0].NormalPochas[ransu];
            // Column is i % 3, spaced 3 units apart, with up to 0.8 of random offset either way; i
            // = 5 gives 6 plus jitter.
            float dx = i % 3 * 3 + UnityEngine.Random.Range(-0.8f, 0.8f);
            // Twelve slots per layer: i - i / 12 * 12 is i mod 12, so every three slots step one
            // row back by 3.23. For example, i = 7 gives row 2, dz = 6.46, and dx = 3 plus jitter.
            float dz = (i - i / 12 * 12) / 3 * 3.23f;
            // Integer division picks the layer: i = 13 gives layer 1, so dy = 3.
            float dy = i / 12 * 3;
            var pos = basePos + new UnityEngine.Vector3(dx, dy, dz);
            lastdata.Pos = (new Vec3(pos.x, pos.y, pos.z));
            // Rotation is always zero.
            var rot = UnityEngine.Vector3.zero;
            lastdata.Rot = (new Vec3(rot.x, rot.y, rot.z));
            lastplaystage.Add(lastdata);
        }
        return lastplaystage;
    }

    /// <summary>
    /// The in-memory boost time wins over the saved string. The "hh" specifier takes only the hours
    /// component, so 1 h 5 min 3 s is saved as "01:05:03", and any whole days are not written.
    /// </summary>
    public static void SaveToJson()
    {
        psavedata.LastBoostTime = string.Format("{0:hh\\:mm\\:ss}", CurrentLastBoostTime);
        string json = LitJson.JsonMapper.ToJson(psavedata);
        ES2.Save(json, "psavedata?tag=json");
    }

    public static void ResetInstanceVariable()
    {
        PlayerData.IsDoubleTime = false;
        PlayerData.IsPochaBoost = false;
        // TimeSpan.Parse reads the saved string; "00:00:00" yields TimeSpan.Zero.
        PlayerData.CurrentLastBoostTime = TimeSpan.Parse(string.Format("{0:hh:mm:ss}", psavedata.LastBoostTime));
        PlayerData.DropStockList = new List<string>();
        PlayerData.IsPirtyTime = false;

    }

    /// <summary>
    /// Any non-empty argument is used as the JSON in place of the stored data.
    /// </summary>
    public static void LoadFromJson(string _jsondata="")
    {
        string jsonstring;
        if (_jsondata != string.Empty)
            jsonstring = _jsondata;
        else
            jsonstring = ES2.Load<string>("psavedata?tag=json");

        // Replaces the whole save record, discarding any earlier in-memory changes.
        psavedata = LitJson.JsonMapper.ToObject<PlayerSaveData>(jsonstring);

        // Requires SoundManager.Instance to exist when loading.
        SoundManager.Instance.SE = (float)psavedata.VolumeSE;
        SoundManager.Instance.BGM = (float)psavedata.VolumeBGM;

        ResetInstanceVariable();

        // Each load drops the first stocked bonus.
        if (psavedata.PBonusStock.Count > 0)
        	psavedata.PBonusStock.RemoveAt(0);

        // Old or emptied saves get fresh positions, which needs party 0 to have normal pochas.
        if (psavedata.PLastStageData.Count <= 0)
            psavedata.PLastStageData = InitDefaultPosition(12);

        // Scans from the end, removing PresentMovie and PresentNoMovie entries.
        for(int i = psavedata.PBonusStock.Count - 1; i >= 0; i--)
        {
            if (psavedata.PBonusStock[i] == PBonusType.PresentMovie || psavedata.PBonusStock[i] == PBonusType.PresentNoMovie)
                psavedata.PBonusStock.Remove(psavedata.PBonusStock[i]);
        }

        // Adds entries for pochas that are in GlobalDB but missing from the save. Their release
        // state is not set here, so a loaded save keeps its old entries.
        foreach(var pdata in GlobalDB.pochadbdatas)
        {
            if (!psavedata.PPochaData.ContainsKey(pdata.ID))
            {
                var pocha = new PlayerPochaData();
                pocha.NumPocha = 0;
                pocha.IsCheckLibrary = false;
                pocha.IsCheckPShop = false;
                psavedata.PPochaData.Add(pdata.ID, pocha);
            }
        }
    }

    /// <summary>
    /// Builds a fully unlocked save: level equal to the level table length, large currency amounts,
    /// every pocha released and checked, and every help image marked as used.
    /// </summary>
    public void CreateAllOpenSaveData()
    {
        psavedata = new PlayerSaveData();
        psavedata.PlayerLevel = GlobalDB.levelListData.Length;
        psavedata.PlayerExp = 0;
        psavedata.Coin = 100000;
        psavedata.MagicalCandy = 100;
        psavedata.IsSoundBGM = true;
        psavedata.IsSoundSE = true;
        psavedata.VolumeBGM = 1d;
        psavedata.VolumeSE = 1d;
        psavedata.IsHelpMessage = true;
        psavedata.IsPShopUnLock = true;
        psavedata.IsPTSelectUnLock = true;
        psavedata.LastBoostTime = string.Format("{0:hh\\:mm\\:ss}", TimeSpan.Zero);
        psavedata.LastLoginTime = string.Empty;
        ResetInstanceVariable();

        foreach (var shelpimg in GlobalDB.helpImgNames)
        {
            psavedata.UsedTutorialImgl.Add(shelpimg);
        }

        var pp = new PlayerPochaPirty();

        foreach (var data in GlobalDB.pochadbdatas)
        {
            var pocha = new PlayerPochaData();
            pocha.NumPocha = 0;
            pocha.IsCheckLibrary = true;
            pocha.IsCheckPShop = true;
            pocha.IsReleasePocha = true;
            pocha.FirstGetTimePocha = DateTime.UtcNow;
            switch (data.PRARETYPE)
            {
                case PRareType.Normal:
                    if (pp.NormalPochas.Count < GlobalDB.NUMBER_NORMLSLOT)
                        pp.NormalPochas.Add(data.ID);
                    break;
                case PRareType.SP:
                    if (pp.SpPochas.Count < GlobalDB.NUMBER_SPSLOT)
                        pp.SpPochas.Add(data.ID);
                    break;
            }
            psavedata.PPochaData.Add(data.ID, pocha);
        }

        if (psavedata.PPochasPirtys.Count < GlobalDB.NUMBER_PIRTYSLOT && pp != null)
            psavedata.PPochasPirtys.Add(pp);

        psavedata.PLastStageData = InitDefaultPosition(12);

        SaveToJson();
    }

    /// <summary>
    /// Like CreateAllOpenSaveData, but with level 100, starting currency, and release only for the
    /// first 44 pochas in GlobalDB order.
    /// </summary>
    public void Createv1OpenSaveData()
    {
        psavedata = new PlayerSaveData();
        psavedata.PlayerLevel = 100;
        psavedata.PlayerExp = 0;
        psavedata.PlayerToltaExp = 0;
        psavedata.Coin = 100;
        psavedata.MagicalCandy = 0;
        psavedata.IsSoundBGM = true;
        psavedata.IsSoundSE = true;
        psavedata.VolumeBGM = 1d;
        psavedata.VolumeSE = 1d;
        psavedata.IsHelpMessage = true;
        psavedata.IsPShopUnLock = true;
        psavedata.IsPTSelectUnLock = true;
        psavedata.LastBoostTime = string.Format("{0:hh\\:mm\\:ss}", TimeSpan.Zero);
        psavedata.LastLoginTime = string.Empty;
        ResetInstanceVariable();

        foreach (var shelpimg in GlobalDB.helpImgNames)
        {
            psavedata.UsedTutorialImgl.Add(shelpimg);
        }

        var pp = new PlayerPochaPirty();
        int k = 0;

        foreach (var data in GlobalDB.pochadbdatas)
        {
            var pocha = new PlayerPochaData();
            pocha.NumPocha = 0;
            pocha.IsCheckLibrary = true;
            pocha.IsCheckPShop = true;
            // k counts entries in GlobalDB order. Pochas from index 44 on get entries but are not
            // released or placed in the party.
            if (k < 44)
            {
                pocha.IsReleasePocha = true;
                pocha.FirstGetTimePocha = DateTime.UtcNow;
                switch (data.PRARETYPE)
                {
                    case PRareType.Normal:
                        if (pp.NormalPochas.Count < GlobalDB.NUMBER_NORMLSLOT)
                            pp.NormalPochas.Add(data.ID);
                        break;
                    case PRareType.SP:
                        if (pp.SpPochas.Count < GlobalDB.NUMBER_SPSLOT)
                            pp.SpPochas.Add(data.ID);
                        break;
                }
            }

            psavedata.PPochaData.Add(data.ID, pocha);
            k++;
        }

        if (psavedata.PPochasPirtys.Count < GlobalDB.NUMBER_PIRTYSLOT && pp != null)
            psavedata.PPochasPirtys.Add(pp);

        psavedata.PLastStageData = InitDefaultPosition(12);

        SaveToJson();
    }

    // for analytics
    public static void AnalyticsSendLevel()
    {
        // Buckets the level by tens: level 37 gives category "30-39 Level", with label "37".
        var minLevel = (psavedata.PlayerLevel / 10) * 10;
        var maxLevel = minLevel + (9);
        var analyticsCategory = minLevel.ToString() + "-" + maxLevel.ToString() + " Level";

        GoogleAnalyticsV4.instance.LogEvent( new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Level Up")
            .SetEventLabel(psavedata.PlayerLevel.ToString()));
    }

    public static void AnalyticsSendUnLockPocha(string pochaId)
    {
        var analyticsCategory = "Pochadama";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("UnLock Pocha")
            .SetEventLabel(pochaId));
    }

    public static void AnalyticsSendScreenShot()
    {
        var analyticsCategory = "ScreenShot";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Take a screenshot")
            .SetEventValue(1));
    }

    public static void AnalyticsSendSocialShare(string sceneName)
    {
        var analyticsCategory = "Social";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Social Share")
            .SetEventLabel(sceneName)
            .SetEventValue(1));
    }

    public static void AnalyticsSendSaveAuPresent(string imgName)
    {
        var analyticsCategory = "AuPresent";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Save Image")
            .SetEventLabel(imgName)
            .SetEventValue(1));
    }

    public static void AnalyticsSendOpenAuPresent(string imgName)
    {
        var analyticsCategory = "AuPresent";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Open Image")
            .SetEventLabel(imgName));
    }

    public static void AnalyticsSendPochaPT(string pochaId)
    {
        var analyticsCategory = "PTSelect";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Select Pocha")
            .SetEventLabel(pochaId));
    }

    public static void AnalyticsSendMCTrade(string itemName)
    {
        var analyticsCategory = "MCTrade";

        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Billing")
            .SetEventLabel(itemName));
    }

    /// <summary>
    /// Play-time bookkeeping, in seconds of realtimeSinceStartup, shared across pause and resume
    /// callbacks.
    /// </summary>
    private static float currentplaytime = 0;
    private static float currentTotalSuspendTime = 0;
    private static float lastSuspendTime = 0;
    private static float reportedPlaytime = 0;

    public static void AnalyticsSendPlayTime(int pTime)
    {
        var analyticsCategory = "PlayTime";

        // The play time is sent as the event value, truncated to whole seconds by the caller.
        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(analyticsCategory)
            .SetEventAction("Finish Playing")
            .SetEventValue(pTime));
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Each report holds the time since the last report minus suspended time. For example,
            // at 100 s with 20 s suspended and 30 s already reported, it sends 50.
            currentplaytime = Time.realtimeSinceStartup - currentTotalSuspendTime - reportedPlaytime;
            reportedPlaytime += currentplaytime;
            lastSuspendTime = Time.realtimeSinceStartup;
            AnalyticsSendPlayTime((int)currentplaytime);
        }
        else
        {
            // On resume, adds the time spent paused: paused at 100 and resumed at 130 adds 30,
            // which is then subtracted from later reports.
            currentTotalSuspendTime += Time.realtimeSinceStartup - lastSuspendTime;
        }
    }

    public static void AnalyticsSendVideoAdVideo(bool isTouch)
    {
        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory("VideoAd")
            .SetEventAction("Play Video")
            .SetEventLabel(isTouch.ToString()));
    }

    public static void AnalyticsSendVideoAdItem(bool isTouch)
    {
        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory("VideoAd")
            .SetEventAction("Get Item")
            .SetEventLabel(isTouch.ToString()));
    }

}
