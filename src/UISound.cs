/*
 * On start, adds a listener to this object's Button that plays audioKey as a one-shot sound; if
 * there is no Button, nothing is registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISound : MonoBehaviour
{
	// 再生するボタンごと (AudioKeyごと) に設定する
	public AudioKey audioKey;

	void Start () {
		if (gameObject.GetComponent<Button> () != null) {
			gameObject.GetComponent<Button> ().onClick.AddListener (() => {
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(audioKey);
			}
			);
		};
	}
}
