/*
 * On start, allows autorotation to portrait only, syncs rendering to every vertical blank and asks
 * for 30 frames per second.
 */
using UnityEngine;

public class LockScreenOrientation : MonoBehaviour {
	
	void Start () {
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 30;
    }

}
