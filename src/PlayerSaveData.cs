/*
 * Serializable player record: level and experience, coin and candy, sound and push settings,
 * unlock flags, times kept as strings, per-pocha records keyed by pocha ID, party formations,
 * last-stage placements, tutorial flags and NCMB object IDs. Nearly every member is a plain
 * get/set pair; the logic lies in GetTotalDropPochadama and in the NumPocha setter, which unlocks
 * a pocha and stamps its first-get time the first time its count goes above zero. PlayerPochaPirty
 * holds slot-ordered ID lists that the formation screen edits in place, and Vec3 keeps stage
 * placements as three doubles.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collections start empty and counters start at zero, so a new record has no parties or pocha
/// entries until they are added.
/// </summary>
[System.Serializable]
public class PlayerSaveData
{
	#region フィールド

	#region プライベート変数

	//初期化をしてあるかどうか
	private		bool	isDataInitialize								=	false;

	//プレイヤーのレベル
	private		int		playerlevel										=	0;

	//プレイヤーの経験値
	private		int		playerexp										=	0;

	//プレイヤーの総合経験値
	private		int		playertotalexp									=	0;

	//プレイヤーの所持通貨量
	private		int		coin											=	0;

	//プレイヤーの所持魔法のアメ値
	private		int		magicalCandy									=	0;

	//プレイヤーの名前
	private		string	pname;

	//ゲーム中に流れるヘルプメッセージを見るかどうか
	private		bool	isHelpMessage;

	//サウンド設定
	private		bool	isSoundSE;
	private		bool	isSoundBGM;
	private		double	volumeSE;
	private		double	volumeBGM;

	//ローカルプッシュ
	private		bool	isLocalPush;

	//ポチャブーストの終了時間
	private		string	lastBoostTime;

	//最終ログイン日時
	private		string	lastLoginTime;

	//最終プレイステージID
	private		string	lastPlayStageID;

	//ポチャショップのアンロック状態
	private		bool	isPShopUnLock									=	false;

	//ポチャ編成画面のアンロック状態
	private		bool	isPTSelectUnLock								=	false;

	#endregion

	#region プロパティー

	//初期化をしてあるかどうかのプロパティー
	public bool IsDataInitialize {
		get { return isDataInitialize; }
		set { isDataInitialize = value; }
	}

	//プレイヤーのレベル
	public int PlayerLevel {
		get { return playerlevel; }
		set { playerlevel = value; }
	}

	//プレイヤーの経験値
	public int PlayerExp{
		get { return playerexp; }
		set { playerexp = value; }
	}

	//プレイヤーの総合経験値
	public int PlayerToltaExp{
		get { return playertotalexp; }
		set { playertotalexp = value; }
	}

	//プレイヤーの所持通貨量
	public int Coin {
		get { return coin; }
		set { coin = value; }
	}

	//プレイヤーの所持魔法のアメ値
	public int MagicalCandy {
		get { return magicalCandy; }
		set { magicalCandy = value; }
	}

	//プレイヤーの名前
	public string PName {
		get { return pname; }
		set { pname = value; }
	}

	//ゲーム中に流れるヘルプメッセージを見るかどうか
	public bool IsHelpMessage{
		get { return isHelpMessage; }
		set { isHelpMessage = value; }
	}

	//サウンド設定
	public bool IsSoundSE{
		get { return isSoundSE; }
		set { isSoundSE = value; }
	}
	public bool IsSoundBGM{
		get { return isSoundBGM; }
		set { isSoundBGM = value; }
	}
	public double VolumeSE{
		get { return volumeSE; }
		set { volumeSE = value; }
	}
	public double VolumeBGM{
		get { return volumeBGM; }
		set { volumeBGM = value; }
	}

	//ローカルプッシュ
	public bool IsLocalPush{
		get { return isLocalPush; }
		set { isLocalPush = value; }
	}

	#endregion

	#region プライベート変数

	//プレイヤーのポチャ情報(ずかん用の情報)
	private		Dictionary<string,PlayerPochaData>		ppochadata							=	new Dictionary<string, PlayerPochaData>();

	//ポチャブースト用のストック
	private		List<PBonusType>						pBonusStock							=	new List<PBonusType> ();

	//プレイヤーのポチャ編成
	private		List<PlayerPochaPirty>					pPochaPirtys						=	new List<PlayerPochaPirty>();

	//最終プレイステージの情報
	private		List<LastPlayStageData>					pLastStageData						=	new List<LastPlayStageData> ();

	//一回でも読んだことのあるヘルプ画像
	private		List<string>							usedTutorialImg						=	new List<string>();

	//遊び方見た or 良く分からないを押したかどうかのフラグ
	private		Dictionary<string,bool>					dicTutorial							= 	new Dictionary<string, bool>();

	//NCMBのアカウント情報 キーが 'id'と'key'の形で入る
	private		Dictionary<string,string>				ncmbAccountData						=	new Dictionary<string, string>();

	//ランキングを保存する時にNCMBから交付されるオブジェクトID
	private		string									ncmbRankingObjectID					=	string.Empty;

	//プレイヤーの復旧セーブデータを保存する時にNCMBから交付されるオブジェクトID
	private		string									ncmbPlayerSaveDataObjectID			=	string.Empty;

	//交換所で取得済みかどうかのフラグ
	private		Dictionary<string,bool>					usedExItemID						= new Dictionary<string, bool>();

	#endregion

	#region プロパティー

	//プレイヤーのポチャ情報(ずかん用の情報)のプロパティー
	public Dictionary<string,PlayerPochaData> PPochaData{
		// Keyed by pocha ID, the same string the party lists store and the icon paths are built
		// from.
		get{ return ppochadata; }
		set{ ppochadata = value; }
	}

	/// <summary>
	/// Sums NumPocha over all entries; an empty dictionary gives 0, and LINQ's int Sum throws
	/// OverflowException if the total passes int.MaxValue.
	/// </summary>
	public int GetTotalDropPochadama(){
		return ppochadata.Sum (d => d.Value.NumPocha);
	}

	//ポチャブースト用のストック
	public List<PBonusType> PBonusStock{
		get { return pBonusStock; }
		set { pBonusStock = value; }
	}

	//プレイヤーのポチャ編成のプロパティー
	public List<PlayerPochaPirty> PPochasPirtys{
		// The formation screens read and write only element 0, and the list starts empty, so a
		// party must be added before they open.
		get{ return pPochaPirtys; }
		set{ pPochaPirtys = value; }
	}

	//最終プレイステージの情報
	public List<LastPlayStageData> PLastStageData{
		get{ return pLastStageData; }
		set{ pLastStageData = value; }
	}

	public string LastBoostTime{
		get { return lastBoostTime; }
		set { lastBoostTime = value; }
	}

	//最終ログイン日時
	public string LastLoginTime{
		get { return lastLoginTime; }
		set { lastLoginTime = value; }
	}

	//最終プレイステージID
	public string LastPlayStageID{
		get { return lastPlayStageID; }
		set { lastPlayStageID = value; }
	}
	//ポチャショップのアンロック状態
	public bool IsPShopUnLock{
		get { return isPShopUnLock; }
		set { isPShopUnLock = value; }
	}

	//ポチャ編成画面のアンロック状態
	public bool IsPTSelectUnLock{
		get { return isPTSelectUnLock; }
		set { isPTSelectUnLock = value; }
	}



	//一回でも読んだことのあるヘルプ画像
	public List<string> UsedTutorialImgl{
		get { return usedTutorialImg; }
		set{ usedTutorialImg = value; }
	}

	/// <summary>
	/// Maps a tutorial key to its flag; keys are not checked here.
	/// </summary>
	public Dictionary<string,bool> DicTutorial{
		get { return dicTutorial; }
		set{ dicTutorial = value; }
	}
	//NCMBのアカウント情報 キーが 'id'と'key'の形で入る
	public Dictionary<string,string> NcmbAccountData{
		get { return ncmbAccountData; }
		set { ncmbAccountData = value; }
	}

	//ランキングを保存する時にNCMBから交付されるオブジェクトID
	public string NcmbRankingObjectID{
		get { return ncmbRankingObjectID; }
		set { ncmbRankingObjectID = value; }
	}

	//プレイヤーの復旧セーブデータ(PlayerSaveData)を保存する時にNCMBから交付されるオブジェクトID
	public string NcmbPlayerSaveDataObjectID{
		get { return ncmbPlayerSaveDataObjectID; }
		set { ncmbPlayerSaveDataObjectID = value; }
	}

	//交換所で取得済みかどうかのフラグ
	public Dictionary<string,bool> UsedExItemID{
		get { return usedExItemID; }
		set { usedExItemID = value; }
	}
	#endregion

	#endregion


}

//プレイヤーのポチャ編成クラス
public class PlayerPochaPirty{
	//ノーマルモブポチャのデータを保存するリスト
	private		List<string>					normalPochas				=	new List<string>();
	//SPモブポチャのデータを保存するリスト
	private		List<string>					spPochas					=	new List<string>();


	/// <summary>
	/// Entries are pocha IDs in slot order: slot number n uses index n - 1, and the formation
	/// screen handles four normal slots and one SP slot.
	/// </summary>
	public List<string> NormalPochas{
		get{ return normalPochas; }
		set{ normalPochas = value; }
	}

	public List<string> SpPochas{
		get{ return spPochas; }
		set{ spPochas = value; }
	}
}

//プレイヤーのポチャ固有データクラス
public class PlayerPochaData{

	private		bool					isReleasePocha					=	false;		//ポチャのロック解除がどうか
	private		int						numPocha						=	0;			//そのポチャのドロップ数
	/// <summary>
	/// new DateTime() is DateTime.MinValue, so a pocha released without going through NumPocha
	/// keeps that value and sorts first by first-get time.
	/// </summary>
	private		DateTime				firstGetTimePocha				=	new DateTime();//入手した最初の時間
	private		bool					isCheckLibrary					=	false;		//ずかんで確認したかどうか
	private		bool					isCheckPShop					=	false;		//ポチャショップで確認したかどうか


	public bool IsReleasePocha{
		get { return isReleasePocha; }
		set { isReleasePocha = value; }
	}

	public int NumPocha{
		get { return numPocha; }
		// Example: a locked entry set to 3 becomes released with FirstGetTimePocha set to the
		// current UTC time; a later set to 5 or to 0 keeps both. A value of 0 or less leaves a
		// locked entry locked. A loader that assigns FirstGetTimePocha after NumPocha replaces the
		// stamp with the loaded time.
		set {
			if (value > 0 && IsReleasePocha == false) {		//新規入手ポチャだったら
				IsReleasePocha = true;						//解除フラグを認証する
				FirstGetTimePocha = DateTime.UtcNow;		//入手状態を変更
			}
			numPocha = value;
		}
	}

	//入手した最初の時間
	public DateTime FirstGetTimePocha{
		get { return firstGetTimePocha; }
		set { firstGetTimePocha = value; }
	}
	//ずかんを見た場合にtrueになる
	public bool IsCheckLibrary{
		get{ return isCheckLibrary; }
		set{ isCheckLibrary = value; }
	}
	//ポチャショップを見た場合にtrueになる
	public bool IsCheckPShop{
		get{ return isCheckPShop; }
		set{ isCheckPShop = value; }
	}
}

//最終プレイステージの固有データクラス
public class LastPlayStageData{
	/// <summary>
	/// Each entry pairs a pocha ID with its position and rotation as Vec3 values.
	/// </summary>
	private	 			Vec3			pos;						//ポチャの位置
	private				Vec3			rot;						//ポチャの回転
	private				string			pochaID;					//ポチャのID

	public Vec3 Pos{
		get{ return  pos; }
		set{ pos =  value; }
	}

	public Vec3 Rot{
		get{ return  rot; }
		set{ rot =  value; }
	}

	public string PochaID{
		get{ return  pochaID; }
		set{ pochaID =  value; }
	}
}

public struct Vec3{
	/// <summary>
	/// Holds positions and rotations as three doubles; default(Vec3) is zero on every axis.
	/// </summary>
	public Vec3(double x,double y,double z){
		this.X = x;
		this.Y = y;
		this.Z = z;
	}
	public double X{get;set;}
	public double Y{get;set;}
	public double Z{get;set;}
}
