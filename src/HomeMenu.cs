/*
 * Controls a fan-out menu and the sub panels opened from it. ChangeMenu toggles between fanning
 * each item of menulist out to its own angle and rotating all items back. Input on cGroup is
 * blocked while the tweens run and is restored by TweenFinish when the last item's tween ends. The
 * Open methods spawn panels as siblings of cGroup and keep input blocked until the panel's close
 * callback calls CallbackCloseSubMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class HomeMenu : MonoBehaviour
{

	bool isOpen = false;
	[SerializeField] GameObject cGroup;
	/// <summary>
	/// Angle in degrees between neighbouring items.
	/// </summary>
	public float itemRad = 40;
	public List<GameObject> menulist = new List<GameObject>();
	
	public void Start()
	{

	}

	public void ChangeMenu()
	{
		// isOpen flips at once rather than when the tween ends; blocking raycasts is what prevents
		// a second toggle in mid-tween.
		if (!isOpen)
		{
			cGroup.GetComponent<CanvasGroup>().blocksRaycasts = false;
			OpenMenu();
			isOpen = true;
			
		}
		else
		{
			cGroup.GetComponent<CanvasGroup>().blocksRaycasts = false;
			CloseMenu();
			isOpen = false;
		}
	}

	public void OpenMenu()
	{
		// Centres the fan on -90°. For three items with itemRad 40, centerRad is -90 + 40·2/2 =
		// -50, giving angles -50, -90 and -130.
		float centerRad = -90 + (itemRad * (menulist.Count-1)) / 2;
		int lastNum = menulist.Count - 1;
		int no = 0;
		foreach (GameObject item in menulist)
		{
			float rad = ((no * -itemRad) + centerRad);
			Tweener t = item.GetComponent<RectTransform>()
				.DORotate(Vector3.forward * rad, 0.2f * (no + 1), RotateMode.FastBeyond360).SetEase(Ease.Linear);
			if (no == lastNum )
			{
				t.OnComplete(TweenFinish);
			}
			no++;
		}
	}

	public void CloseMenu()
	{
		int no = 0;
		int lastNum = menulist.Count - 1;
		foreach (GameObject item in menulist)
		{
			// Every item returns to 15° over one second, so the last one finishes no later than
			// the others.
			Tweener t = item.GetComponent<RectTransform>().DORotate(Vector3.forward * 15.0f, 1f, RotateMode.FastBeyond360);
			if (no == lastNum)
			{
				t.OnComplete(TweenFinish);
			}
			no++;
		}
	}

	public void TweenFinish()
	{
		cGroup.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	public void OpenOption()
	{
		cGroup.GetComponent<CanvasGroup>().blocksRaycasts = false;
		GameObject optionObj = GameObject.Instantiate(Resources.Load("Home/PanelOption")) as GameObject;
		optionObj.transform.SetParent(cGroup.transform.parent.transform, false);
		optionObj.transform.GetComponent<HomeOption>().OpenPanel(() => CallbackCloseSubMenu());
	}

	public void OpenHelp()
	{
		cGroup.GetComponent<CanvasGroup>().blocksRaycasts = false;
		GameObject helpObj = GameObject.Instantiate(Resources.Load("Home/PanelHelp")) as GameObject;
		helpObj.transform.SetParent(cGroup.transform.parent.transform, false);
		helpObj.transform.GetComponent<HomeHelp>().OpenPanel(() => CallbackCloseSubMenu());
	}

	public void OpenAppInfo()
	{
		cGroup.GetComponent<CanvasGroup>().blocksRaycasts = false;
		GameObject appInfoObj = GameObject.Instantiate(Resources.Load("Home/PanelAppInfo")) as GameObject;
		appInfoObj.transform.SetParent(cGroup.transform.parent.transform, false);
		appInfoObj.transform.GetComponent<HomeAppInfo>().OpenPanel(() => CallbackCloseSubMenu());
	}

	public void OpenDataTransfer()
	{
		// Unlike the other Open methods, this does not block input on cGroup.
		GameObject.Find("DataTransfer").GetComponent<DataTransfer>().ShowDataTransfer();
	}

    public void CallbackCloseSubMenu()
    {
        cGroup.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
