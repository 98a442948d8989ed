/*
 * Runs one bonus round in which the player repeatedly opens present boxes. Start picks one rate
 * table for the whole bonus and turns the main UI off. StartBonus plays the logo, switches the
 * stage and sets IsStart after a 2 s wait. PlayingBonus then loads present chances: Judge rolls
 * the result in advance, PresentBoxManager shows the boxes, and OnBonusFinish receives the
 * callback. On a hit, GetItem drops pochas and loads the next chance, so rounds repeat until a
 * miss sets IsPlaying. FinishBonus switches the stage back and sets IsFinish after 2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using DG.Tweening;


public class PirtyTime : MonoBehaviour ,IBonus
{
	GameManager gameManager;
	Text textCommonCounter;
	PirtyTimeTableData tableData;
	/// <summary>
	/// Counts hits only, because Judge increments it on the hit branch alone. Judge uses it as the
	/// index into the rate table, so a miss keeps the same rate for the next chance.
	/// </summary>
	int currentNumber=0;
	PBoxItem currentPBoxItem;
	string currentPBoxItemParam;
	bool isTrueBox;
	/// <summary>
	/// boxLevel and isBigBox are written by Judge and read later by LoadPresentChance and
	/// SelectItemNumber, so Judge must run before either of them.
	/// </summary>
	int boxLevel;
	bool isBigBox;

	public bool IsStart {get;set;}
	public bool IsPlaying {get;set;}
	public bool IsFinish {get;set;}
	public int ExParam{get;set;}
	public PBonusType BonusType {get;set;}

	public GameObject BIconObj {get;set;}

	public PBoxItem CurrentPBoxItem{
		get{ 
			return currentPBoxItem;
		}
		set{ 
			currentPBoxItem=value;
		}
	}

	public string CurrentPBoxItemParam{
		get{ 
			return currentPBoxItemParam;
		}
		set{ 
			currentPBoxItemParam=value;
		}
	}

	public bool IsTrueBox{
		get{ 
			return isTrueBox;
		}
		set{ 
			isTrueBox=value;
		}
	}

	/// <summary>
	/// BIconObj must be assigned before Start, because its child Text becomes the drop counter.
	/// tableData is chosen only here, so every chance in this bonus uses the same table.
	/// </summary>
	void Start ()
	{
		textCommonCounter= BIconObj.transform.GetComponentInChildren<Text>();
		gameManager=GameObject.Find("GameManager").GetComponent<GameManager>();
		gameManager.MainUITouchable(false);
		tableData=SelectTable();
	}

	public void StartBonus(){
		ShowLogo();
	}

	public void PlayingBonus(){
		PlayerData.IsPirtyTime=true;
		HelpMessageManager.ShowTutorialImg(GlobalDB.helpImgNames[3],GlobalDB.helpImgTitles[3],false);
		LoadPresentChance();
	}

	public void FinishBonus(){
		PlayerData.IsPirtyTime=false;
		GameObject.Find("Stage").GetComponent<StageController>().ShiftToNormalStage("Normal_01");
		StartCoroutine(OutMoveInterval());
	}

	void ShowLogo(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_StartDoubleTime);
		HelpMessageManager.SetPriorityMessage(HelpMessageKey.StartPT);
		BonusdbData bonusdbdata=GlobalDB.bonusdbdatas.First(p=>p.PBONUSTYPE==BonusType);
		var logo = Instantiate(Resources.Load ("UI/logo/" + bonusdbdata.Filename)) as GameObject;
		logo.transform.SetParent(gameObject.transform,false);
		logo.transform.localScale=new Vector3(0,0,0);
		var effect = Instantiate(Resources.Load("Effects/DoubleTimeStartEffect")) as GameObject;
		effect.transform.SetParent(gameObject.transform,false);

		Sequence sequence=DOTween.Sequence();
		// The logo pops to 1.2 scale with a bounce over 0.5 s, holds for 1.5 s, then shrinks over
		// 0.3 s. The stage switch waits for OnComplete.
		sequence.Append(logo.transform.DOScale(1.2f,0.5f).SetEase(Ease.OutBounce))
		.Append(logo.transform.DOScale(0,0.3f).SetDelay(1.5f)).OnComplete(AfterShowLogo);
	}

	void AfterShowLogo(){
		GameObject.Find("Stage").GetComponent<StageController>().ShiftToBonusStage("Bonus_01");
		StartCoroutine(InMoveInterval());
	}

	IEnumerator InMoveInterval(){
		yield return new WaitForSeconds(2);
		IsStart=true;
	}

	IEnumerator OutMoveInterval(){
		yield return new WaitForSeconds(2);
		PlayerData.IsPirtyTime=false;
		gameManager.MainUITouchable(true);
		IsFinish=true;
	}

	/// <summary>
	/// The bool argument is ignored. On a hit, the main UI is re-enabled and GetItem starts the
	/// drops, which end by loading another chance. On a miss, only IsPlaying is set and no new
	/// chance is loaded.
	/// </summary>
	public void OnBonusFinish(bool isResult){
		if(IsTrueBox){
			gameManager.MainUITouchable(true);
			GetItem();
		}else{
			IsPlaying=true;
		}
	}

	/// <summary>
	/// The outcome is decided by Judge before any box exists, so it is the same whichever box the
	/// player taps. The item, its parameter and the result are copied to the manager before
	/// SetPresentChance or SetBigPresentChance starts the drop.
	/// </summary>
	void LoadPresentChance()
	{
		textCommonCounter.text=string.Empty;
		IsTrueBox = Judge();
		var presentObj = Instantiate(Resources.Load<GameObject> ("Bonus/PlayPresentChance"));
		presentObj.transform.SetParent (transform.parent.transform,false);
		presentObj.GetComponent<RectTransform> ().localScale=Vector3.one;
		presentObj.GetComponent<PresentBoxManager>().EventFinishPChance.AddListener(OnBonusFinish);
		presentObj.GetComponent<PresentBoxManager>().CurrentPBoxItem=CurrentPBoxItem;
		presentObj.GetComponent<PresentBoxManager>().CurrentPBoxItemParam=CurrentPBoxItemParam;
		presentObj.GetComponent<PresentBoxManager>().IsTrueBox=IsTrueBox;
		if(isBigBox){
			presentObj.GetComponent<PresentBoxManager>().SetBigPresentChance(boxLevel);
		}else{
			presentObj.GetComponent<PresentBoxManager>().SetPresentChance(boxLevel);
		}
	}

	/// <summary>
	/// Example: a Ratetable of length 3 with currentNumber 4 gives index 4 % 3 = 1 when Rateloop is
	/// set. Without Rateloop, the index is clamped to the last entry, 2.
	/// </summary>
	public bool Judge()
	{
		float currentRate;
		int count= tableData.Ratetable.Length;
		if(tableData.Rateloop){
			currentRate=tableData.Ratetable[currentNumber%count];
		}else{
			if(currentNumber>=count){
				currentRate=tableData.Ratetable[count-1];
			}else{
				currentRate=tableData.Ratetable[currentNumber];
			}
		}

		boxLevel=SelectBoxLevel();
		// currentRate is a percentage. A rate of 25 hits about a quarter of the time, and a hit
		// then has a further 10% chance of becoming a big box.
		if(UnityEngine.Random.Range(0.0f,100.0f) < currentRate){
			if(UnityEngine.Random.Range(0.0f,100.0f) < 10.0f){
				isBigBox=true;
			}else{
				isBigBox=false;
			}
			CurrentPBoxItem=SelectItem(boxLevel);
			CurrentPBoxItemParam=SelectItemNumber(CurrentPBoxItem);
			currentNumber++;
			return true;
		}else{
			isBigBox=false;
			// A miss still sets an item with the parameter "0". PresentBoxManager then shows a
			// normal-pocha result with a count of zero.
			CurrentPBoxItem=PBoxItem.DropPochaPTRandom;
			CurrentPBoxItemParam="0";
			return false;
		}
	}

	/// <summary>
	/// Walks a cumulative sum of percentages. With rates 50, 30 and 20, a roll of 65 passes 50 and
	/// stops at 80, so the second entry's level is returned. If the rates sum to less than the
	/// roll, 0 is returned.
	/// </summary>
	public int SelectBoxLevel(){
		float rate=0f;
		float roll=UnityEngine.Random.Range(0.0f,100.0f);

		foreach(PirtyTimeBoxRateData rateData in GlobalDB.pirtyTimeBoxRateDatas){
			rate += rateData.Rate;
			if(roll <= rate){
				return rateData.Pboxlevel;
			}
		}
		return 0;
	}

	public PBoxItem SelectItem(int srcLevel)
	{
		float rate=0f;
		float roll=UnityEngine.Random.Range(0.0f,100.0f);
		
		// Uses the same cumulative walk over the item list for the given level. If no entry is
		// reached, PBoxItem.None is returned.
		foreach(PresentBoxItemData itemData in GlobalDB.ptpBoxItemDatas[srcLevel]){
			rate += itemData.Rate;
			if(roll <= rate){
				return itemData.PBOXITEM;
			}
		}
		return PBoxItem.None;
	}

	public string SelectItemNumber(PBoxItem srcPboxItem)
	{
		// Looks up the boxLevel field, not a parameter, so this only matches the list SelectItem
		// used when it is called right after SelectBoxLevel in Judge. The item must be in that
		// list, since First requires a match.
		PresentBoxItemData itemData =GlobalDB.ptpBoxItemDatas[boxLevel].First(p=>p.PBOXITEM==srcPboxItem);
		// The integer overload of Range excludes its maximum, so the +1 makes the range inclusive.
		// For example, min 2 and max 4 give 2, 3 or 4.
		int getNumber=UnityEngine.Random.Range(itemData.Getnumbermin,itemData.Getnumbermax+1);
		return getNumber.ToString();
	}

	public PirtyTimeTableData SelectTable()
	{
		float rate=0f;
		float roll=UnityEngine.Random.Range(0.0f,100.0f);

		foreach(PirtyTimeTableData TableData in GlobalDB.pirtyTimeTableDatas){
			rate += TableData.Selectrate;
				if(roll <= rate){
					return TableData;
				}
		}
		// Falls back to the first table when the Selectrate values sum to less than the roll.
		return GlobalDB.pirtyTimeTableDatas[0];
	}

	/// <summary>
	/// Only the three drop items start a coroutine here. For any other item, nothing is dropped and
	/// no further chance is loaded from this path.
	/// </summary>
	void GetItem()
	{
		switch(CurrentPBoxItem){
		case PBoxItem.DropPochaPTRandom:
			StartCoroutine(DropPTRandomPocha(int.Parse(CurrentPBoxItemParam)));
			break;
		case PBoxItem.DropPochaPTOnly:
			StartCoroutine(DropPTOnlyPocha(int.Parse(CurrentPBoxItemParam)));
			break;
		case PBoxItem.DropPochaRare:
			StartCoroutine(DropRarePocha(int.Parse(CurrentPBoxItemParam)));
			break;
		}
	}

	IEnumerator DropPTRandomPocha(int number){
		textCommonCounter.text=number.ToString();
		// The loop runs number times (i from 1 to number), so the counter ends at 0 after the
		// last drop.
		for (var i = 1; i <= number; i++) {
			Vector3 vec = new Vector3 (UnityEngine.Random.Range (-3.0f, 3.0f), 13.0f, 12.0f);
			textCommonCounter.text=(number-i).ToString();
			GameObject obj;
			float targetType = UnityEngine.Random.Range (0.0f, 100.0f);
			// SHOT_SPRATE is a percentage chance of taking a special slot instead of a normal
			// slot. Each drop rolls again.
			if (targetType <= GlobalDB.SHOT_SPRATE) {
				int targetPocha = UnityEngine.Random.Range (0, GlobalDB.NUMBER_SPSLOT);
				obj = gameManager.CreateSelectPocha (PlayerData.psavedata.PPochasPirtys [0].SpPochas [targetPocha]);
				
			} else {
				int targetPocha = UnityEngine.Random.Range (0, GlobalDB.NUMBER_NORMLSLOT);
				obj = gameManager.CreateSelectPocha (PlayerData.psavedata.PPochasPirtys [0].NormalPochas [targetPocha]);
			}
			obj.GetComponent<Pocha> ().SetAutoFlying ();
			obj.transform.position = vec;
			yield return new WaitForSeconds (0.4f);
		}
		// Once the drops end, the main UI is turned off again before the next chance is shown.
		gameManager.MainUITouchable(false);
		LoadPresentChance();
	}

	IEnumerator DropPTOnlyPocha(int number){
		textCommonCounter.text=number.ToString();
		// The slot is chosen once before the loop, so every drop in this item creates the same
		// normal pocha.
		int targetPocha = UnityEngine.Random.Range (0, GlobalDB.NUMBER_NORMLSLOT);
		for (var i = 1; i <= number; i++) {
			Vector3 vec = new Vector3 (UnityEngine.Random.Range (-3.0f, 3.0f), 13.0f, 12.0f);
			textCommonCounter.text=(number-i).ToString();
			GameObject obj;
			obj = gameManager.CreateSelectPocha (PlayerData.psavedata.PPochasPirtys [0].NormalPochas [targetPocha]);
			obj.GetComponent<Pocha> ().SetAutoFlying ();
			obj.transform.position = vec;
			yield return new WaitForSeconds (0.4f);
		}
		gameManager.MainUITouchable(false);
		LoadPresentChance();
	}

	IEnumerator DropRarePocha(int number){
		textCommonCounter.text=number.ToString();
		int targetPocha = UnityEngine.Random.Range (0, GlobalDB.NUMBER_SPSLOT);
		for (var i = 1; i <= number; i++) {
			Vector3 vec = new Vector3 (UnityEngine.Random.Range (-3.0f, 3.0f), 13.0f, 12.0f);
			textCommonCounter.text=(number-i).ToString();
			float targetType = UnityEngine.Random.Range (0.0f, 100.0f);
			GameObject obj;
				// Each drop asks GameManager for a rare pocha, and drops are spaced 0.6 s apart
				// instead of 0.4 s.
				obj = gameManager.CreateSelectPocha (gameManager.SelectRarePocha());
			obj.GetComponent<Pocha> ().SetAutoFlying ();
			obj.transform.position = vec;
			yield return new WaitForSeconds (0.6f);
		}
		gameManager.MainUITouchable(false);
		LoadPresentChance();
	}
}
