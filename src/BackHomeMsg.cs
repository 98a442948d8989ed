using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On the game scene's system object: asks whether to go back home, and on yes saves the game and
/// loads the home scene.
/// </summary>
public class BackHomeMsg : MonoBehaviour
{
	/// <summary>
	/// Name of the home scene.
	/// </summary>
	private const string HOME_SCENE = "home";

	/// <summary>
	/// Shows the yes/no message as a child of this object.
	/// </summary>
	public void CreateQuitMsg()
	{
		GameObject obj = Instantiate(Resources.Load("System/SelectMessage")) as GameObject;
		obj.transform.SetParent(this.gameObject.transform, false);
		// Time may be stopped by an open sub panel.
		obj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
		obj.GetComponent<SelectMessage>().Init("ホームに戻りますか？", AfterQuitMsg);
	}

	/// <summary>
	/// On yes, saves the pochas on the stage with the rest of the save data, then loads the home
	/// scene.
	/// </summary>
	public void AfterQuitMsg(bool _result)
	{
		if (!_result) {
			return;
		}
		GameObject.Find("GameManager").GetComponent<GameManager>().SavePlayerData();
		SceneManager.LoadScene(HOME_SCENE);
	}
}
