/*
 * Switches a button between three looks: locked (disabled, lock sprite), unlocked (enabled, unlock
 * sprite) and new (unlocked plus the new icon).
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPShop : MonoBehaviour {
    [SerializeField]
    private Sprite lockSprite;
    [SerializeField]
    private Sprite unLockSprite;
    [SerializeField]
    private GameObject newIconObj;

    public void ChangeNewStatu() {
        this.gameObject.GetComponent<Button>().enabled = true;
        this.gameObject.GetComponent<Image>().sprite = unLockSprite;
        // The new icon is optional, and buttons without one skip it in every state.
        if (newIconObj != null) {
            newIconObj.SetActive(true);
        }
    }

    public void ChageUnLockStatu() {
        this.gameObject.GetComponent<Button>().enabled = true;
        this.gameObject.GetComponent<Image>().sprite = unLockSprite;
        if (newIconObj != null) {
            newIconObj.SetActive(false);
        }
    }

    public void ChangeLockStatu() {
        // Only the Button component is disabled, so the object stays visible with the lock sprite.
        this.gameObject.GetComponent<Button>().enabled = false;
        this.gameObject.GetComponent<Image>().sprite = lockSprite;
        if (newIconObj != null) {
            newIconObj.SetActive(false);
        }
    }
}
