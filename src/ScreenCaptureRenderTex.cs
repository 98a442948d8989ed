/*
 * Renders the attached camera into an off-screen texture and reads the pixels back as PNG bytes.
 * Awake prepares a UTC-timestamped file name under persistent storage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScreenCaptureRenderTex : MonoBehaviour {
    [SerializeField] private RawImage uiTex;
    string imageName;

    string imagePath {
        get {
        return Application.persistentDataPath + "/" + imageName;
        }
    }

    private byte[] CaptureScreenShot() {
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        GetComponent<Camera>().targetTexture = rt;
        // The camera renders into rt, and rt becomes the active render texture so ReadPixels
        // copies from it. Both are reset before rt is destroyed.
        GetComponent<Camera>().Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        return screenShot.EncodeToPNG();
    }

	void Awake () {
        imageName = DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ".png";
	}

    void Start () {
    }

	void Update () {
	}
}
