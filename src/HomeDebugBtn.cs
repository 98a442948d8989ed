/*
 * Opens the debug panel over the home UI. Raycasts on the Canvas/UI group are turned off while the
 * panel is up, and the close callback handed to OpenPanel turns them back on.
 */
using UnityEngine;

public class HomeDebugBtn : MonoBehaviour
{
	GameObject cGroup;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
    {
		cGroup = GameObject.Find("Canvas/UI");
	}

	/// <summary>
	/// デバッグ画面を出す
	/// </summary>
	public void ShowDebug()
	{
		// ブロックを切る
		this.cGroup.GetComponent<CanvasGroup>().blocksRaycasts = false; 

		GameObject debug = Instantiate(Resources.Load("Debug/PanelDebug")) as GameObject;
		// Parented to the UI group's parent, so the panel sits beside the blocked group rather
		// than inside it.
		debug.transform.SetParent(cGroup.transform.parent.transform, false);
		debug.transform.GetComponent<DebugPanel>().OpenPanel(CallbackCloseSubMenu);
	}
	
	/// <summary>
	/// デバッグ画面を閉じたコールバック
	/// </summary>
	public void CallbackCloseSubMenu()
	{
		// ブロックを戻す
		this.cGroup.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
}
