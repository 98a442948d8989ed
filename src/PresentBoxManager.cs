/*
 * Spawns either several boxes or one big box for a present chance, and reacts to the first one
 * tapped. PirtyTime fills the item, parameter and IsTrueBox before calling SetPresentChance or
 * SetBigPresentChance. After a tap, one coroutine shows the item and sound while another moves
 * every box out, then reports true through EventFinishPChance and destroys the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PresentBoxManager : MonoBehaviour
{
	[SerializeField]List<GameObject> selectPos;
	[SerializeField]GameObject centerPos;
	/// <summary>
	/// Set on the first tap and never cleared. The manager destroys itself afterwards, so only one
	/// box per chance can open.
	/// </summary>
	bool isSelectedPBox;
	bool isBigBox;
	PBoxItem currentPBoxItem;
	string currentPBoxItemParam;
	bool isTrueBox;

	BoolEvent eventFinishPChance=new BoolEvent();

	public BoolEvent EventFinishPChance{
		get{ 
			return eventFinishPChance;
		}
		set{ 
			eventFinishPChance=value;
		}
	}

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

	public void SetPresentChance(int srclevel)
	{
		StartCoroutine(DropSelectBox(srclevel));
	}

	public void SetBigPresentChance(int srclevel)
	{
		StartCoroutine(DropBigBox(srclevel));
	}

	public IEnumerator DropSelectBox(int srcLevel)
	{
		// One box is dropped per selectPos entry, 0.1 s apart. Every box gets the same IsTrueBox,
		// so the choice of box does not change the result.
		foreach(GameObject pBoxPos in selectPos){
			GameObject pBox = CreateBox(srcLevel);
			pBox.transform.SetParent(pBoxPos.transform,false);
			pBox.GetComponent<PresentBox>().DropBox();
			pBox.GetComponent<PresentBox>().EventOpenBox.AddListener(OpenBox);
			pBox.GetComponent<PresentBox>().IsTrueBox=IsTrueBox;
			isBigBox=false;
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1.0f);
		HelpMessageManager.SetPriorityMessage(HelpMessageKey.PBoxTouch);
	}

	public IEnumerator DropBigBox(int srcLevel)
	{
		GameObject pBox = CreateBox(srcLevel);
		pBox.transform.SetParent(centerPos.transform,false);
		pBox.GetComponent<PresentBox>().DropBox();
		pBox.GetComponent<PresentBox>().EventOpenBox.AddListener(OpenBox);
		// The big box is always marked true, whatever IsTrueBox holds.
		pBox.GetComponent<PresentBox>().IsTrueBox=true;
		isBigBox=true;
		yield return new WaitForSeconds(0.1f);
	}

	GameObject CreateBox(int pboxLevel)
	{
		// Shifts the level to a 1-based texture index and clamps it. Level 0 becomes tex_pbox1,
		// and level 5 becomes tex_pbox4.
		pboxLevel++;
		pboxLevel=Mathf.Clamp(pboxLevel,1,4);
		GameObject pBox = Instantiate(Resources.Load<GameObject> ("Bonus/PBox"));
		pBox.GetComponent<PresentBox>().SetPBoxType(pboxLevel);
		return pBox;
	}

	public void OpenBox(GameObject srcObj)
	{
		if(!isSelectedPBox){
			isSelectedPBox=true;
			srcObj.GetComponent<PresentBox>().OpenBox();
			StartCoroutine(FrameOutBox());
			StartCoroutine(ShowGetItem());
		}
	}

	IEnumerator ShowGetItem()
	{
		yield return new WaitForSeconds(1);
		GameObject obj = Instantiate (Resources.Load ("Bonus/PresentItem")) as GameObject;
		obj.transform.SetParent (transform.parent.transform,false);
		if (IsTrueBox) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_PresentHit);
		} else {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_PresentMiss);
		}
		// Both normal drop items are shown as normal pochas. Every case except NewFace parses the
		// parameter as an int, while NewFace passes it as a string.
		switch (CurrentPBoxItem) {
		case PBoxItem.DropPochaPTRandom:
			obj.GetComponent<PresentItemController> ().GetNormalPocha (int.Parse (CurrentPBoxItemParam));
			break;
		case PBoxItem.DropPochaPTOnly:
			obj.GetComponent<PresentItemController> ().GetNormalPocha (int.Parse (CurrentPBoxItemParam));
			break;
		case PBoxItem.DropPochaRare:
			obj.GetComponent<PresentItemController> ().GetRarePocha (int.Parse (CurrentPBoxItemParam));
			break;
		case PBoxItem.PochaCoin:
			obj.GetComponent<PresentItemController> ().GetPochaCoin (int.Parse (CurrentPBoxItemParam));
			break;
		case PBoxItem.MagicalCandy:
			obj.GetComponent<PresentItemController> ().GetMC (int.Parse (CurrentPBoxItemParam));
			break;
		case PBoxItem.BonusDoubleTime:
			obj.GetComponent<PresentItemController> ().GetBonus (PBonusType.DoubleTime);
			break;
		case PBoxItem.BonusPirtyTime:
			obj.GetComponent<PresentItemController> ().GetBonus (PBonusType.PirtyTime);
			break;
		case PBoxItem.NewFace:
			obj.GetComponent<PresentItemController> ().GetNewFace (CurrentPBoxItemParam);
			break;
		}
	}

	IEnumerator FrameOutBox()
	{
		yield return new WaitForSeconds(1);
		HelpMessageManager.TriggerTouch=true;
		// Also moves out the box that was opened, because every PresentBox under the slots is
		// included.
		if(!isBigBox){
			foreach(GameObject obj in selectPos){
				foreach (Transform trans in obj.transform) {
					if(trans.gameObject.GetComponent<PresentBox>()!=null){
						trans.gameObject.GetComponent<PresentBox>().FrameOut();
					}
				}
			}
		}else{
			centerPos.transform.GetComponentInChildren<PresentBox>().FrameOut();
		}
		yield return new WaitForSeconds(4);
		HelpMessageManager.TriggerTouch=true;
		FinishBonus();
	}

	void FinishBonus()
	{
		// Invokes before Destroy, so PirtyTime.OnBonusFinish runs while this object still exists.
		eventFinishPChance.Invoke(true);
		Destroy(gameObject);
	}
}
