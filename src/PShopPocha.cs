/*
 * Renders one shop item and runs the coin exchange for it. SetID draws the icon as a black
 * silhouette. Depending on isPurchasable, it shows either the price and exchange button or the
 * required level with the name hidden. PurchasePocha reads the price back from the cost label and
 * asks for confirmation. AfterPurchasePocha then spends the coins, marks the pocha owned and
 * saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PShopPocha : MonoBehaviour
{
	[SerializeField] private Image pImg			= null;
    [SerializeField] private Text pName 		= null;
    [SerializeField] private Image pType 		= null;
    [SerializeField] private Text pCost			= null;
	[SerializeField] private Text pLevel	    = null;
    [SerializeField] private GameObject pExchangeBtnObj = null;
    [SerializeField] private GameObject newIcon = null;
    
    private string id;
    public string ID
    {
        get
        {
            return id;
        }
        set
		{
			id = value;
		}
    }
    
    public void SetID(string pid, bool isPurchasable)
    {
		this.ID = pid;
		
		PochadbData data = GlobalDB.pochadbdatas.First(p => p.ID == pid);

        // 画像
		if (pImg != null)
		{
            pImg.sprite = Resources.Load<Sprite>("PochaIcon/large/" + pid);

            // 出てない時は表示しないようにしとっけど、用意してないのでパスする
            if (pImg.sprite == null)
            {
                pImg.sprite = Resources.Load<Sprite>("PochaIcon/large/dummy");
            }
            // Every shop item starts dark; its colour turns white only after a successful
            // exchange.
            pImg.color = Color.black;
		}

        // 金額
        if (pCost != null)
		{
            if(!isPurchasable)
            {
				pCost.transform.parent.gameObject.SetActive(false);
			}
			else
            {
				// This label is also the price source, since PurchasePocha and AfterPurchasePocha
				// parse it back.
				pCost.text = data.Opencost.ToString();
            }
		}
        
        // レベル
		if (pLevel != null)
		{
            if (!isPurchasable)
            {
				// Locked items show their requirement, for example Lv8.
				pLevel.text = "Lv" + data.Open_pram1.ToString();
            }
			else
            {
				pLevel.transform.gameObject.SetActive(false);
            }
		}
		
		// ぽちゃ名
        if (pName != null)
        {
            if (isPurchasable)
            {
				pName.text = GlobalDB.GetLocalizePochaName(data);
            }
            else
            {
                pName.text = data.Lib_no.ToString("？？？？");
            }
        }
		
        // ぽちゃのタイプ
		if (pType != null)
		{
			switch (data.PRARETYPE)
			{
				case PRareType.Normal:
					pType.sprite = Resources.Load<Sprite>("UI/common_icon_normal");
					break;
				case PRareType.SP:
					pType.sprite = Resources.Load<Sprite>("UI/common_icon_sp");
					break;
				case PRareType.Rare:
					pType.sprite = Resources.Load<Sprite>("UI/common_icon_rare");
					break;
				default:
					Destroy(pType.transform.gameObject);
					break;

			}
		}

		// 未読アイコン
		if (newIcon != null)
		{
            // A purchasable item seen for the first time keeps its marker this once and is
            // flagged, so the next build of the list drops the marker.
            if(!isPurchasable || PlayerData.psavedata.PPochaData[pid].IsCheckPShop)
			{
				Destroy(newIcon);
			}
			else if(isPurchasable)
			{
				PlayerData.psavedata.PPochaData[pid].IsCheckPShop = true;
			}
		}

		// レベル不足
        if(pExchangeBtnObj != null && !isPurchasable)
        {
			pExchangeBtnObj.SetActive(false);
        }
    }

    public void PurchasePocha()
    {
        // Int32.Parse throws if the label is not a number; with a cost of 300, a balance of 500
        // opens the confirmation and a balance of 200 opens the shortage notice.
        if (PlayerData.psavedata.Coin >= System.Int32.Parse(pCost.text))
        {
            GameObject obj = Instantiate(Resources.Load("System/SelectMessage")) as GameObject;
            // The dialog goes under this item's grandparent, while the result notices below go one
            // level higher.
            obj.transform.SetParent(base.gameObject.transform.parent.transform.parent.transform, false);
            obj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
            obj.GetComponent<SelectMessage>().Init("ぽちゃだまをこうかんしますか？", AfterPurchasePocha);
        }
        else
        {
            FailureTrade();
        }
    }

    public void AfterPurchasePocha(bool _result)
    {
        if(_result)
        {
            // SuccessTrade already saves, before the coin deduction and release below are applied;
            // the final SaveToJson is what stores them.
            SuccessTrade();

            PlayerData.psavedata.Coin -= System.Int32.Parse(pCost.text);
            PlayerData.psavedata.PPochaData[ID].IsReleasePocha = true;
            PlayerData.psavedata.PPochaData[ID].FirstGetTimePocha = System.DateTime.UtcNow;
            pImg.color = Color.white;

            if (pExchangeBtnObj != null)
            {
                pExchangeBtnObj.SetActive(false);
            }
			
            // The first exchange also calls ReleasePTSelect on the menu panel, found by its scene
            // path, and sets the flag so this happens once.
            if (!PlayerData.psavedata.IsPTSelectUnLock)
            {
                GameObject.Find("Canvas_Menu/Panel").GetComponent<SubPanelManager>().ReleasePTSelect();
                PlayerData.psavedata.IsPTSelectUnLock = true;
            }

			PlayerData.SaveToJson();
        }
    }

    private void FailureTrade()
    {
		GameObject obj = Instantiate(Resources.Load("System/ConfirmationMessage")) as GameObject;
		obj.transform.SetParent(base.gameObject.transform.parent.transform.parent.transform.parent.transform, false);
		obj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
		obj.GetComponent<SelectMessage>().Init("ぽちゃコインが\n足りません", null);
		
    }

    private void SuccessTrade()
    {
		GameObject obj = Instantiate(Resources.Load("System/ConfirmationMessage")) as GameObject;
		obj.transform.SetParent(base.gameObject.transform.parent.transform.parent.transform.parent.transform, false);
		obj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
		obj.GetComponent<SelectMessage>().Init("こうかんできました", null);

		PlayerData.SaveToJson();

		// Queues the ID in DropStockList and reports the unlock to analytics.
		PlayerData.DropStockList.Add(ID);
		
		PlayerData.AnalyticsSendUnLockPocha(ID);
    }

}
