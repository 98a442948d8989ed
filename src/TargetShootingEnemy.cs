/*
 * Runs the target-shooting bonus: the target flies across once, then makes scored passes that
 * alternate direction until it is hit enough times or runs out of passes. Each pass ends in
 * MoveComplete, which counts it and either schedules the next pass or reports failure. Hits in
 * OnTriggerEnter lower hp and switch the collider off during a shake; at zero they pause the
 * tweens and set isKill. During each pass ChangePocha turns nearby standing pochas into one fixed
 * kind. The result goes out through BonusResultEvent just before the object destroys itself.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class TargetShootingEnemy : MonoBehaviour
{
	// アペアラNo.
	int appearCount = 0;

	//　モデル（本体）
	[SerializeField] GameObject modelBody;

	// プロペラモデル
	[SerializeField] GameObject modelPropeller;

	// ボトムの位置
	[SerializeField] GameObject bottomPos;

	// ヒットエフェクト
	[SerializeField] ParticleSystem hiteffect;

	// 変身エフェクト
	[SerializeField] ParticleSystem changeEffect;

	// カウントテキスト
	[SerializeField] TextMesh textCount;

	// クリアしているかどうか
	bool isKill = false;

	// ハートの初期値
	int hp = GlobalDB.BONUS_TARGETSHOOT_MAXHIT;

	// Tweenerのキャッシュ用
	Tweener mainTween = null;
	/// <summary>
	/// Holds the looping bottom squash so a kill can pause it; mainTween likewise holds the current
	/// pass's sideways move.
	/// </summary>
	Tweener subTween = null;

	/// <summary>
	/// Listeners get true on a clear and false on failure, fired once just before the object is
	/// destroyed.
	/// </summary>
	BoolEvent bonusResultEvent = new BoolEvent();

	public BoolEvent BonusResultEvent {
		get { return bonusResultEvent; }

		set { bonusResultEvent = value; }
	}

	/// <summary>
	/// Intro flight: the collider stays off for the whole 10 s crossing, so the target cannot be
	/// hit until GameStart enables it and starts pass 1 through MoveComplete.
	/// </summary>
	void Start()
	{
		// コリジョンを貼らないモードで開始
		CollisionOFF();

		// 表示
		textCount.text = hp.ToString();
		textCount.transform.localScale = new Vector3(1f,1f,1f);

		// 回転
		modelPropeller.transform.DOLocalRotate(Vector3.left * -360.0f, 0.5f, RotateMode.FastBeyond360)
			.SetLoops(-1).SetEase(Ease.Linear);

		// ボトムを縮め
		subTween = bottomPos.transform.DOScaleY(0.9f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

		// SE
		SoundManager.Instance.Play(AudioKey.SE_TargetShootingMove);

		// ヘルプメッセージ
		HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartTargetShooting1);

		// 初期位置
		gameObject.transform.localPosition = new Vector3(-18.0f, 4.65f, 14.3f);
		gameObject.transform.DOLocalMoveX(18.0f, 10.0f)
			.OnComplete(GameStart); // 移動

		// 上下に移動
		gameObject.transform.DOLocalMoveY(8.0f, 2.0f)
			.SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
	}

	// ゲームスタート
	void GameStart()
	{
		// 移動終わったので、SE止める
		SoundManager.Instance.Stop(AudioKey.SE_TargetShootingMove);

		// 「移動終わった時と同じ処理」をここに入れてやる
		MoveComplete();
		// 貼る
		CollisionOn();
	}

	// 右へ移動
	IEnumerator MoveRight()
	{
		// Random pause of 0.5–1.5 s before each scored pass; a target beaten meanwhile makes none.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
		if (isKill)
			yield break;

		// SE
		SoundManager.Instance.Play(AudioKey.SE_TargetShootingMove);

		// 位置調整
		gameObject.transform.localPosition = new Vector3(-7.64f, 7.59f, -8.68f);
		// Reset to unmirrored scale, undoing the X flip that a left pass applies.
		modelBody.transform.localScale = new Vector3(1f,1f,1f);
		textCount.transform.localScale = new Vector3(1f,1f,1f);

		// タイム計測しつつ、移動
		mainTween = gameObject.transform.DOLocalMoveX(7.64f, 10.0f)
			.OnComplete(MoveComplete);

		// ちぇんじ
		StartCoroutine(ChangePocha());
	}

	// 左へ移動
	IEnumerator MoveLeft()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
		if (isKill)
			yield break;

		// SE
		SoundManager.Instance.Play(AudioKey.SE_TargetShootingMove);

		// 位置調整
		gameObject.transform.localPosition = new Vector3(7.64f, 7.59f, -8.68f);
		// Mirrored on X so the body faces the direction of travel.
		modelBody.transform.localScale = new Vector3(-1f, 1f, 1f);
		textCount.transform.localScale = new Vector3(-1f, 1f, 1f);

		// タイム計測しつつ、移動
		mainTween = gameObject.transform.DOLocalMoveX(-7.64f, 10.0f).OnComplete(MoveComplete);

		// ちぇんじ
		StartCoroutine(ChangePocha());
	}

	// 移動終わったら呼ばれる
	public void MoveComplete()
	{
		// 問答無用でSEとめる
		SoundManager.Instance.Stop(AudioKey.SE_TargetShootingMove);

		// 倒れていないときは
		if (!isKill)
		{
			// 現在何回移動したかを数え上げる
			appearCount++;

			// 「スターとになっていたら」
			if (appearCount == 1)
			{
				// ヘルプメッセージ変更
				HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartTargetShooting2);
			}

			// 最大数以下なら
			if (appearCount <= GlobalDB.BONUS_TARGETSHOOT_MAXAPPEARANCE)
			{
				// 奇数は右から
				if (appearCount % 2 == 1)
				{
					// Odd counts start from the left edge and move right, even counts move left.
					// With a maximum of 4, passes 1–4 run; the end of pass 4 makes the count 5,
					// which reports failure.
					StartCoroutine(MoveRight());
				}
				else // 偶数は左から
				{
					StartCoroutine(MoveLeft());
				}
			}
			else
			{
				// 出現数をオーバーしているなら、失敗とする
				FinishBonusFailure();
			}
		}
	}

	/// ヒットの処理
	void OnTriggerEnter(Collider collision)
	{
		// ポチャならヒットする
		if (collision.gameObject.tag == "Pocha")
		{
			// The collider stays off until the 2 s shake finishes, so one pocha contact counts as
			// a single hit.
			CollisionOFF();

			// エフェクトを出す
			hiteffect.Play();

			// HPを減らす
			hp--;

			// HPを表示
			textCount.text = hp.ToString();

			//SE再生
			SoundManager.Instance.PlayOneShot(AudioKey.SE_TargetShootingHit);

			// ヒットしたら……
			if (hp <= 0)
			{
				// OnCompleteを呼ばないまま、移動を終了してしまう。
				// こうしないと、倒したのに再度動き出してしまう。
				mainTween.Pause();
				subTween.Pause();

				// Once set, MoveComplete ignores any later completion and a pending pass stops after
				// its pause, so no further pass or failure can follow a clear.
				isKill = true;

				// SE止める
				SoundManager.Instance.Stop(AudioKey.SE_TargetShootingMove);
			}

			// 小刻み
			gameObject.transform.DOShakeScale(2f, 1.0f, 10, 90, true)
				.OnComplete(CollisionOn);
		}
	}

	/// <summary>
	/// ヒット後、コリジョン復帰
	/// </summary>
	public void CollisionOn()
	{
		// トライするほうなら
		if (hp > 0)
		{
			// コリジョンをON
			gameObject.GetComponent<SphereCollider>().enabled = true;
		}
		else
		{
			// 縮めて
			gameObject.transform.DOScale(0.3f, 1f);

			// 上に吹っとび＆フェードアウト
			gameObject.transform.DOLocalMoveY(20f, 3.0f).OnComplete(FinishBonusClear);
			// Spins without end until FinishBonusClear, after the 3 s rise, destroys the object.
			gameObject.transform.DORotate(Vector3.up * 360f, 0.5f, RotateMode.FastBeyond360).SetLoops(-1);

			// Played once, when the shake after the final hit ends and hp is zero.
			SoundManager.Instance.PlayOneShot(AudioKey.SE_TargetShootingClear);
		}
	}

	/// ボーナスミス(取得ポチャ無し)で終了
	public void FinishBonusFailure()
	{
		// Invoked before destruction so listeners run while this object still exists.
		BonusResultEvent.Invoke(false);
		DestroyEnemy();
	}

	/// ボーナスクリアで終了
	public void FinishBonusClear()
	{
		BonusResultEvent.Invoke(true);
		DestroyEnemy();
	}

	/// ターゲットの削除
	public void DestroyEnemy()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// ヒット中は一時的にコリジョンをOFFにする
	/// </summary>
	public void CollisionOFF()
	{
		// Called in Start and on every hit; CollisionOn turns it back on only while hp is above
		// zero.
		gameObject.GetComponent<SphereCollider>().enabled = false;
	}

	// ポチャを定期的にチェンジ
	IEnumerator ChangePocha()
	{
		// 不可H_0037_01 ダイアライオン
		string targetId = "ID_POCHA_0037";

		// ちょっと時間あける
		yield return new WaitForSeconds(1.5f);

		// ポチャ変身エフェクト
		changeEffect.Play();

		// ちょっと待って
		yield return new WaitForSeconds(1.0f);

		// この子の近い順にポチャを取得
		GameObject[] pochasByDistance = gameObject.transform.parent.transform.GetComponentsInChildren<Transform>(false)
			.Where(p => p.tag == "Pocha").Select(p => p.gameObject).OrderBy(p => Vector3.Distance(p.transform.position, gameObject.transform.position)).ToArray();

		// 元になるポチャを作る
		PochadbData pdata = GlobalDB.pochadbdatas.First(p => p.ID == targetId);
		// Sets data and name on the loaded prefab itself, so each Instantiate below copies them.
		GameObject pochaPrefab = Resources.Load<GameObject>("Pochas/" + targetId);
		pochaPrefab.GetComponent<Pocha>().Pochadata = pdata;
		pochaPrefab.name = pdata.ID;

		// Counts replacements on non-final passes only; the final pass converts every eligible
		// pocha.
		int changeCount = 0;

		// Nearest first, so when the limit ends the loop the closest pochas are the ones
		// converted; entries destroyed during the waits compare equal to null and are skipped.
		foreach (GameObject obj in pochasByDistance)
		{
			// nullは対象にしない
			if (obj == null)
				continue; 

			// Pochaコンポーネントが無いものは対象にしない
			if (obj.GetComponent<Pocha>() == null)
				continue;

			// 立っていなければ対象にしない
			if (obj.GetComponent<Pocha>().IsStanding == false)
				continue;

			// 目標IDと同じIDのものは対象にしない
			if (obj.GetComponent<Pocha>().Pochadata.ID == targetId)
				continue; 

			// 最終遠方でなければ、一定数で止める
			if (appearCount != GlobalDB.BONUS_TARGETSHOOT_MAXAPPEARANCE)
			{
				// The limit grows by one per pass: with a base of 3, pass 1 converts up to 3
				// pochas, pass 2 up to 4, pass 3 up to 5.
				if (changeCount < GlobalDB.BONUS_TARGETSHOOT_ONCECHANGEPOCHA + (appearCount - 1))
				{
					changeCount++;
				}
				else
				{
					// 止める
					yield break;
				}
			}

			// コピー
			GameObject newPocha = Instantiate(pochaPrefab);

			// ボトムに格納
			newPocha.transform.SetParent(gameObject.transform.parent.transform, false);
			newPocha.transform.localPosition = obj.transform.localPosition;
			newPocha.transform.localRotation = obj.transform.localRotation;

			// ボムをON（これがないと列を正しく認識してくれない）
			newPocha.GetComponent<Pocha>().SetBom();

			// 削除
			Destroy(obj);

			// 0.01秒待ち
			yield return new WaitForSeconds(0.01f);
		}
	}
}
