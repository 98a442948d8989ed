/*
 * Loads a named prefab from Resources into this panel, pauses game time and slides the panel in
 * from the right; a later call slides it out and tears it down. The in path runs LoadResource,
 * MovieInPanel and MovieInPanelAfter, and the out path runs MovieOutPanel then DestroySubPanel,
 * which undoes the pause and the main-UI lock. It also sets the states of two buttons and reacts
 * to level-ups.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class SubPanelManager : MonoBehaviour {
    [SerializeField]
    private GameObject mainStageObj;
    [SerializeField]
    private GameObject gameUIObj;
    [SerializeField]
    private GameObject pochasObj;
    [SerializeField]
    private GameObject rightMenuObj;
    [SerializeField]
    private GameObject pochaStockObj;
    [SerializeField]
    private GameManager gameManager;
    [SerializeField]
    private GameObject pShopBtnObj;
    [SerializeField]
    private GameObject ptSelectBtnObj;
    [SerializeField]
    private GameObject loginBonusObj;
    /// <summary>
    /// Holds the loaded panel, and while it is non-null a second LoadResource call is ignored. Once
    /// DestroySubPanel destroys it, Unity's overloaded equality makes it compare equal to null
    /// again.
    /// </summary>
    private GameObject currentPanel = null;
    // Use this for initialization
    void Start() {
        // Parks the panel 640 units to the right, the same off-screen x that MovieOutPanel returns
        // it to.
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.right * 640.0f;
        if (PlayerData.psavedata.IsPShopUnLock) {
            PShopChangeNormalStatu();
        } else {
            PShopChangeLockStatu();
        }

        if (PlayerData.psavedata.IsPTSelectUnLock) {
            PTSelectChangeNormalStatu();
        } else {
            PTSelectChangeLockStatu();
        }
    }

    public void LoadResource(string pname) {
        if (currentPanel == null) {
            gameManager.MainUITouchable(false);
            // Loads from the SubPanel folder, so a pname of Shop loads SubPanel/Shop. The prefab
            // must carry an ISubPanel component for the later callbacks.
            currentPanel = Instantiate(Resources.Load("SubPanel/" + pname)) as GameObject;
            currentPanel.transform.SetParent(this.gameObject.transform, false);
            rightMenuObj.GetComponent<UIRightMenu>().MoveSubMenu();
            MovieInPanel();
        }
    }

    public void MovieInPanel() {
        // Freezes scaled game time; SetUpdate(true) makes the slide run on unscaled time so it
        // still plays at timeScale 0.
        Time.timeScale = 0.0f;
        this.gameObject.GetComponent<RectTransform>().DOAnchorPosX(0.0f, 0.5f).SetUpdate(true).OnComplete(MovieInPanelAfter);
    }

    public void MovieInPanelAfter() {
        currentPanel.GetComponent<ISubPanel>().MoveInComplete();
    }

    public void MovieOutPanel() {
        this.gameObject.GetComponent<RectTransform>().DOAnchorPosX(640.0f, 0.5f).SetUpdate(true).OnComplete(DestroySubPanel);
        pochaStockObj.GetComponent<UIPochaStock>().ReLoad();
    }

    public void DestroySubPanel() {
        currentPanel.GetComponent<ISubPanel>().MoveOutComplete();
        gameManager.MainUITouchable(true);
        Time.timeScale = 1.0f;
        // Removes every child, not only currentPanel.
        foreach (Transform n in this.gameObject.transform) {
            UnityEngine.Object.Destroy(n.gameObject);
        }
    }

    public void PShopChangeNewStatu() {
        pShopBtnObj.GetComponent<UIPShop>().ChangeNewStatu();
    }

    public void PShopChangeNormalStatu() {
        pShopBtnObj.GetComponent<UIPShop>().ChageUnLockStatu();
    }

    public void PShopChangeLockStatu() {
        pShopBtnObj.GetComponent<UIPShop>().ChangeLockStatu();
    }

    public void PTSelectChangeNormalStatu() {
        ptSelectBtnObj.GetComponent<UIPShop>().ChageUnLockStatu();
    }

    public void PTSelectChangeLockStatu() {
        ptSelectBtnObj.GetComponent<UIPShop>().ChangeLockStatu();
    }

    public void PTSelectChangeNewStatu() {
        ptSelectBtnObj.GetComponent<UIPShop>().ChangeNewStatu();
    }

    public void PlayerLevelUp() {
        // Runs after UILevel has raised PlayerLevel, so the check uses the level just reached.
        // While the shop is locked, new entries unlock it only at the tutorial level, and at other
        // levels nothing is shown.
        if (CheckNewPocha()) {
            if (!PlayerData.psavedata.IsPShopUnLock) {
                if (PlayerData.psavedata.PlayerLevel == GlobalDB.TUTORIAL_UNLOCK_PSHOPLEVEL) {
                    HelpMessageManager.SetPriorityMessage(HelpMessageKey.PShopOpen1);
                    HelpMessageManager.SetPriorityMessage(HelpMessageKey.PShopOpen2);
                    PShopChangeNewStatu();
                    PlayerData.psavedata.IsPShopUnLock = true;
                }
            } else {
                HelpMessageManager.SetNormalMessage(HelpMessageKey.NewPocha);
                PShopChangeNewStatu();
            }
        }
        loginBonusObj.GetComponent<LoginBonus>().CheckLoginBonus();
    }

    public void ReleasePTSelect() {
        HelpMessageManager.SetPriorityMessage(HelpMessageKey.PTSelectOpen1);
        HelpMessageManager.SetPriorityMessage(HelpMessageKey.PTSelectOpen2);
        PTSelectChangeNewStatu();
    }

    private bool CheckNewPocha() {
        // True when any entry opens on level-up, is not Rare, has Open_pram1 equal to the current
        // level and is not yet released. Reaching level 5 matches an entry whose Open_pram1 is 5.
        return GlobalDB.pochadbdatas.Any(p =>
                                    p.POPENCONDITION == POpenCondition.LevelUp &&
                                    p.PRARETYPE != PRareType.Rare &&
                                    p.Open_pram1 == PlayerData.psavedata.PlayerLevel &&
                                    !PlayerData.psavedata.PPochaData[ p.ID ].IsReleasePocha
                                    );
    }
}
