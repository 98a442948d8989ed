/*
 * Expands and collapses a menu background by tweening its height, and blocks input on the menu
 * until the tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UIMenu : MonoBehaviour {
    public GameObject itembgObj;
    private bool isOpen;
    public List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// Collapsed size; Start applies it and CloseMenu tweens back to it.
    /// </summary>
    private Vector2 size_offset = new Vector2(143, 85);

    // Use this for initialization
    void Start() {
        itembgObj.GetComponent<RectTransform>().sizeDelta = this.size_offset;
    }

    public void ChangeMenu() {
        if (!isOpen) {
            this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            OpenMenu();
        } else {
            this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            CloseMenu();
        }
    }

    public void OpenMenu() {
        float duration = 0.2f;
        // Adds 130 units per item to the collapsed height, so three items give 3*130+85 = 475 over
        // 0.6 seconds.
        float heightTotal = items.Count * 130 + this.size_offset.y;
        isOpen = true;
        // SetUpdate(true) keeps the tween running when Time.timeScale is 0; TweenFinish then
        // re-enables raycasts.
        itembgObj.GetComponent<RectTransform>().DOSizeDelta(new Vector2(this.size_offset.x, heightTotal), duration * items.Count).OnComplete(TweenFinish).SetUpdate(true);
    }

    public void CloseMenu() {
        float duration = 0.2f;
        isOpen = false;
        itembgObj.GetComponent<RectTransform>().DOSizeDelta(this.size_offset, duration * items.Count).OnComplete(TweenFinish).SetUpdate(true);
    }

    public void TweenFinish() {
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
