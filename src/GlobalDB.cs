/*
 * Holds game-wide tuning values as static readonly fields, plus static lookup tables that the rest
 * of the game reads through the class name. Awake copies the data arrays from the serialized
 * database assets into those tables, so the tables stay null until a GlobalDB instance has
 * awakened. Rate values use a 0 to 100 scale, matching the Random.Range(0, 100) rolls they are
 * compared against. Two static helpers pick a plush's name or description for the current
 * localization language.
 */
using UnityEngine;
using System;


using System.Collections.Generic;
using System.Xml.Serialization;


/// <summary>
/// 主に定数などの管理をやるものにします。
/// 配列なのでコードからアクセスさせる場合、
/// staticのinit()を通してください。
/// </summary>
public class GlobalDB : SingletonMonoBehaviour<GlobalDB>
{
    #region staticパラメータ
    /// <summary>ぽちょることができる回復時間</summary>
    public	readonly	static	float	SHOT_RECOVERYTIME  =0.7f;
    /// <summary>SPレアポチャの抽選レート</summary>
	public	readonly	static	float	SHOT_SPRATE = 5.0f;
    /// <summary>STARTで必要なポイント。</summary>
	public	readonly	static	int	SHOT_POINT = 1;
	/// <summary>
	/// ユーザが設定できる、一度にぽちる事ができる値の数。
	/// STARTで安定に投下できる状態になればここも増やす。
	/// </summary>
	public	readonly	static	int	SHOT_MAXNUMBER = 5;//投げる用の在庫数の最大保持数
	///---------------------------VALUE PIRTY-------------------------------

	public	readonly	static	int	NUMBER_PIRTYSLOT = 1;



	#region パーティータイムで登場するぬいぐるみの数
	/// <summary>パーティーのノーマル枠の数</summary>
	public	readonly	static	int NUMBER_NORMLSLOT = 4;
	/// <summary>パーティーのSP枠の数</summary>
	public	readonly	static	int NUMBER_SPSLOT = 1;
	#endregion

	#region ボーナス
	#region  ダブルタイム
	/// <summary>
	/// The double-time bonus duration, set to 60.
	/// </summary>
	public	readonly	static	float	BONUS_DOUBLETIME_DURATION = 60.0f;
	#endregion
	#region ターゲットシューティング
	/// <summary>
	/// ターゲットシューティングが最大で出現できる回数（ステージ内）
	/// </summary>
	public	readonly	static	int	BONUS_TARGETSHOOT_MAXAPPEARANCE = 5;

	/// <summary>
	/// ターゲットシューティングを何回、ポチったときにランダムにぬいぐるみが表示されるか
	/// </summary>
	public readonly static int BONUS_TARGETSHOOT_MAXHIT = 4;

	/// <summary>
	/// 一度にターゲットシューティングが発動した際に
	/// 何回ぬいぐるみが変更されるか（何回に一回変更されるか）
	/// BONUS_TARGETSHOOT_MAXHITの値の方が
	/// 大きいと404になっても変更されないので
	/// 絶対に逆ならないように
	/// </summary>
	public	readonly	static	int	BONUS_TARGETSHOOT_ONCECHANGEPOCHA = 1;

	/// <summary>
	/// ターゲットシューティングが発動する確率
	/// </summary>
	public	readonly	static	float	BONUS_TARGETSHOOT_GETRATE = 0.7f;

	/// <summary>
	/// ターゲットシューティング報酬の個数
	/// </summary>
	public readonly static int BONUS_TARGETSHOOT_PRESENTNUMBER = 3;

	/// <summary>
	/// ターゲットシューティングが登場するレベルのしきい値
	/// </summary>
	public	readonly	static	int BONUS_TARGETSHOOT_APPEARENCELEVEL = 10;
	#endregion
	#endregion

	#region 魔法のアメ
	#region トレード商品
	/// <summary>ポチコインの対価に必要となる基礎数</summary>
	public readonly static int MCTRADE_ITEM_PCOIN_BASENUMBER = 200;
	/// <summary>ポチコインの商品を購入するために必要な魔法アメの数</summary>
	public	readonly	static	int MCTRADE_ITEM_PCOIN_REQUIREDMC = 10;
	/// <summary>ポチャブーストの継続時間</summary>
	public	readonly	static	TimeSpan MCTRADE_ITEM_PBOOST_TIME = new TimeSpan(0,10,0);
	/// <summary>ポチャブーストの商品を購入するために必要な魔法アメの数</summary>
	public	readonly	static	int MCTRADE_ITEM_PBOOST_REQUIREDMC = 10;
	#endregion
	#endregion

	#region 倍増系
	#region ダブルタイム
	/// <summary>
	/// Multiplies earned points while PlayerData.IsDoubleTime is set; it combines multiplicatively
	/// with the boost factor below.
	/// </summary>
	public	readonly	static	float	MAGNIFICATION_DOUBLETIME  =2;
	#endregion
	#region ポチャるーストの倍率
	/// <summary>
	/// Applied while PlayerData.IsPochaBoost is set; with double time also active, points are
	/// quadrupled.
	/// </summary>
	public	readonly	static	float	MAGNIFICATION_POCHABOOST  = 2;
	#endregion
	#endregion


	///---------------------------VALUE PIRTY-------------------------------
	/// <summary>ノーマルポチャのドロップ率</summary>
	public	readonly	static	float	DROPRATE_NORMAL = 7.0f;
	/// <summary>SPポチャのドロップ率</summary>
	public	readonly	static	float	DROPRATE_SP = 15.0f;
	/// <summary>レアポチャのドロップ率</summary>
	public	readonly	static	float	DROPRATE_RARE = 7.0f;
	/// <summary>パーティータイム時期</summary>
	public	readonly	static	float	DROPRATE_PTNORMAL = 2.0f;
	/// <summary>パーティータイム時期</summary>
	public	readonly	static	float	DROPRATE_PTSP = 4.0f;
	/// <summary>パーティータイム時期</summary>
	public	readonly	static	float	DROPRATE_PTRARE = 2.0f;

	/// <summary>レアポチャもしくはSPポチャ排出制限</summary>
	public	readonly	static	int	DROP_FARCERAREDROP_LIMIT = 50;
	/// <summary>ポチャ商店登場レベル設定</summary>
	public	readonly	static	int	TUTORIAL_UNLOCK_PSHOPLEVEL = 1;
	/// <summary>ログインボーナス、
	/// 最初はボタンが暗記＆選択不可でOpenLevelが
	/// Externalに加算される部分に到達したら見えるように</summary>
	public	readonly	static	int	LOGINBONUS_UNLOCKLEVEL = 2;

	#region ログインボーナス内容
	/// <summary>ログインボーナスの報酬</summary>
	public readonly static List<LoginBonusItem> LOGINBONUS_ITEM_LISTS = new List<LoginBonusItem> () {
        new LoginBonusItem (LoginBonusItemType.MagicalCandy, 1)
	};
	#endregion
	#region 初回ログインボーナスの内容
	/// <summary>初回ログインボーナスの報酬</summary>
    public readonly static List<LoginBonusItem> FIRSTLOGINBONUS_ITEM_LISTS = new List<LoginBonusItem> () {
        new LoginBonusItem (LoginBonusItemType.FirstLogin, 10)
	};
	#endregion

	#region 広告メニュー関連設定値
	/// <summary>広告メニュー出現間隔</summary>
	public	readonly	static	float	ADMOVIE_APPEARANCE_INTERVAL = 60.0f * 3.0f;
	/// <summary>広告メニュー出現時の表示ボタンの表示時間</summary>
	public	readonly	static	float	ADMOVIE_APPEARAMCE_TIME = 30.0f;
	/// <summary>広告動画視聴による報酬の倍数</summary>
	public	readonly	static	int	ADMOVIE_ITEMRATE = 2;

	public readonly 	static string RESERVE_GIFT_3000 = "hshjngupxg";
	public readonly	static string RESERVE_GIFT_5000 = "nefmeksumi";
	#endregion

	/// <summary>
	/// Starts as None; GameManager.Start sets it to Game.
	/// </summary>
	public static CurrentScene currentScene = CurrentScene.None;
	/// <summary>
	/// The two help lists each hold four entries, and each title sits at the same index as its
	/// image name.
	/// </summary>
	public static	List<	string>	helpImgNames = new List<string> () {
		"Help_FirstTouch",
		"Help_PochaShop",
		"Help_PTSelect",
		"Help_PartyTime"
	};
	public static	List<	string>	helpImgTitles = new List<string> () {
		"基本ルール",
		"ぽちゃだまのこうかん",
		"パーティーのへんこう",
		"パーティータイムとは？"
	};

    /// <summary>ぽちょるぬいぐるみのデータベース</summary>
    public	static	PochadbData[] pochadbdatas;
	/// <summary>レベルリスト</summary>
	public	static	LevelListData[] levelListData;
	/// <summary>ボーナスのデータベース</summary>
	public	static	BonusdbData[] bonusdbdatas;
	/// <summary>プレゼントボックスのデータベース</summary>
	public	static	List<PresentBoxItemData[]>	presentBoxItemDatas = new List<PresentBoxItemData[]> ();
	/// <summary>パーティータイムプレゼントボックスのデータベース</summary>
	public	static	List<PresentBoxItemData[]>	ptpBoxItemDatas = new List<PresentBoxItemData[]> ();
	/// <summary>レアポチャ抽選用データベース</summary>
	public	static	RarePochaRateData[]	rarePochadbDatas;
	/// <summary>パーティータイム管理データベース</summary>
	public	static	PirtyTimeTableData[]	pirtyTimeTableDatas;
	/// <summary>パーティータイムネタ抽選用レートデータベース</summary>
	public	static	PirtyTimeBoxRateData[]	pirtyTimeBoxRateDatas;
	/// <summary>ターゲットシューティング用データベース</summary>
	public	static	TargetShootingPresentRateData[]	targetShootingPresentDatas;

	#endregion

	#region 外部ファイル
	/// <summary>ぽちょるぬいぐるみのデータベースをロードする</summary>
	[SerializeField]
	Pochadb	pochadb;
	/// <summary>レベルリストをロードする</summary>
	[SerializeField]
	LevelList	levelData;
	/// <summary>ボーナスのデータベースをロードする</summary>
	[SerializeField]
	Bonusdb	bonusdb;
	/// <summary>プレゼントボックスアイテムのデータベースをロードする</summary>
	[SerializeField]
	PresentBoxItem[]	presentboxitemdb;
	/// <summary>パーティータイムプレゼントボックスアイテムのデータベースをロードする</summary>
	[SerializeField]
	PresentBoxItem[]	ptpboxitemdb;
	/// <summary>レアポチャ抽選用のデータベースをロードする</summary>
	[SerializeField]
	RarePochaRate	rarepocharatedb;
	/// <summary>パーティータイム管理データベースをロードする</summary>
	[SerializeField]
	PirtyTimeTable	pirtyTimeTabledb;
	/// <summary>パーティータイムネタ抽選用レートデータベースをロードする</summary>
	[SerializeField]
	PirtyTimeBoxRate	pirtytimeboxratedb;
	/// <summary>ターゲットシューティング用データベースをロードする</summary>
	[SerializeField]
	TargetShootingPresentRate	targetShootingPresentdb;
	#endregion

	/// <summary>
	/// Unity calls Awake before Start for objects loaded together, so Start methods in the same
	/// scene load can read the tables filled here.
	/// </summary>
	void Awake ()
	{
        //	DBの定義を行います。
		pochadbdatas = this.pochadb.dataArray;
		// Each assignment replaces the earlier array reference, so a later Awake swaps in its own
		// tables.
		levelListData = this.levelData.dataArray;
		bonusdbdatas = this.bonusdb.dataArray;
		// The present-box lists are added to rather than replaced, one array per serialized table
		// in inspector order, so each Awake call appends its tables again.
		foreach (PresentBoxItem boxTable in this.presentboxitemdb) {
			GlobalDB.presentBoxItemDatas.Add (boxTable.dataArray);
		}
		foreach (PresentBoxItem boxTable in this.ptpboxitemdb) {
			GlobalDB.ptpBoxItemDatas.Add (boxTable.dataArray);
		}
		// Order matters here: SelectRarePocha sums the rates in this array's order.
		rarePochadbDatas = this.rarepocharatedb.dataArray;
		pirtyTimeTableDatas = pirtyTimeTabledb.dataArray;
		pirtyTimeBoxRateDatas = pirtytimeboxratedb.dataArray;
		// SelectTargetShootingPresent reads this table, summing rates in array order.
		targetShootingPresentDatas = targetShootingPresentdb.dataArray;
	}

    /// <summary>
	/// ぽちょるぬいぐるみの名前のローカライズ処理
	/// </summary>
	/// <returns>The localize pocha name.</returns>
	/// <param name="srcpdb">Srcpdb.</param>
	public	static	string	GetLocalizePochaName(PochadbData	srcpdb)
	{
		// Matches on the language enum's name as a string; only Japanese and English have their
		// own cases.
		switch (AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.CurrentLanguage.
            ToString()) {
			case "Japanese":
			return	srcpdb.Name_jp;
			case "English":
			return	srcpdb.Name_en;
		}

		// Any other language falls back to the English name.
		return	srcpdb.Name_en;
	}
    /// <summary>
    /// ぽちょるぬいぐるみの説明文のローカライズ処理
    /// </summary>
    /// <returns>The localize pocha description.</returns>
    /// <param name="srcpdb">Srcpdb.</param>
    public static	string	GetLocalizePochaDescription(PochadbData	srcpdb) {
		switch (AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.CurrentLanguage.ToString()) {
			case "Japanese":
			return	srcpdb.Description_jp;
			case "English":
			return	srcpdb.Description_en;
		}

		// Descriptions use the same English fallback for any other language.
		return	srcpdb.Description_en;
	}
}
