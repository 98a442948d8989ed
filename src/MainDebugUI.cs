/*
 * In-game debug overlay that is kept only when DebugPanel's force-event flag is set; otherwise it
 * destroys itself in Start. When kept, a coroutine fires a shot at a random horizontal offset
 * every 0.1 s while auto mode is on. Its buttons spawn debug sub-panels beside the overlay or hide
 * the overlay by zeroing its CanvasGroup alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainDebugUI : MonoBehaviour
{

	GameManager gameManager;

	/// <summary>
	/// オートショットモード
	/// </summary>
	bool isAutoShot;

	/// <summary>
	/// オートボタンのテキスト
	/// </summary>
	[SerializeField] Text textAutoButton;

	// Use this for initialization
	void Start()
	{
		// ゲームマネージャをぶち込む
		if (DebugPanel.IsDebugForceEvent)
		{
			gameObject.SetActive(true);
			gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
			// The coroutine runs for the object's whole life; isAutoShot only decides whether each
			// tick shoots, so toggling never starts or stops it.
			StartCoroutine(AutoShot());
			textAutoButton.text = "オート:OFF";
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// オート切り替え
	/// </summary>
	public void SwitchAutoShot()
	{
		if (isAutoShot)
		{
			isAutoShot = false;
			textAutoButton.text = "オート:OFF";
		}
		else
		{
			isAutoShot = true;
			textAutoButton.text = "オート:ON";
		}
	}

	/// <summary>
	/// オート射撃
	/// </summary>
	/// <returns></returns>
	IEnumerator AutoShot()
	{
		// Polls every 0.1 s, so a toggle takes effect within one tick, and auto mode gives up to
		// ten shots a second.
		while (true)
		{
			if (isAutoShot)
			{
				// 自動シュート
				gameManager.ShotPocha(Random.Range(-2.0f, 2.0f));
			}

			// 待ち合わせ
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// ポチャ生成画面を表示
	/// </summary>
	public void ShowCreatePochaPanel()
	{
		GameObject debug = Instantiate(Resources.Load("Debug/PanelDebugDropPocha")) as GameObject;
		debug.transform.SetParent(transform.parent.transform, false);
	}

	/// <summary>
	/// ボーナスを発生させる
	/// </summary>
	public void ShowCreateBonusPanel()
	{
		GameObject debug = Instantiate(Resources.Load("Debug/PanelDebugBonus")) as GameObject;
		debug.transform.SetParent(transform.parent.transform, false);
	}

	/// <summary>
	/// ステータス操作を表示
	/// </summary>
	public void ShowCreateStatuPanel()
	{
		GameObject debug = Instantiate(Resources.Load("Debug/PanelDebugStatu")) as GameObject;
		debug.transform.SetParent(transform.parent.transform, false);
	}

	/// <summary>
	/// UIを非表示にする
	/// </summary>
	public void ChangeVisible()
	{
		// Any alpha other than exactly 0 counts as visible, so the first press hides it; the
		// overlay stays active and keeps running while hidden.
		if (gameObject.GetComponent<CanvasGroup>().alpha == 0.0f)
		{
			gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
		}
		else
		{
			gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;
		}
	}
}
