/*
 * Captures the screen to a file in persistent storage while game time is paused, then loads the
 * file into a UI sprite and reveals the panel. It offers sharing or saving the image. Closing
 * deletes the file, shrinks the panel, runs the close event, restores time scale and destroys the
 * panel along with its texture. Awake names the file and hides the panel, Start triggers the
 * capture, and the Project coroutine waits for the file before showing it.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using UnityEngine.Events;

public class ScreenCaptureController : MonoBehaviour {
    [SerializeField]private Image ssTex;
    [SerializeField] private GameObject subPanel;

    private Texture2D tex;
    private string imageName;
    private UnityEvent eventCloseSS = new UnityEvent();

    public UnityEvent EventCloseSS {
        get {
            return eventCloseSS;
        }

        set {
            eventCloseSS = value;
        }
    }

    string imagePath {
        get {
            return Application.persistentDataPath + "/" + imageName;
        }
    }

	void Awake() {
        // The name is UTC time to the second plus .png, so two captures in the same second share a
        // name.
        imageName = DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ".png";
        // Hidden until Project has built the sprite.
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
	}

    void Start() {
        ScreenCapture();
        PlayerData.AnalyticsSendScreenShot();
    }

    void ScreenCapture() {

        if (CheckFreeDisk(Application.persistentDataPath)) {
            // Time.timeScale 0 stops scaled time. The later waits therefore use
            // realtimeSinceStartup, and the tweens use SetUpdate(true).
            Time.timeScale = 0;
            Application.CaptureScreenshot(imageName);
            StartCoroutine("Project");
        }
    }

    bool CheckFreeDisk(string path) {
        return true;
    }

    IEnumerator Project() {
        // The screenshot is written after the call returns, so the file is polled every frame.
        while (!File.Exists(imagePath)) {
            yield return null;
        }

        // 画像処理追いつかない問題
        float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < pauseEndTime) {
            yield return 0;
        }

        var image = File.ReadAllBytes(imagePath);
        while (image == null) {
            yield return null;
        }

        // 0×0 is a placeholder, because LoadImage resizes the texture to the PNG's dimensions.
        tex = new Texture2D(0, 0, TextureFormat.RGB24 , false);
        tex.LoadImage(image);
        while (tex == null) {
            yield return null;
        }

        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        ssTex.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        AfterCaputerScreen();
        yield return null;
    }

    private void AfterCaputerScreen() {
        gameObject.GetComponent<CanvasGroup>().alpha = 1;
        // Grows the sub panel to 0.65 over 0.5 s while time is paused.
        subPanel.transform.DOScale(0.65f, 0.5f).SetUpdate(true);
    }

    public void ShareImage() {
		PlayerData.AnalyticsSendSocialShare("ScreenShot");
        // Shares a fixed message along with the file path, so the file must still exist.
        // ClosePanel deletes it.
        SocialConnector.SocialConnector.Share("#ファンシーランド キャラクターが可愛い『ぽちゃだま』になっちゃった！？ #ハローキティ #マイメロディ #シナモン #ポムポムプリン たちと一緒に可愛くて美味しそうな世界にまみれちゃお♪ #ぽちゃだまみれ", "    https://play.google.com/store/apps/details?id=com.example.pochadamamire", imagePath);
    }

    public void ClosePanel() {
        if (File.Exists(imagePath)) {
            File.Delete(imagePath);
        }

        // Y shrinks over 0.3 s and X over 0.2 s, ignoring timeScale, then DestroyPanel runs.
        Sequence sequence = DOTween.Sequence();

        sequence
        .Append(
            gameObject.transform.DOScaleY(0f, 0.3f).SetEase(Ease.InBack)
        )
        .Join(
            gameObject.transform.DOScaleX(0f, 0.2f).SetEase(Ease.InBack)
        ).SetUpdate(true).OnComplete(DestroyPanel);


    }

    public void DestroyPanel() {
        // Listeners run before time resumes and before the panel is destroyed.
        eventCloseSS.Invoke();
        Time.timeScale = 1;
        // The captured texture and its sprite go with the panel.
        if (tex != null) {
            GameObject.Destroy(ssTex.sprite);
            GameObject.Destroy(tex);
        }
        GameObject.Destroy(gameObject);
    }

    //保存
    public void SaveImage() {
        if (tex != null) {
            // Saves the loaded texture as a jpg named by the current UTC time.
            NativeToolkit.SaveImage(tex, DateTime.UtcNow.ToString("yyyyMMddHHmmss"), "jpg");
            ShowMsgBox("保存できました");
        }
        else
          ShowMsgBox("保存できませんでした");
    }

    public void ShowMsgBox(string s) {
        GameObject obj = Instantiate(Resources.Load("System/ConfirmationMessage")) as GameObject;
        obj.transform.SetParent(gameObject.transform.parent.transform ,false);
        // The game is paused, so the message box must ignore timeScale.
        obj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
        obj.GetComponent<SelectMessage>().Init(s,null);
    }
}
