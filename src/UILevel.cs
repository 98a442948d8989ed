/*
 * Polls the save data every 10 ms of real time to show the player's level and experience, and
 * performs a level-up when experience passes the next threshold. Each level-up grants the item
 * listed for the level being left, raises the level, carries leftover experience forward, plays a
 * sound and effect, and notifies SubPanelManager. At the last table level it shows a max state and
 * the polling coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UILevel : MonoBehaviour {
    [SerializeField]
    private Text textLevel;
    [SerializeField]
    private Text textExp;
    [SerializeField]
    private Slider sliderExp;
    [SerializeField]
    private GameObject effectObj;
    [SerializeField]
    private GameObject subPanelObj;

    void Start() {
        StartCoroutine(CheckLevel());
    }

    private IEnumerator CheckLevel(){
        while (true) {
            // levelListData is indexed by the current level, so entry L holds the threshold for
            // leaving level L.
            if (PlayerData.psavedata.PlayerLevel < GlobalDB.levelListData.Length) {
                int nextExp = GlobalDB.levelListData [PlayerData.psavedata.PlayerLevel].Nextexp;
                SetEXP (PlayerData.psavedata.PlayerExp, nextExp);
                SetLevel (PlayerData.psavedata.PlayerLevel);

                // Only one level is gained per tick: level 3 with exp 120 and Nextexp 100 becomes
                // level 4 with exp 20, and any further surplus is handled on later ticks.
                if (PlayerData.psavedata.PlayerExp > nextExp && GlobalDB.levelListData.Length > PlayerData.psavedata.PlayerLevel) {
                    // Runs before the increment, so the bonus comes from the entry of the level
                    // being left.
                    CheckLevelUpBonus ();
                    PlayerData.psavedata.PlayerLevel += 1;
                    PlayerData.psavedata.PlayerExp -= nextExp;
                    LevelUp ();
                    PlayerData.AnalyticsSendLevel();
                }
            } else {
                textLevel.text = "LvMax";
                textExp.text = "100%";
                sliderExp.value = 1.0f;
                break;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }

    private void CheckLevelUpBonus(){
        if (GlobalDB.levelListData [PlayerData.psavedata.PlayerLevel].Getitemid != string.Empty) {
            PlayerData.DropStockList.Add(GlobalDB.levelListData [PlayerData.psavedata.PlayerLevel].Getitemid);

            // The help message shows only when the current level equals the Level of the first
            // table entry granting this item and the item is not yet released.
            if (GlobalDB.levelListData[ PlayerData.psavedata.PlayerLevel ].Getitemid == "ID_POCHA_0037" && !PlayerData.psavedata.PPochaData[ "ID_POCHA_0037" ].IsReleasePocha) {
                var firstbome = GlobalDB.levelListData.First( p => p.Getitemid == "ID_POCHA_0037" );
                if (PlayerData.psavedata.PlayerLevel == firstbome.Level) {
                    HelpMessageManager.SetNormalMessage(HelpMessageKey.FirstBom);
                }
            }

            if (GlobalDB.levelListData[ PlayerData.psavedata.PlayerLevel ].Getitemid == "ID_POCHA_0039" && !PlayerData.psavedata.PPochaData[ "ID_POCHA_0039" ].IsReleasePocha) {
                var first = GlobalDB.levelListData.First( p => p.Getitemid == "ID_POCHA_0039" );
                if (PlayerData.psavedata.PlayerLevel == first.Level) {
                    HelpMessageManager.SetNormalMessage(HelpMessageKey.FirstRare1);
                    HelpMessageManager.SetNormalMessage(HelpMessageKey.FirstRare2);
                }
            }
        }
    }

    private void SetEXP(float cExp, float nExp){
        float progress = cExp / nExp;
        // The 0% format scales by 100, so 45 of 100 shows 45%.
        textExp.text = progress.ToString("0%");
        sliderExp.value = progress;
    }

    private void SetLevel(int clevel){
        // D3 pads to three digits, so level 7 shows Lv007.
        textLevel.text = "Lv" + clevel.ToString ("D3");
    }

    private void LevelUp(){
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_LevelUp);
        GameObject objLevelUpText = Instantiate (Resources.Load ("Effects/TexLevelUp")) as GameObject;
        objLevelUpText.transform.SetParent (effectObj.transform, false);
        subPanelObj.GetComponent<SubPanelManager>().PlayerLevelUp();
    }

    public void DebugLevelUp(){
        if (PlayerData.psavedata.PlayerLevel < GlobalDB.levelListData.Length) {
            CheckLevelUpBonus();
            PlayerData.psavedata.PlayerLevel += 1;
            // Unlike CheckLevel, this resets experience to zero and sends no analytics.
            PlayerData.psavedata.PlayerExp = 0;
            LevelUp ();
        }
    }
}
