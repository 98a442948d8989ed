/*
 * Roster entry that stores a pocha's ID, rarity and chosen flag, loads its icon and rarity badge
 * from Resources by ID, and greys itself while chosen. SetID fills it after creation, and
 * DropObject and PTSelectManager read ID, RareType, IsSelect and PImg from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PTSelectPocha : MonoBehaviour{
	private string id;
	public string ID {
		get { return id; }
		set { id = value; }
	}

	private bool isSelect = false;
	public bool IsSelect{
		get { return isSelect; }
		set { isSelect = value; }
	}

	private PRareType rareType;
	public PRareType RareType{
		get { return rareType; }
		set { rareType = value; }
	}

	[SerializeField]
	private Image	pImg;
	public Image PImg{
		get { return pImg; }
	}
	[SerializeField]
	private Image	pType;

	[SerializeField]
	private Material grayScaleMat;

	/// <summary>
	/// Chosen entries get a gray background and grayScaleMat on the icon; clearing the flag
	/// restores white and the default material.
	/// </summary>
	public void ChangeSelectable(bool isSel){
		IsSelect = isSel;
		if (isSel) {
			gameObject.GetComponent<Image> ().color = Color.gray;
			pImg.material = grayScaleMat;
			IsSelect = true;
		} else {
			gameObject.GetComponent<Image> ().color = Color.white;
			pImg.material = null;
			IsSelect = false;
		}
	}

	public void SetID(string pid,bool isSel){
		ID = pid;
		IsSelect = isSel;

		// First throws InvalidOperationException when no database row has this ID.
		PochadbData data = GlobalDB.pochadbdatas.First (p => p.ID == pid);

		if (pImg != null) {
			pImg.sprite = Resources.Load<Sprite> ("PochaIcon/large/" +pid);
			if (pImg.sprite == null) {
				pImg.sprite = Resources.Load<Sprite> ("PochaIcon/large/" +"dummy");
			}
			ChangeSelectable (isSel);
		}

		// RareType is only set when a badge Image is assigned; otherwise it keeps its default
		// value. An unlisted rarity destroys the badge object.
		if (pType != null) {
			RareType = data.PRARETYPE;
			switch (data.PRARETYPE) {
			case PRareType.Normal:
				pType.sprite = Resources.Load<Sprite> ("UI/common_icon_normal");
				break;
			case PRareType.SP:
				pType.sprite = Resources.Load<Sprite> ("UI/common_icon_sp");
				break;
			case PRareType.Rare:
				pType.sprite = Resources.Load<Sprite> ("UI/common_icon_rare");
				break;
			default:
				Destroy (pType.transform.gameObject);
				break;
			}
		}
	}
}
