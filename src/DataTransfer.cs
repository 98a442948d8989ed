using UnityEngine;

/// <summary>
/// On the home scene's DataTransfer object: shows the data transfer panel when a transfer is
/// pending (PlayerPrefs "DataTransform" is 1) and clears the pending flag, so it shows once.
/// </summary>
public class DataTransfer : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key of the pending flag; 1 while a transfer is pending.
	/// </summary>
	private const string PREFS_KEY = "DataTransform";

	/// <summary>
	/// The data transfer panel, a child kept inactive until shown.
	/// </summary>
	[SerializeField]
	private GameObject panelObj;

	/// <summary>
	/// Shows the panel and clears the pending flag.
	/// </summary>
	public void ShowDataTransfer()
	{
		PlayerPrefs.SetInt(PREFS_KEY, 0);
		PlayerPrefs.Save();
		this.panelObj.SetActive(true);
	}

	/// <summary>
	/// Close button of the panel.
	/// </summary>
	public void BtnClose()
	{
		this.panelObj.SetActive(false);
	}
}
