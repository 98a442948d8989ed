/*
 * Sets the small icon sprites for the normal and special slots of the first saved party, and shows
 * a chosen number of shoot icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPochaStock : MonoBehaviour {
    [SerializeField]
    public List<Image> imgNormlIcons;
    [SerializeField]
    public List<Image> imgSpIcons;
    [SerializeField]
    public List<Image> imgShootIcons;
	// Use this for initialization
	void Start () {
        ReLoad();
    }

    public void ReLoad() {
        // Loops up to the GlobalDB slot counts, so each list needs at least that many entries;
        // null entries are skipped.
        for (int i = 0; i < GlobalDB.NUMBER_NORMLSLOT; i++) {
            if (imgNormlIcons[i] != null) {
                imgNormlIcons[i].sprite = Resources.Load<Sprite>("PochaIcon/small/" + PlayerData.psavedata.PPochasPirtys[0].NormalPochas[i]);
            }
        }

        for (int i = 0; i < GlobalDB.NUMBER_SPSLOT; i++) {
            if (imgSpIcons[i] != null) {
                imgSpIcons[i].sprite = Resources.Load<Sprite>("PochaIcon/small/" + PlayerData.psavedata.PPochasPirtys[0].SpPochas[i]);
            }
        }
    }

    public void ChangeVisiblePocha(int num) {
        int count = 0;
        // Hides icons from the front: five icons with num 2 hide the first three, and a num above
        // the count shows all.
        int hiddenCount = imgShootIcons.Count - num;
        foreach (var img in imgShootIcons) {
            if (count < hiddenCount) {
                img.enabled = false;
            } else {
                img.enabled = true;
            }
            count++;
        }
    }
}
