/*
 * Runs the main play scene, where a tap is turned into a launch position and fires a randomly
 * chosen plush from the first party. Each shot uses one stocked shot and some coin. Two coroutines
 * started in Start loop with no exit: one refills the shot stock over time, and the other drops
 * queued plushes from PlayerData.DropStockList into the field. Three collision callbacks send
 * landed plushes to scoring: the catcher area pays double points, rolls bonuses and queues drops
 * through DropInPocha, the point area pays plain points, and the outside area only discards the
 * plush. Plushes still on screen are saved on pause or quit and recreated by LoadStageData at the
 * next Start.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

/// <summary>
/// The shot stock starts at 4 and StockTimer refills it up to GlobalDB.SHOT_MAXNUMBER;
/// currentStockTime is the seconds gathered toward the next refill, and isTimeActive remembers
/// whether time was running when SavePlayerData froze it.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>ポチャるの在庫数</summary>
	private int pocha_curretstock = 4;
	/// <summary>ポチャるの回復時間</summary>
	private float currentStockTime;
	/// <summary>在庫数の描画のスクリプト</summary>
	[SerializeField]
	private UIPochaStock uiPochaStock;
	/// <summary>エフェクトレイヤー</summary>
	[SerializeField]
	private Transform effectsLayer;
	/// <summary>
	/// ぽちょぬいぐるみが入った時のアクション
	/// </summary>
	[SerializeField]
	private CollisionEnterCallback pointAreaCallback;
	/// <summary>
	/// ぽちょぬいぐるみがキャッチャーエリアに入った時のアクション
	/// </summary>
	[SerializeField]
	private CollisionEnterCallback catcherAreaCallback;
	/// <summary>
	/// ぽちょぬいぐるみがエリア外に落ちた時のアクション
	/// </summary>
	[SerializeField]
	private CollisionEnterCallback outSideAreaCallback;
	/// <summary>ポチャのグループ</summary>
	[SerializeField]
	private Transform pochagroups;
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GameManager"/> is touchable.
	/// guiというよりは、タッチ操作全体に影響かかるので
	/// プロパティとして設定します
	/// </summary>
	/// <value><c>true</c> if is touchable; otherwise, <c>false</c>.</value>
	public bool IsTouchable
    {
        get { return this.isTouchable; }
        set { this.isTouchable = value; }
    }
    /// <summary>
    /// 在庫数の表示用色球グループ
    /// 有効／無効を切り替えるのに使います
    /// </summary>
    [SerializeField]
    private CanvasGroup uiPochaStockGroup;
	/// <summary>
	/// 上メニューの表示用グループ
	/// 有効／無効を切り替えるのに使います。
	/// </summary>
	[SerializeField]
    private CanvasGroup uiMenuGroup;
	/// <summary>
	/// タッチ不可能エリアオブジェクト
	/// タッチ不可能時に、ここに配置するオブジェクトを有効化して
	/// タッチ不可能な空間を作ります
	/// </summary>
	[SerializeField]
    private GameObject uiTouchArea;
    /// <summary>
    /// タッチ操作が可能かどうか
    /// 主にポップアップによって、ぽちょぬいぐるみが動いている場合の操作不可処理に使います
    /// </summary>
    private bool isTouchable = true;
	/// <summary>
	/// 時間が動いているかいないか
	/// </summary>
	private bool isTimeActive = true;

	// Use this for initialization
	void Start ()
	{
		// Listeners are added once here; each area passes the plush GameObject that entered it to
		// the matching handler below.
		GlobalDB.currentScene = CurrentScene.Game;
		this.pointAreaCallback.collisionEnterEvent.AddListener (this.PointAreaEvent);
		this.catcherAreaCallback.collisionEnterEvent.AddListener (this.CatcherAreaEvent);
		this.outSideAreaCallback.collisionEnterEvent.AddListener (this.OutSideAreaEvent);
		//コルーチンでループ回します
		StartCoroutine (this.StockTimer ());
		// Both coroutines loop forever, so they run for as long as this component is enabled and
		// alive.
		StartCoroutine (this.DropPochaTimer ());
		// Recreates the plushes that SavePlayerData stored when the scene was last left.
		this.LoadStageData ();
		// Sends one analytics event per plush ID in the first party, normal slots first and then
		// special slots.
		List<string> pcs = PlayerData.psavedata.PPochasPirtys [0].NormalPochas;
		foreach (string pc in pcs) {
			PlayerData.AnalyticsSendPochaPT (pc);
		}
		List<string> pochas = PlayerData.psavedata.PPochasPirtys[0].SpPochas;
		foreach (string pocha in pochas) {
			PlayerData.AnalyticsSendPochaPT (pocha);
		}

        // QuickRankingが利用可能で、かつ認証済みになっているなら、ポチャ獲得数をスコアに登録する
        if (QuickRanking.Instance.CheckNCMBValid()) {
            // Saves the player's total dropped count as the ranking score, but only when the NCMB
            // check passes.
            QuickRanking.Instance.SaveRanking(
                PlayerData.psavedata.PName,
                PlayerData.psavedata.GetTotalDropPochadama(),
                PlayerData.psavedata.NcmbRankingObjectID
            );
        }
	}

	/// <summary>
	/// 在庫ポチャるの回復処理
	/// </summary>
	private IEnumerator StockTimer ()
	{
		while (true) {

			// The timer only counts while the stock is below the maximum; at the maximum it is
			// held at zero, so a refill cannot fire the moment a shot is spent.
			if (GlobalDB.SHOT_MAXNUMBER > this.pocha_curretstock) {
				// Time.deltaTime scales with Time.timeScale, so no refill builds up while
				// SavePlayerData has time stopped.
				this.currentStockTime += Time.deltaTime;
				// With SHOT_RECOVERYTIME at 0.7, refilling from 0 to the maximum of 5 takes about
				// 3.5 seconds of running time.
				if (this.currentStockTime >= GlobalDB.SHOT_RECOVERYTIME) {
					this.pocha_curretstock++;
					this.currentStockTime = 0f;
					this.uiPochaStock.ChangeVisiblePocha (this.pocha_curretstock);
				}
			} else {
				this.currentStockTime = 0f;
			}
			// Yielding 0 resumes the loop on the next frame, so the timer advances once per frame.
			yield return 0;
		}
	}

	/// <summary>
	/// ドロップ機能
	/// </summary>
	private IEnumerator DropPochaTimer ()
	{
		while (true) {
			// At most one queued plush is released per pass, taken from the front of the list, so
			// queued drops arrive in order at half-second intervals.
			if (PlayerData.DropStockList.Count () > 0) {
				// The spawn point has a random x between -3 and 3 at a fixed height of 13 and
				// depth of 12.
				Vector3 vec = new Vector3 (Random.Range (-3f, 3f), 13, 12);
				GameObject obj = CreateSelectPocha (PlayerData.DropStockList [0]);
				obj.GetComponent<Pocha> ().SetAutoFlying ();
				obj.transform.position = vec;
				// The entry is removed only after its plush exists, so the list works as a
				// first-in, first-out queue.
				PlayerData.DropStockList.RemoveAt (0);
			}
			// WaitForSeconds uses scaled time, so no drops arrive while timeScale is 0.
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// タッチイベント、渡された引数をもとにキャストして
	/// 標準外部座標を求めます
	/// GUIイベントから使用します
	/// </summary>
	/// <param name="arg">タッチイベント引数のBaseEventData</param>
	public void OnTouch (BaseEventData arg)
	{
		// Records that a touch happened, for the help message system.
		HelpMessageManager.TriggerTouch = true;
		// The cast gives null for any event data other than PointerEventData, and the next line
		// would then throw.
		PointerEventData pointdata = arg as PointerEventData;
		//タップ位置を取り出す
		float posP = pointdata.position.x / Screen.width;

		//指定のポジションにポチャを発射
		float posX = posP * 4f - 2f;
		// Screen x maps linearly onto a launch x from -2 to 2: a tap at a quarter of the screen
		// width gives 0.25 * 4 - 2 = -1, and the centre gives 0.
		ShotPocha (posX);
	}

	/// <summary>
	/// ぽちょるぬいぐるみを発射するイベント
	/// </summary>
	/// <param name="posX">Position x.</param>
	public void ShotPocha (float posX)
	{
		//	モーションは使いません
		if (this.pocha_curretstock > 0) {
			// The coin cost is charged only when a shot is in stock; with an empty stock a tap
			// fires nothing and costs nothing.
			PlayerData.psavedata.Coin -= GlobalDB.SHOT_POINT;
			float rotX = posX;
			GameObject createPocha;
			float res = Random.Range (0.0f, 100.0f);
			// A roll from 0 to 100 at or below SHOT_SPRATE (5) picks a special plush, so about 5
			// percent of shots are special.
			if (res <= GlobalDB.SHOT_SPRATE) {
				//スペシャルポチャ
				int ranPocha = Random.Range (0, GlobalDB.NUMBER_SPSLOT);
				// Integer Random.Range excludes its upper bound, so with NUMBER_SPSLOT at 1 this
				// index is always 0; the normal branch picks from 0 to 3 across four slots.
				createPocha = this.CreateSelectPocha (PlayerData.psavedata.PPochasPirtys [0].SpPochas [ranPocha]);
			} else {
				//ノーマルポチョ
				int ranPocha = Random.Range (0, GlobalDB.NUMBER_NORMLSLOT);
				createPocha = this.CreateSelectPocha (PlayerData.psavedata.PPochasPirtys [0].NormalPochas [ranPocha]);
			}
			Vector3 launchVector;
			//  Mathf.Sin(角度ラジアン) * 距離とすればy軸方向の移動量、Mathf.Cos(角度ラジアン) * 距離とすればz軸方向の移動量
			float rad = 50 * Mathf.Deg2Rad;
			// The 0.1 length is cancelled by the normalize below; only the 50 degree angle
			// matters.
			float y = Mathf.Sin (rad) * 0.1f;
			//50度方向のy軸方向の移動量、cos(rad)を求める
			float z = Mathf.Cos (rad) * 0.1f;
			// After normalizing and scaling by 20, the launch velocity is about (0, 15.32, 12.86),
			// since sin 50° ≈ 0.766 and cos 50° ≈ 0.643.
			launchVector = new Vector3 (0.0f, y, z);

			// 方向ベクトルと大きさを求める
			Vector3 direction = Vector3.Normalize (launchVector) * 20;

			createPocha.GetComponent<Pocha> ().SetFlying ();
			createPocha.transform.position = new Vector3 (posX, -1.71f, -16.33f);
			// VelocityChange applies the change directly and ignores the plush's mass, so every
			// plush leaves at the same speed.
			createPocha.GetComponent<Rigidbody> ().AddForce (direction, ForceMode.VelocityChange);
			//在庫数を減らす
			this.pocha_curretstock--;
			//ストック回復しているかもしれないので0に更新しておきます
			this.currentStockTime = 0f;
			this.uiPochaStock.ChangeVisiblePocha (this.pocha_curretstock);
		}
	}

	/// <summary>
	/// レアドロップ機能
	/// </summary>
	public	void	DropInPocha(float rareRate)
	{
		float rareThreshold = rareRate;
		Vector3 vec = new Vector3 (Random.Range (-3f, 3f), 13, 12);
		float res = UnityEngine.Random.Range (0, 100.0f);

		// Once NoRarePochaCounter reaches DROP_FARCERAREDROP_LIMIT (50), the threshold rises to
		// 101, above any roll from 0 to 100. This forces the rare branch and restarts the counter
		// at 0.
		if (PlayerData.NoRarePochaCounter >= GlobalDB.DROP_FARCERAREDROP_LIMIT) {
			rareThreshold = 101;
			PlayerData.NoRarePochaCounter = 0;
		} 

		// A roll above the threshold gives a common drop: with a rareRate of 7, rolls above 7 take
		// this branch, about 93 percent of calls.
		if (res > rareThreshold) {
			// Candidates are non-rare plushes the player has released, sorted by library number;
			// if there are none, the index pick below throws.
			var dropPochas = (from p in GlobalDB.pochadbdatas
				where p.PRARETYPE != PRareType.Rare
				where PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha
                select p)
                .OrderBy (p => p.Lib_no)
                .ToArray ();
						
			// The chosen ID only joins DropStockList; DropPochaTimer spawns it later.
			PlayerData.DropStockList.Add(dropPochas[Random.Range(0, dropPochas.Count())].ID);
		} else {
			string rareID = SelectRarePocha ();
			// SelectRarePocha returns null when no rare plush passes its level check, and then
			// nothing is queued.
			if (rareID != null) {
				PlayerData.DropStockList.Add (rareID);
			}
		}
	}

	/// <summary>
	/// ぽちょるぬいぐるみのlibraly番号を返す
	/// </summary>
	public string SelectRarePocha ()
	{
		// 先ほど抽選した数値がどの排出対象レアリティの範囲に入るか精査する
		float lottery = 0.0f;
		// Rates are added into a running sum, and the roll takes the first entry whose sum reaches
		// it. For example, with rates 30, 50 and 20, a roll of 65 passes the first entry at 30 and
		// stops on the second at 80. First throws if a rate's ID has no database row.
		float lotres = Random.Range (0.0f, 100.0f);
		foreach (RarePochaRateData rpRate in GlobalDB.rarePochadbDatas) {
			// rateの総和を自身のrateに足し算する
			lottery += rpRate.Rate;
			// 抽選結果が自身のrateに収まっているかのチェック
			if (lotres <= lottery) {
				// レアリティタイプに対応したデータを取得する
				PochadbData pdat = GlobalDB.pochadbdatas.First (p => p.ID == rpRate.ID);
				// レベル条件を満たしているか
				if (pdat.Open_pram1 <= PlayerData.psavedata.PlayerLevel) {
					// If an entry needs a higher level than the player has, the loop goes on.
					// Because the sum only grows, every later entry also covers the roll, so the
					// first later entry the player qualifies for is returned.
					return rpRate.ID;
				}
			}
		}
		// Returns null when no covering entry meets the level, or when the roll is above the total
		// of all rates.
		return null;
	}

	/// <summary>
	/// ターゲットシューティング用に出す
	/// ぽちょるぬいぐるみのライブラリ番号を返す
	/// </summary>
	/// <returns>The target shooting present pocha.</returns>
	public string SelectTargetShootingPresent ()
	{
		// 先ほど抽選した数値がどの排出対象レアリティの範囲に入るか精査する
		float lottery = 0.0f;
		// Uses the same cumulative draw as SelectRarePocha, over the target-shooting table, with
		// the same level fallthrough and the same null result.
		float lotres = Random.Range (0.0f, 100.0f);
		foreach (TargetShootingPresentRateData tpRate in GlobalDB.targetShootingPresentDatas) {
			// rateの総和を自身のrateに足し算する
			lottery += tpRate.Rate;
			// 抽選結果が自身のrateに収まっているかのチェック
			if (lotres <= lottery) {
				// レアリティタイプに対応したデータを取得する
				PochadbData pdat = GlobalDB.pochadbdatas.First (p => p.ID == tpRate.ID);
				// レベル条件を満たしているか
				if (pdat.Open_pram1 <= PlayerData.psavedata.PlayerLevel) {
					return tpRate.ID;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Create時に既存のもの、発射したGameObject型を返す。
	/// ここでのみ生成します。
	/// </summary>
	/// <returns>The select pocha.</returns>
	/// <param name="id">Identifier.</param>
	public GameObject CreateSelectPocha (string id)
	{
		// First throws InvalidOperationException when no database row has this ID, before anything
		// is instantiated.
		PochadbData dataRow = GlobalDB.pochadbdatas.First (p => p.ID == id);

		// The prefab is loaded from a Resources path built from the ID, so each database ID needs
		// a prefab of the same name under Pochas.
		GameObject createPocha = (GameObject)Instantiate (Resources.Load ("Pochas/" + id));
		createPocha.GetComponent<Pocha> ().Pochadata = dataRow;
		createPocha.name = id;
		//　ぽちょるぬいぐるみのグループにGameObjectの親を移動
		createPocha.transform.SetParent (pochagroups, false);
		// Every plush made here is parented under pochagroups, which is the set SavePlayerData
		// walks. Passing false to SetParent keeps the local transform values.
		return createPocha;
	}

	/// <summary>
	/// 帰り口エリアに入ったとき
	/// </summary>
	/// <param name="srcObj">Source object.</param>
	public void CatcherAreaEvent (GameObject srcObj)
	{
		//送られたゲームオブジェクトからPointなどのデータを持ってくる
		int point = srcObj.GetComponent<Pocha> ().Pochadata.Point;
		//ポチるん図鑑に追加しておく
		PlayerData.psavedata.PPochaData [srcObj.GetComponent<Pocha> ().Pochadata.ID].NumPocha++;
		//スケールサイズを戻す
		srcObj.gameObject.GetComponent<Pocha> ().DropInAction ();

		//プレイヤーのお金を操作。ポイントデータからよみこんだデータでポイントを計算する
		GetPoint (point * 2);
		// A plush with a bonus type adds that bonus to the saved bonus stock and spawns a
		// BonusEffect that shows it.
		if (srcObj.GetComponent<Pocha> ().Pochadata.PBONUSTYPE != PBonusType.None) {
			PlayerData.psavedata.PBonusStock.Add (srcObj.GetComponent<Pocha> ().Pochadata.PBONUSTYPE);
			GameObject obj = (GameObject)Instantiate (Resources.Load ("Effects/BonusEffect"));
			obj.transform.SetParent (this.effectsLayer, false);
			obj.GetComponent<BonusEffect> ().SetBonusType (srcObj.GetComponent<Pocha> ().Pochadata.PBONUSTYPE);
		}
		// ラッキーパーティーチケットをゲットする機能
		// ラッキーパーティータイム中はゲットしない
		if (!PlayerData.IsPirtyTime) {
			// Counts catches since the last forced rare; DropInPocha forces a rare once this count
			// reaches the limit.
			PlayerData.NoRarePochaCounter++;
		}
		//ドロップポチャを追加している気がする
		for (int i = 0; i < srcObj.gameObject.GetComponent<Pocha> ().Pochadata.Droppocha; i++) {
			// Each catch makes Droppocha drop attempts. The rate depends on the caught plush's
			// rarity and on whether party time is on; for example, a normal plush outside party
			// time rolls at DROPRATE_NORMAL (7).
			switch (srcObj.GetComponent<Pocha> ().Pochadata.PRARETYPE) {
			case PRareType.SP:
				if (PlayerData.IsPirtyTime) {
					DropInPocha (GlobalDB.DROPRATE_PTSP);
				} else {
					DropInPocha (GlobalDB.DROPRATE_SP);
				}
				break;
			case PRareType.Rare:
				if (PlayerData.IsPirtyTime) {
					DropInPocha (GlobalDB.DROPRATE_PTRARE);
				} else {
					DropInPocha (GlobalDB.DROPRATE_RARE);
				}
				break;
			default:
				if (PlayerData.IsPirtyTime) {
					DropInPocha (GlobalDB.DROPRATE_PTNORMAL);
				} else {
					DropInPocha (GlobalDB.DROPRATE_NORMAL);
				}
				break;
			}
		}
		// From BONUS_TARGETSHOOT_APPEARENCELEVEL (10) upward, and only if none is already stocked,
		// a roll at or below 0.7 out of 100 adds one target-shooting bonus.
		if (PlayerData.psavedata.PlayerLevel >= GlobalDB.BONUS_TARGETSHOOT_APPEARENCELEVEL) {
			if (!PlayerData.psavedata.PBonusStock.Contains (PBonusType.TargetShooting)) {
				float res = Random.Range (0.0f, 100.0f);
				if (res <= GlobalDB.BONUS_TARGETSHOOT_GETRATE) {
					PlayerData.psavedata.PBonusStock.Add (PBonusType.TargetShooting);
				}
			}
		}
		//受け取ったオブジェクトのパスを指定して削除
		Destroy (srcObj, 0.5f);
	}

	/// <summary>
	/// ぽちょるぬいぐるみが入り口エリアに当たったとき呼ばれます
	/// </summary>
	/// <param name="srcObj">Source object.</param>
	public void PointAreaEvent (GameObject srcObj)
	{
		//送られたゲームオブジェクトからPointなどのデータを持ってくる
		int point = srcObj.GetComponent<Pocha> ().Pochadata.Point;
		//ポチるん図鑑に追加しておく
		PlayerData.psavedata.PPochaData [srcObj.GetComponent<Pocha> ().Pochadata.ID].NumPocha++;
		// Pays the plain point value, half of what the catcher area pays, and destroys the plush
		// at once without drop rolls or bonuses.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot (AudioKey.SE_DropInNet);
		GetPoint (point);
		//受け取ったオブジェクトのパスを指定して削除
		Destroy (srcObj);
	}

	/// <summary>
	/// ぽちょるぬいぐるみが割と変なとろこに入った時の処理です
	/// </summary>
	/// <param name="srcObj">Source object.</param>
	public void OutSideAreaEvent (GameObject srcObj)
	{
		// Plushes landing here earn nothing and are not counted in the collection.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot (AudioKey.SE_DropInWater);
		Destroy (srcObj);
	}

	/// <summary>
	/// 得たポイント
	/// </summary>
	/// <param name="srcPoint">Source point.</param>
	public void GetPoint (int srcPoint)
	{
		//コイン倍率計算の場所に移行
		int point = GetPointCalculation (srcPoint);
		//コインとしてセーブデータにポイントを増加させます
		PlayerData.psavedata.Coin += point;
		//プレイヤーの経験値を増加
		PlayerData.psavedata.PlayerExp += point;
		// The same multiplied amount goes to coin, current experience and total experience.
		PlayerData.psavedata.PlayerToltaExp += point;
		//エフェクトオブジェクトを作ります
		GameObject coineffectitem = (GameObject)Instantiate (Resources.Load ("Effects/CoinEffect"));
		// The coin effect is placed under effectsLayer and shows the multiplied amount.
		coineffectitem.transform.SetParent (this.effectsLayer, false);
		//出来たオブジェクトにどんな風に振舞ってもらうか命令する場所
		coineffectitem.GetComponent<CoinEffect> ().SetPoint (point);
	}

	/// <summary>
	/// 倍率計算を処理
	/// ※セルラン版のみ取り出す
	/// </summary>
	/// <returns>The point calculation.</returns>
	/// <param name="point">Point.</param>
	public int GetPointCalculation (int point)
	{
		int p = point;
		float magnification = 1;

		//期限付きの倍増処理を行う。
		if (PlayerData.IsDoubleTime) {
			// Multipliers stack: with both double time and boost active, 10 points become 10 * 2 *
			// 2 = 40.
			magnification *= GlobalDB.MAGNIFICATION_DOUBLETIME;
		}
		if (PlayerData.IsPochaBoost) {
			magnification *= GlobalDB.MAGNIFICATION_POCHABOOST;
		}

		// The cast truncates any fraction after multiplying.
		p = (int)(p * magnification);

		return p;
	}

	public void MainUITouchable (bool isTouch)
	{
		//このスクリプト
		IsTouchable = isTouch;
		// The touch area's active state and the raycast blocking of both canvas groups follow the
		// same flag, so one call switches them all together.
		uiTouchArea.SetActive(IsTouchable);
		//ポチャあるの在庫数
		uiPochaStockGroup.blocksRaycasts = IsTouchable;
		//以下階層を除く、他のUI
		uiMenuGroup.blocksRaycasts = IsTouchable;
	}

	#region 始点終点関数

	public void OnApplicationPause (bool pauseStatus)
	{
		// Pausing saves, and saving also stops time. On resume, normal speed is restored only if
		// time was running when that save happened, so a screen that was already frozen stays
		// frozen.
		if(pauseStatus){
			this.SavePlayerData ();
		} else {
			if (isTimeActive) {
				Time.timeScale = 1;
			}
		}
    }

    /// <summary>
    /// Quitting saves as well, which also sets timeScale to 0.
    /// </summary>
    public void OnApplicationQuit () {
        this.SavePlayerData();
    }

    #endregion

    /// <summary>
    /// セーブデータを吐き出す
    /// </summary>
    public void SavePlayerData ()
	{
		// ゲーム時間が止まっているかどうか
		if (Time.timeScale == 0) {
			// The running state has to be read before timeScale is set to 0 below; otherwise a
			// resume would always see time as stopped.
			isTimeActive = false;
		} else {
			isTimeActive = true;
		}
		//時間を止める
		Time.timeScale = 0;

		// 場内に存在するぽちょるぬいぐるみの情報を
		// リスト化し、セーブデータに格納します
		List<LastPlayStageData> LPScPdatalist = new List<LastPlayStageData> ();
		// Iterating a Transform visits only its direct children.
		foreach (Transform pochagroup in this.pochagroups) {
			// Only children with the Pocha tag and a non-empty ID are saved; tagged children must
			// carry a Pocha component, since it is read here.
			if (pochagroup.gameObject.tag == "Pocha" && pochagroup.GetComponent<Pocha> ().Pochadata.ID != string.Empty) {
				Vector3 pos = pochagroup.localPosition;
				Vector3 rot = pochagroup.localEulerAngles;
				// 一応、画面内にあるか
				if(!isOutOfScreen (pos))
				{
					// Each entry stores the ID, the local position and the local Euler rotation.
					LastPlayStageData PScPdat = new LastPlayStageData ();
					int listMax = PlayerData.psavedata.PPochasPirtys [0].NormalPochas.Count;
                    
					//選んだぬいぐるみの登録番号、ID
					PScPdat.PochaID = pochagroup.GetComponent<Pocha> ().Pochadata.ID;
					PScPdat.Pos = new Vec3 (pos.x, pos.y, pos.z);
					PScPdat.Rot = new Vec3 (rot.x, rot.y, rot.z);
					LPScPdatalist.Add (PScPdat);
				}
			}
		}
		// The saved list is replaced as a whole, so plushes that have left the field or the screen
		// disappear from the save.
		PlayerData.psavedata.PLastStageData = LPScPdatalist;
		PlayerData.SaveToJson ();
	}

	/// <summary>
	/// ステージデータのロード
	/// </summary>
	public void LoadStageData ()
	{
		// Each saved entry recreates a plush through CreateSelectPocha and restores its local
		// position and rotation; an ID missing from the database makes that call throw.
		foreach (LastPlayStageData lpData in PlayerData.psavedata.PLastStageData) {
			// ぽちょるぬいぐるみを生成、情報を設定
			GameObject ppoch = CreateSelectPocha (lpData.PochaID);
			ppoch.transform.localPosition = new Vector3 ((float)lpData.Pos.X, (float)lpData.Pos.Y, (float)lpData.Pos.Z);
			ppoch.transform.localEulerAngles = new Vector3 ((float)lpData.Rot.X, (float)lpData.Rot.Y, (float)lpData.Rot.Z);
			ppoch.GetComponent<Pocha> ().SetSPStnding ();

		}
	}

	/// <summary>
	/// 画面外の座標かどうか判定します
	/// </summary>
	/// <returns><c>true</c>, if out of screen was ised, <c>false</c> otherwise.</returns>
	/// <param name="pos">Position.</param>
	private bool isOutOfScreen (Vector3 pos)
	{
		// 当該座標を画面座標に変換
		Vector3 p = Camera.main.WorldToViewportPoint (pos);

		// Overwriting z does not change the result, because only x and y are checked.
		p.z = transform.position.z;

		// x, yそれぞれの画面外かどうかチェック
		if (p.x <= 0 || p.x >= 1 || p.y <= 0 || p.y >= 1) {
			// Viewport x and y run from 0 to 1 across Camera.main's view, and exact edges count as
			// outside: a point at x 0 or x 1 is treated as off screen.
			return true;
		}

		return false;
	}
}
