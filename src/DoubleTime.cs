/*
 * Implements one IBonus that BonusManager drives step by step. StartBonus plays a logo animation
 * and sets IsStart when it ends. PlayingBonus turns on PlayerData.IsDoubleTime and counts down on
 * the stock icon until it sets IsPlaying. FinishBonus turns the flag off, stops the main effect's
 * particles and sets IsFinish. Each flag tells the manager to call the next method.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class DoubleTime : MonoBehaviour,IBonus {
	private GameObject mainEffect;
	public bool IsStart { get; set; }
	public bool IsPlaying { get; set; }
	public bool IsFinish { get; set; }
	public int ExParam { get; set; }
	public PBonusType BonusType { get; set; }
	public GameObject BIconObj { get; set; }
	void Start () {
	}
	void Update () {
	}
	public void StartBonus() {
		ShowLogo();
	}
	public void PlayingBonus() {
		mainEffect = Instantiate(Resources.Load ("Effects/DoubleTimeMainEffect")) as GameObject;
		// Parented to the manager instead of this object, so the effect sits beside the bonus
		// rather than under it.
		mainEffect.transform.SetParent(this.gameObject.transform.parent.transform, false);
		PlayerData.IsDoubleTime = true;
		StartCoroutine (PlayBonus());
	}
	public void FinishBonus() {
		PlayerData.IsDoubleTime = false;
		StartCoroutine (EndBonus());
	}
	private void ShowLogo() {
		SoundManager.Instance.PlayOneShot(AudioKey.SE_StartDoubleTime);
		HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartDT1);
		HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartDT2);
		BonusdbData bdbdata = GlobalDB.bonusdbdatas.First( pp => pp.PBONUSTYPE == BonusType );
		GameObject obj = Instantiate (Resources.Load ("UI/logo/" + bdbdata.Filename)) as GameObject;
		obj.transform.SetParent(this.gameObject.transform, false);
		obj.transform.localScale = new Vector3(0f, 0f, 0f);
		GameObject effect = Instantiate(Resources.Load ("Effects/DoubleTimeStartEffect")) as GameObject;;
		effect.transform.SetParent(this.gameObject.transform, false);
		var seq = DOTween.Sequence ();
		// The sequence runs a 0.5 s grow, a 1.5 s delay and a 0.3 s shrink, so IsStart is set
		// about 2.3 s after StartBonus.
		seq.Append(obj.transform.DOScale(1.2f,0.5f).SetEase(Ease.OutBounce))
		.Append(obj.transform.DOScale(0, 0.3f).SetDelay(1.5f)).OnComplete(AfterShowLogo);
	}
	private void AfterShowLogo() {
		IsStart = true;
	}
	private IEnumerator PlayBonus() {
		float currentTime = GlobalDB.BONUS_DOUBLETIME_DURATION;
		// BIconObj is assigned by BonusManager only when the database entry has Usedicon, so this
		// countdown needs that flag set.
		Text countText = BIconObj.transform.GetComponentInChildren<Text>();
		if (countText != null) {
			countText.text = currentTime.ToString("0");
		}
		while (currentTime > 0.0f) {
			currentTime -= Time.deltaTime;
			if (countText != null) {
				// Format "0" rounds to the nearest second, so 9.4 shows 9 and 9.6 shows 10. The
				// clamp keeps the last frame from showing a value below zero.
				countText.text = Mathf.Max(currentTime, 0f).ToString("0");
			}
			yield return 0;
		}
		IsPlaying = true;
	}
	private IEnumerator EndBonus() {
		// Stops new particles while existing ones play out; the 2 s wait lets them fade before the
		// effect is destroyed.
		mainEffect.GetComponent<ParticleSystem>().enableEmission = false;
		yield return new WaitForSeconds(2.0f);
		Destroy(mainEffect);
		IsFinish = true;
	}
}
