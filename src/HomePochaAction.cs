/*
 * On a tap, plays the menu sound and makes the object jump twice toward its local origin, 80 units
 * high, over 0.5 seconds. The isAnimation flag ignores taps until the jump completes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HomePochaAction : MonoBehaviour, IPointerDownHandler
{
	bool isAnimation = false;

	void Start()
	{

	}

	public void OnPointerDown(PointerEventData eventData)
	{
		StartPanch();
	}

	public void StartPanch()
	{
		if (!isAnimation)
		{
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_MenuButton);
			isAnimation = true;
			gameObject.transform.DOLocalJump(Vector3.zero, 80, 2, 0.5f).SetEase(Ease.Linear)
				.OnComplete(AnimationComp);
		}
	}

	private void AnimationComp()
	{
		isAnimation = false;
	}
}
