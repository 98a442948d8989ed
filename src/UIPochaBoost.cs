/*
 * Runs a one-second real-time loop over the remaining boost time in PlayerData. When time is left,
 * the first tick shows the panel, sets IsPochaBoost, queues help messages and spawns an effect;
 * every tick then counts down by a second and shows hours, minutes and seconds. When the time runs
 * out it starts EndBoost, which reverses those steps and lets the effect's particles die out
 * before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPochaBoost : MonoBehaviour {
    [SerializeField]
    private Text textLastTime;
    /// <summary>
    /// True while the panel is shown, so the start steps run once per boost and the end steps run
    /// once.
    /// </summary>
    private bool isAlpah;
    private GameObject mainEffect;

    // Use this for initialization
    void Start() {
        isAlpah = false;
        this.gameObject.GetComponent<CanvasGroup>().alpha = 0;
        StartCoroutine(CheckLastBoostTime());
    }

    private IEnumerator CheckLastBoostTime() {
        while (true) {
            // Compare returns 1 only for a strictly positive remaining time.
            if (System.TimeSpan.Compare(PlayerData.CurrentLastBoostTime, System.TimeSpan.Zero) == 1) {
                if (!isAlpah) {
                    PlayerData.IsPochaBoost = true;
                    OpenPanel();
                    isAlpah = true;
                    HelpMessageManager.SetNormalMessage(HelpMessageKey.StartPBoost1);
                    HelpMessageManager.SetNormalMessage(HelpMessageKey.StartPBoost2);
                    if (mainEffect == null) {
                        // pochaboostエフェクト
                        mainEffect = Instantiate(Resources.Load("Effects/PochaBoostEffect")) as GameObject;
                        // Parented to this object's grandparent, outside the transform that
                        // ClosePanel scales away.
                        mainEffect.transform.SetParent(this.gameObject.transform.parent.transform.parent, false);
                    }
                }
                // Subtracted before display, so a boost of 10 seconds first shows 00:00:09.
                PlayerData.CurrentLastBoostTime -= new System.TimeSpan(0, 0, 1);
                // Days are folded into hours, so 1 day 2:03:04 shows 26:03:04; above 99 hours the
                // text is capped.
                int hourWithDay = 24 * PlayerData.CurrentLastBoostTime.Days + PlayerData.CurrentLastBoostTime.Hours;

                if (hourWithDay > 99) {
                    textLastTime.text = "99:59:59";
                } else {
                    textLastTime.text = hourWithDay.ToString("D2") + ":" + PlayerData.CurrentLastBoostTime.Minutes.ToString("D2") + ":" + PlayerData.CurrentLastBoostTime.Seconds.ToString("D2");
                }
            } else {
                if (isAlpah) {
                    StartCoroutine(EndBoost());
                }
            }
            yield return new WaitForSecondsRealtime(1.0f);
        }
    }

    private IEnumerator EndBoost() {
        PlayerData.IsPochaBoost = false;
        ClosePanel();
        isAlpah = false;
        if (mainEffect != null) {
            // A boost that starts during the fade makes its own effect.
            GameObject endEffect = mainEffect;
            mainEffect = null;
            endEffect.GetComponent<ParticleSystem>().enableEmission = false;
            // Stopping emission first lets live particles fade out. This wait counts scaled game
            // time, unlike the realtime waits in the loop.
            yield return new WaitForSeconds(2.0f);
            Destroy(endEffect);
        }
        yield return 0;
    }

    public void OpenPanel() {
        this.gameObject.transform.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(this.gameObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.1f));
        seq.Append(this.gameObject.transform.DOScaleY(1.0f, 0.2f).SetEase(Ease.OutBack));
        seq.Join(this.gameObject.transform.DOScaleX(1.0f, 0.3f).SetEase(Ease.OutBack));
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_StartDoubleTime);

    }

    public void ClosePanel() {
        Sequence seq = DOTween.Sequence();
        seq.Append(this.gameObject.transform.DOScaleY(0.0f, 0.3f).SetEase(Ease.InBack));
        seq.Join(this.gameObject.transform.DOScaleX(0.0f, 0.2f).SetEase(Ease.InBack));
        seq.Append(this.gameObject.GetComponent<CanvasGroup>().DOFade(0.0f, 0.1f));
    }
}
