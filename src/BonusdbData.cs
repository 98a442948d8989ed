using UnityEngine;

/// <summary>
/// One bonus row: its type, the resource name of its prefab, icon and logo, whether it shows
/// a stock icon, and its extra parameter.
/// </summary>
[System.Serializable]
public class BonusdbData {

	// 変数の定義
	[SerializeField]
	private PBonusType pbonustype;
	[SerializeField]
	private string     filename;
	[SerializeField]
	private bool       usedicon;
	/// <summary>
	/// Passed to the bonus as IBonus.ExParam, e.g. which present-box table a present chance
	/// uses.
	/// </summary>
	[SerializeField]
	private int        exparam;


	public PBonusType PBONUSTYPE {
	    get {
	            return this.pbonustype;
	    }
	    set {
	            this.pbonustype = value;
	    }
	}

	public string Filename {
	    get {
	            return this.filename;
	    }
	    set {
	            this.filename = value;
	    }
	}

	public bool Usedicon {
	    get {
	            return this.usedicon;
	    }
	    set {
	            this.usedicon = value;
	    }
	}

	public int Exparam {
	    get {
	            return this.exparam;
	    }
	    set {
	            this.exparam = value;
	    }
	}

}
