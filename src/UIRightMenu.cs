/*
 * Slides the right-hand menu out, swaps which button is shown, and slides it back, blocking its
 * raycasts while it is away. MoveSubMenu leads to the back button, and MoveMainMenu, after
 * invoking mEvent, leads to the main button; both end in ChangeBtnFunction. ScreenShot opens a
 * capture panel and locks input until that panel's close event calls ChangeBtnFunction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class UIRightMenu : MonoBehaviour {
    [SerializeField]
    private GameObject btnSS;
    [SerializeField]
    private GameObject btnBack;
    [SerializeField]
    private GameObject gameManagerObj;
    /// <summary>
    /// Only ScreenShot assigns this, so until a capture has run it stays false and
    /// ChangeBtnFunction changes nothing.
    /// </summary>
    private bool isCurrentTouchable;
    public UnityEvent mEvent;

    public void ChangeToBackBtn() {
        btnSS.SetActive(false);
        btnBack.SetActive(true);
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        this.gameObject.GetComponent<RectTransform>().DOAnchorPosX(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.InOutCubic).OnComplete(ChangeBtnFunction);
    }

    public void ChangeToMainBtn() {
        btnSS.SetActive(true);
        btnBack.SetActive(false);
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        this.gameObject.GetComponent<RectTransform>().DOAnchorPosX(0.0f, 0.5f).SetUpdate(true).SetEase(Ease.InOutCubic).OnComplete(ChangeBtnFunction);
    }

    public void MoveSubMenu() {
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // 168 is the off-screen x, and the button swap happens in the completion callback while
        // the menu is hidden.
        this.gameObject.GetComponent<RectTransform>().DOAnchorPosX(168.0f, 0.5f).SetUpdate(true).SetEase(Ease.InOutCubic).OnComplete(ChangeToBackBtn);
    }

    public void MoveMainMenu() {
        mEvent.Invoke();
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        this.gameObject.GetComponent<RectTransform>().DOAnchorPosX(168.0f, 0.5f).SetUpdate(true).SetEase(Ease.InOutCubic).OnComplete(ChangeToMainBtn);
    }

    public void ScreenShot() {
        GameObject screenShotPanel = Instantiate(Resources.Load("SubPanel/ScreenShot")) as GameObject;
        screenShotPanel.transform.SetParent(this.gameObject.transform.parent.transform, false);
        screenShotPanel.transform.GetComponent<ScreenCaptureController>().EventCloseSS.AddListener(() => ChangeBtnFunction());
        // Recorded before input is disabled, so closing the capture restores input only if it was
        // on before.
        isCurrentTouchable = gameManagerObj.GetComponent<GameManager>().IsTouchable;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        gameManagerObj.GetComponent<GameManager>().MainUITouchable(false);
    }

    public void ChangeBtnFunction() {
        if (isCurrentTouchable) {
            gameManagerObj.GetComponent<GameManager>().MainUITouchable(true);
            this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }
}
