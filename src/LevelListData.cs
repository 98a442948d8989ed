using UnityEngine;

/// <summary>
/// One level row: the experience needed to leave the level and the item granted on leaving it.
/// </summary>
[System.Serializable]
public class LevelListData {

	// 変数の定義
	[SerializeField]
	private int    level;
	[SerializeField]
	private int    nextexp;
	/// <summary>
	/// A pocha ID, or an empty string when the level grants nothing; UILevel compares with
	/// string.Empty, so an empty cell must load as "", not null.
	/// </summary>
	[SerializeField]
	private string getitemid;


	public int Level {
	    get {
	            return this.level;
	    }
	    set {
	            this.level = value;
	    }
	}

	public int Nextexp {
	    get {
	            return this.nextexp;
	    }
	    set {
	            this.nextexp = value;
	    }
	}

	public string Getitemid {
	    get {
	            return this.getitemid;
	    }
	    set {
	            this.getitemid = value;
	    }
	}

}
