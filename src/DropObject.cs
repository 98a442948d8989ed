/*
 * A party slot that shows the pocha saved at index slotNo - 1 of the first party, previews a
 * roster entry dragged over it, and on drop stores that entry's ID in the save. The dragged
 * object's parent must carry a PTSelectPocha, and entries already marked IsSelect are ignored.
 * Only an entry whose RareType equals this slot's type is accepted; any other type shows
 * batuIconObj while hovering. nowSprite holds the committed icon that pointer exit restores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropObject : MonoBehaviour, IDropHandler, IPointerExitHandler , IPointerEnterHandler {
	public Image iconImage;
	private Sprite nowSprite;

	[SerializeField]
	private int slotNo;
	[SerializeField]
	private PRareType type;

	[SerializeField]
	private GameObject	batuIconObj;

	public MyIntCallback dropEvent;

	/// <summary>
	/// slotNo is one-based, so slot 1 reads list index 0. A type other than Normal or SP loads
	/// nothing here and falls through to the dummy icon, as does an ID with no matching sprite.
	/// </summary>
	void Start () {
		switch (type) {
		case PRareType.Normal:
			nowSprite = Resources.Load<Sprite> ("PochaIcon/large/" + PlayerData.psavedata.PPochasPirtys [0].NormalPochas [slotNo - 1]);
			break;
		case PRareType.SP:
			nowSprite = Resources.Load<Sprite> ("PochaIcon/large/" + PlayerData.psavedata.PPochasPirtys [0].SpPochas [slotNo - 1]);
			break;
		}

		//もしスプライトが無ければダミーを読み込む
		if (nowSprite == null) {
			nowSprite = Resources.Load<Sprite> ("PochaIcon/large/" + "dummy");
		}

		gameObject.GetComponent<Image> ().sprite = nowSprite;
	}

	public void OnPointerEnter(PointerEventData pointerEventData) {
		if (pointerEventData.pointerDrag == null) {
			return;
		}
		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> () == null) {
			return;
		}
		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().IsSelect) {
			return;
		}
		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().RareType == type) {
			Image selectImg = pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().PImg;
			iconImage.sprite = selectImg.sprite;
			// Vector4.one * 0.6f converts to a colour of 0.6 in every channel, alpha included, so
			// the preview is dimmed and partly see-through until exit or drop.
			iconImage.color = Vector4.one * 0.6f;
		} else {
			batuIconObj.SetActive (true);
		}
	}

	public void OnPointerExit(PointerEventData pointerEventData) {

		// The mismatch marker is hidden first so it never outlives the hover; a mismatched or
		// already chosen entry then leaves the icon alone, since enter never changed it.
		batuIconObj.SetActive (false);

		if (pointerEventData.pointerDrag == null || pointerEventData.pointerDrag.transform.parent.gameObject.GetComponent<PTSelectPocha> () == null) {
			iconImage.sprite = nowSprite;
			iconImage.color = Vector4.one;
			return;
		}

		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().IsSelect) {
			return;
		}

		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().RareType == type) {
			iconImage.sprite = nowSprite;
			// A slot whose committed sprite is null is drawn fully transparent rather than as a
			// plain white box.
			if (nowSprite == null) {
				iconImage.color = Vector4.zero;
			} else {
				iconImage.color = Vector4.one;
			}
		}
	}

	public void OnDrop(PointerEventData pointerEventData) {

		if (pointerEventData.pointerDrag == null) {		//ドラッグされてきたオブジェクトが無かったらお帰り
			return;
		}

		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> () == null) {		//ドラッグされてきたオブジェクトにポチャ情報が無かったらお帰り
			return;
		}

		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().IsSelect) {		//すでに使われていたら変更せずお帰り
			return;
		}

		if (pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().RareType == type) {		//ドラッグされてきたオブジェクトのレアリティじゃない場合はお帰り


			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_PochaSelect);
			// Receives the zero-based slot index and the dragged entry's parent, the same (int,
			// GameObject) shape that ChangeNormal and ChangeSP take; it fires before the icon and
			// the save are updated.
			dropEvent.Invoke (slotNo - 1, pointerEventData.pointerDrag.transform.parent.gameObject);
			Image selectImg = pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().PImg;
			iconImage.sprite = selectImg.sprite;
			nowSprite = selectImg.sprite;
			iconImage.color = Vector4.one;

			//プレイヤーデータを変更
			switch (type) {
			case PRareType.Normal:
				PlayerData.psavedata.PPochasPirtys [0].NormalPochas [slotNo - 1] = pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().ID;
				break;
			case PRareType.SP:
				PlayerData.psavedata.PPochasPirtys [0].SpPochas [slotNo - 1] = pointerEventData.pointerDrag.transform.parent.GetComponent<PTSelectPocha> ().ID;
				break;
			}
		}

		// Reached on every drop past the IsSelect check, matching or not, so a marker left by
		// enter is cleared.
		batuIconObj.SetActive (false);
	}
}
