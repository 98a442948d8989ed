/*
 * Runs the party formation screen: it fills itemsParent with one PanelPT entry per released Normal
 * or SP pocha in the chosen order, and tracks which entry fills each of four normal slots and one
 * SP slot. ChangeList records the sort number, sets its label and starts LoadPocha; the sort popup
 * opened by ShowSortlist calls ChangeList back. normalPTObjs and spPTObjs hold the current
 * occupants, and ChangeNormal and ChangeSP swap them by greying the new one and restoring the old.
 * Player data is saved when the panel is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class PTSelectManager : MonoBehaviour,ISubPanel{
	[SerializeField]
	private Transform itemsParent;
	/// <summary>
	/// Indexed by zero-based slot; the four normal entries and one SP entry fix how many slots
	/// ChangeNormal and ChangeSP accept, and null marks an empty slot.
	/// </summary>
	private List<GameObject> normalPTObjs = new List<GameObject>{ null, null, null, null };
	private List<GameObject> spPTObjs = new List<GameObject>{ null };
	[SerializeField]
	private List<GameObject> normalPTSlot = new List<GameObject>();
	[SerializeField]
	private List<GameObject> spPTSlot = new List<GameObject>();
	[SerializeField]
	private Text textSortName;
	/// <summary>
	/// Sort number 0 to 4 as listed in GetSortName; it starts at 0, so Start first shows Normal
	/// pochas only.
	/// </summary>
	private int curretSortType;

	void Start () {
		ChangeList (curretSortType);
	}

	public void ChangeSP(int no,GameObject obj){

		if (spPTObjs [no] != null) {
			spPTObjs [no].GetComponent<PTSelectPocha> ().ChangeSelectable (false);
		}

		spPTObjs [no] = obj;
		spPTObjs [no].GetComponent<PTSelectPocha> ().ChangeSelectable (true);
	}

	/// <summary>
	/// no must be 0 to 3 and obj must carry a PTSelectPocha. Example: slot 1 holds A and B is
	/// dropped there, so A turns white with its default material while B is greyed and marked
	/// IsSelect.
	/// </summary>
	public void ChangeNormal(int no,GameObject obj){

		if (normalPTObjs [no] != null) {
			normalPTObjs [no].GetComponent<PTSelectPocha> ().ChangeSelectable (false);
		}

		normalPTObjs [no] = obj;
		normalPTObjs [no].GetComponent<PTSelectPocha> ().ChangeSelectable (true);
	}

	/// <summary>
	/// Rebuilds the roster list for the current sort type, then reparents the chosen pochas into
	/// their slots and marks the party's entries as chosen.
	/// </summary>
	IEnumerator LoadPocha(){

		foreach (Transform obj in itemsParent) {
			Destroy (obj.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so waiting one frame keeps the old
		// entries out of the itemsParent loop at the end.
		yield return null;

		// PPochaData is indexed by every non-Rare database ID, so each such ID needs an entry or
		// the dictionary throws KeyNotFoundException.
		PochadbData[] releasedData = GlobalDB.pochadbdatas.Where(p=>p.PRARETYPE != PRareType.Rare && PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha == true).ToArray();
		PochadbData[] sortData;
		// Cases 0 and 1 keep one type in database order; 2, 3 and 4 order both types by Lib_no,
		// first-get time and PCHARACATEGORY, and OrderBy keeps database order among ties.
		switch (curretSortType) {
		case 0:
			sortData = releasedData.Where (p => p.PRARETYPE == PRareType.Normal).ToArray ();
			break;
		case 1:
			sortData = releasedData.Where (p => p.PRARETYPE == PRareType.SP).ToArray ();
			break;
		case 2:
			sortData = releasedData.Where (p => p.PRARETYPE != PRareType.Rare && PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha == true).OrderBy (p => p.Lib_no).ToArray ();
			break;
		case 3:
			sortData = releasedData.Where (p => p.PRARETYPE != PRareType.Rare && PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha == true).OrderBy (p => PlayerData.psavedata.PPochaData[p.ID].FirstGetTimePocha).ToArray ();
			break;
		case 4:
			sortData = releasedData.Where (p => p.PRARETYPE != PRareType.Rare && PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha == true).OrderBy (p => p.PCHARACATEGORY).ToArray ();
			break;
		default:
			sortData = releasedData.Where (p => p.PRARETYPE != PRareType.Rare && PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha == true).ToArray ();
			break;
		}

		foreach (PochadbData ndata in sortData) {
			GameObject itemObj = Instantiate (Resources.Load ("PTSelect/PanelPT")) as GameObject;
			itemObj.transform.SetParent (itemsParent,false);
			itemObj.GetComponent<PTSelectPocha> ().SetID (ndata.ID, false);
		}

		foreach (GameObject normalItem in normalPTObjs) {
			// Each occupant is moved into the slot object at its own index; empty slots are
			// skipped.
			var parent = normalPTSlot [System.Array.IndexOf (normalPTObjs.ToArray (), normalItem)].transform;
			if (normalItem  != null) {
				normalItem.transform.SetParent (parent,false);
			}
		}

		foreach (GameObject spItem in spPTObjs) {
			var parent = spPTSlot [System.Array.IndexOf (spPTObjs.ToArray (), spItem)].transform;
			if (spItem  != null) {
				spItem.transform.SetParent (parent,false);
			}
		}

		// Entries of the party stay chosen in the new list, and their slot frees them when it
		// takes another.
		foreach (Transform item in itemsParent) {
			string id = item.GetComponent<PTSelectPocha> ().ID;
			// IndexOf gives the first slot holding the ID, or -1; an ID present in both lists
			// fills a slot in each.
			int no = PlayerData.psavedata.PPochasPirtys [0].NormalPochas.IndexOf (id);
			if (no >= 0) {
				ChangeNormal (no, item.gameObject);
			}
			no = PlayerData.psavedata.PPochasPirtys [0].SpPochas.IndexOf (id);
			if (no >= 0) {
				ChangeSP (no, item.gameObject);
			}
		}
	}

	public void ShowSortlist(){
		GameObject sortPanelObj = Instantiate (Resources.Load ("PTSelect/PanelSortPTSelect")) as GameObject;
		sortPanelObj.transform.SetParent (gameObject.transform.parent.transform,false);
		sortPanelObj.GetComponent<PopMsgAnimation> ().IsIgnoreTimeScale = true;
		sortPanelObj.GetComponent<PTSelectSort> ().EventSelectSortType.AddListener (ChangeList);
	}

	public void ChangeList(int no){
		curretSortType = no;
		textSortName.text = GetSortName (curretSortType);
		StartCoroutine (LoadPocha ());
	}

	private string GetSortName(int no){
		string sortName;
		switch (no) {
		case 0:
			sortName = "タイプ\n(ノーマル)";
			break;
		case 1:
			sortName = "タイプ\n(スペシャル)";
			break;
		case 2:
			sortName = "ずかん\n番号";
			break;
		case 3:
			sortName = "入手日";
			break;
		case 4:
			sortName = "シリーズ";
			break;
		default:
			sortName = "タイプ\n(ノーマル)";
			break;
		}
		return sortName;
	}

	void OnDestroy(){
		PlayerData.SaveToJson ();
	}

	public void ShowHelp(){
		HelpMessageManager.ShowTutorialImg (GlobalDB.helpImgNames [2], GlobalDB.helpImgTitles [2], true);
	}



	#region ISubPanel

	/// <summary>
	/// 移動完了時の処理
	/// </summary>
	public void MoveInComplete() {
		HelpMessageManager.ShowTutorialImg (GlobalDB.helpImgNames [2], GlobalDB.helpImgTitles [2],false);
	}

	public void MoveOutComplete() {
	}

	#endregion
}
