/*
 * Forwards the home-menu request to BackHomeMsg on the system object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHome : MonoBehaviour {
    [SerializeField]
    private GameObject systemObj;

    public void OpenHomeMenu() {
        systemObj.GetComponent<BackHomeMsg>().CreateQuitMsg();
    }
}
