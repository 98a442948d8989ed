using UnityEngine;
using NCMB;

/// <summary>
/// Keeps the player's ranking entry (name and score) on NCMB. The entry is one object: the first
/// save creates it and later saves update it through the object id kept in the save data.
/// </summary>
public class QuickRanking
{
	/// <summary>
	/// NCMB class of the ranking entries.
	/// </summary>
	private const string CLASS_NAME = "QuickRanking";

	private const string FIELD_NAME = "name";
	private const string FIELD_SCORE = "score";

	private static QuickRanking instance;

	/// <summary>
	/// The one instance, made on first use.
	/// </summary>
	public static QuickRanking Instance {
		get {
			if (instance == null) {
				instance = new QuickRanking();
			}
			return instance;
		}
	}

	/// <summary>
	/// True when a user is logged in to NCMB, which saving needs.
	/// </summary>
	public bool CheckNCMBValid()
	{
		return NCMBUser.CurrentUser != null;
	}

	/// <summary>
	/// Saves the entry: updates the object objectId names, or creates one when objectId is empty.
	/// On success the object id is kept in the save data and the save data is written.
	/// </summary>
	public void SaveRanking(string name, int score, string objectId)
	{
		NCMBObject ranking = new NCMBObject(CLASS_NAME);
		if (!string.IsNullOrEmpty(objectId)) {
			ranking.ObjectId = objectId;
		}
		ranking[FIELD_NAME] = name;
		ranking[FIELD_SCORE] = score;
		ranking.SaveAsync((NCMBException e) => {
			if (e != null) {
				Debug.Log("ランキング保存失敗: " + e.ErrorMessage);
			} else {
				Debug.Log("ランキング保存成功");
				PlayerData.psavedata.NcmbRankingObjectID = ranking.ObjectId;
				PlayerData.SaveToJson();
			}
		});
	}
}
