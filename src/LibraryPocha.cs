/*
 * Fills one library entry from the pocha master data and the player's save: icon, three-digit
 * number, name, rarity icon and unread marker. SetID is called once after the prefab is created.
 * It reads the release flag once and uses it to choose between the full view and a black
 * silhouette with the name hidden. Released entries forward clicks through OnClickAction with
 * their ID. Unreleased entries whose open condition is Reserve remove themselves from the list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LibraryPocha : MonoBehaviour
{
    [SerializeField] private Image pImg		= null;
    [SerializeField] private Text pNo 		= null;
    [SerializeField] private Text pName		= null;
    [SerializeField] private Image pType	= null;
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

    /// <summary>
    /// Listeners subscribe through OnClickAction; it is raised with this entry's ID, and only for
    /// released entries.
    /// </summary>
    private OpenDetailEvent onClickAction = new OpenDetailEvent();
    public OpenDetailEvent OnClickAction
	{
		get
		{
			return onClickAction;
		}
	}

	public void SetID(string pid)
    {
		this.ID = pid;

        // First throws when no master row matches pid.
        PochadbData data = GlobalDB.pochadbdatas.First(p => p.ID == pid);
		var releaseFlag = PlayerData.psavedata.PPochaData[pid].IsReleasePocha;

        // 画像
		if (pImg != null)
		{
            pImg.sprite = Resources.Load<Sprite>("PochaIcon/large/" + pid);
            
            // 出てない時は表示しないようにしとっけど、用意してないのでパスする
            if (pImg.sprite == null)
            {
                pImg.sprite = Resources.Load<Sprite>("PochaIcon/large/dummy");
            }
            
            // A locked entry keeps its sprite but is tinted black, so only its outline shows.
            if(!releaseFlag)
            {
                pImg.color = Color.black;
            }
		}

        // No.
        if(pNo != null)
        {
            // D3 pads to three digits, so 7 shows as 007.
            pNo.text = data.Lib_no.ToString("D3");
        }

        // ぽちゃ名
        if (pName != null)
        {
            if (releaseFlag)
            {
                pName.text = GlobalDB.GetLocalizePochaName(data);
            }
            else
            {
                // The format has no digit placeholders, so the number is dropped and the literal
                // question marks are shown.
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
        if(newIcon != null)
        {
            if(!releaseFlag)
            {
                Destroy(newIcon);
            }
            else if(PlayerData.psavedata.PPochaData[pid].IsCheckLibrary)
            {
                Destroy(newIcon);
            }
        }

        // ボタン
        if (releaseFlag)
        {
            gameObject.GetComponent<Button>().onClick.AddListener(() => 
			{ 
				onClickAction.Invoke(ID);
			});
		}
		else
		{
            if(data.POPENCONDITION == POpenCondition.Reserve)
            {
                Destroy(gameObject);
            }
		}
    }
}
