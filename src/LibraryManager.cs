/*
 * Builds the library list from GlobalDB.pochadbdatas, sorted by Lib_no, skipping entries whose
 * Lib_no is -1, and spawns one item prefab per entry with a short pause between spawns. Clicking
 * an item spawns a detail prefab under itemsDetailParent. It also turns off raycasts on the scroll
 * area until that panel's close event turns them back on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq.Expressions;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;

public class LibraryManager : MonoBehaviour, ISubPanel
{
	[SerializeField]private Transform itemsParent;
	[SerializeField]private Transform itemsDetailParent;
	[SerializeField]private CanvasGroup scrollAreaGroup;

	void Start (){

		StartCoroutine(LoadPocha ());
	}
		
	IEnumerator LoadPocha(){
		
		var pdatas   = GlobalDB.pochadbdatas.OrderBy (p => p.Lib_no).ToArray ();

		foreach (var pdata in pdatas) {
			if (pdata.Lib_no != -1) {
				var obj = Instantiate (Resources.Load ("PLibrary/Item")) as GameObject;
				obj.GetComponent<LibraryPocha> ().SetID (pdata.ID);
				obj.GetComponent<LibraryPocha> ().OnClickAction.AddListener (OpenPochaDetail);
				obj.transform.SetParent (itemsParent, false);
				// WaitForSecondsRealtime ignores Time.timeScale, so items keep appearing even
				// while the game is paused.
				yield return new WaitForSecondsRealtime(0.01f);
			}
		}
	}

	public void OpenPochaDetail(string id){
		if (itemsDetailParent != null) {
			var obj = Instantiate (Resources.Load ("PLibrary/ItemDetail")) as GameObject;
			obj.GetComponent<LibraryPochaDetail> ().SetID (id);
			obj.GetComponent<LibraryPochaDetail> ().OnClosePanel.AddListener (UnLockBlockRaycast);
			obj.transform.SetParent (itemsDetailParent, false);
			scrollAreaGroup.blocksRaycasts = false;
		}
	}

	public void UnLockBlockRaycast(){
		scrollAreaGroup.blocksRaycasts = true;
	}

	public void MoveInComplete () {
	}

	public void MoveOutComplete () {
	}
}

[Serializable]
public class OpenDetailEvent : UnityEvent<string>{}
