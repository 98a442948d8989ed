/*
 * Plays the shot sound effect each time a pointer is released over this object's UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HomeOptionCheckSE : MonoBehaviour, IPointerUpHandler
{
	public void OnPointerUp (PointerEventData eventData)
	{
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_Shoot);
	}
}
