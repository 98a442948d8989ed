/*
 * Tweens this RectTransform to zero rotation over one second and repeats forever; with DOTween's
 * default restart loops each cycle starts again from the rotation held at Start.
 */
using UnityEngine;
using DG.Tweening;

public class MenuKeepRotation : MonoBehaviour {

	void Start () {
		gameObject.GetComponent<RectTransform> ().DORotate (Vector3.zero, 1.0f, RotateMode.Fast).SetLoops (-1);
	}

}
