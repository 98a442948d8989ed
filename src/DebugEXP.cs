/*
 * Each frame shows current experience over the next level's requirement, plus total experience;
 * past the last level-table entry it shows 0/0.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugEXP : MonoBehaviour {

	[SerializeField] Text textExp;
	
	void Update () {
		if (PlayerData.psavedata.PlayerLevel < GlobalDB.levelListData.Length)
		{
			textExp.text = PlayerData.psavedata.PlayerExp.ToString() + "/" + GlobalDB.levelListData[PlayerData.psavedata.PlayerLevel].Nextexp.ToString() + "\n" + PlayerData.psavedata.PlayerToltaExp.ToString();
		}
		else
		{
			textExp.text = "0/0" + "\n" + PlayerData.psavedata.PlayerToltaExp.ToString();
		}
	}
}
