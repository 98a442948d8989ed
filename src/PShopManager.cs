/*
 * Fills the shop list with coin-purchasable pochas the player does not own yet, adding one item
 * prefab every 0.01 real seconds. Items the player's level already allows come first, followed by
 * level-locked ones. If none qualify, a sold-out notice is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PShopManager : MonoBehaviour,ISubPanel
{
	[SerializeField] private Transform itemsParent = null;
    [SerializeField] private GameObject soldOutObj = null;


	void Start()
    {
		this.soldOutObj.SetActive(false);

        this.StartCoroutine(this.LoadPocha());
    }
    
    private IEnumerator LoadPocha()
    {
		// Both queries skip Rare and already owned entries and sort by required level; at level 5,
		// requirements 8, 3 and 5 are listed as 3 and 5, then 8 as locked.
		var purchasableDatas = GlobalDB.pochadbdatas.Where(p => p.POPENCONDITION == POpenCondition.Purchase && p.PRARETYPE != PRareType.Rare && p.Open_pram1 <= PlayerData.psavedata.PlayerLevel && !PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha).OrderBy(p => p.Open_pram1).ToArray();
		var levelLockedDatas = GlobalDB.pochadbdatas.Where(p => p.POPENCONDITION == POpenCondition.Purchase && p.PRARETYPE != PRareType.Rare && p.Open_pram1 > PlayerData.psavedata.PlayerLevel && !PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha).OrderBy(p => p.Open_pram1).ToArray();
		
		var pdatas = purchasableDatas.Concat(levelLockedDatas).ToArray();
		
		foreach(var pdata in pdatas)
        {
            var obj = Instantiate(Resources.Load("PShop/Item")) as GameObject;
			if (PlayerData.psavedata.PlayerLevel >= pdata.Open_pram1) obj.GetComponent<PShopPocha>().SetID(pdata.ID, true);
			else obj.GetComponent<PShopPocha>().SetID(pdata.ID, false);
            obj.transform.SetParent(itemsParent, false);
            yield return new WaitForSecondsRealtime(0.01f);
        }
        
        // This runs after every item is added, so the notice appears only for an empty list.
        if(pdatas.Count() <= 0)
        {
            this.soldOutObj.SetActive(true);
        }
    }
    
	public void ShowHelp()
	{
		HelpMessageManager.ShowTutorialImg(GlobalDB.helpImgNames[1], GlobalDB.helpImgTitles[1], true);
	}

	public void MoveInComplete()
	{
        HelpMessageManager.ShowTutorialImg(GlobalDB.helpImgNames[1], GlobalDB.helpImgTitles[1], false);
	}

	public void MoveOutComplete()
	{
		
	}
}
