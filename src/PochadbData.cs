/*
 * Serializable record with one private field per value, each marked SerializeField so Unity stores
 * it, and a property that reads or writes that field with no checks. The fields mix strings, ints,
 * bools and the enum types PRareType, POpenCondition, PSkill, PBonusType and PCharaCategory.
 * Nothing here validates or converts values, so any range or consistency rule must be kept by
 * whatever fills or reads these records.
 */
using UnityEngine;

[System.Serializable]
public class PochadbData {

	// 変数の定義
	[SerializeField]
	private string           id;
	[SerializeField]
	private int              lib_no;
	[SerializeField]
	private string           name_jp;
	[SerializeField]
	private string           name_en;
	[SerializeField]
	private string           description_jp;
	[SerializeField]
	private string           description_en;
	/// <summary>
	/// Enum fields are stored as their underlying integers, so reordering or renumbering members of
	/// these enums changes what existing records mean.
	/// </summary>
	[SerializeField]
	private PRareType        praretype;
	[SerializeField]
	private POpenCondition   popencondition;
	[SerializeField]
	private int              open_pram1;
	[SerializeField]
	private int              open_pram2;
	[SerializeField]
	private int              opencost;
	[SerializeField]
	private int              point;
	/// <summary>
	/// The three animationmain values are ints, while the matching animationsub values below are
	/// bools, so the two sets are not interchangeable.
	/// </summary>
	[SerializeField]
	private int              animationmain_shoot;
	[SerializeField]
	private int              animationmain_drop;
	[SerializeField]
	private int              animationmain_idle;
	[SerializeField]
	private bool             animationsub_shoot;
	[SerializeField]
	private bool             animationsub_drop;
	[SerializeField]
	private bool             animationsub_idle;
	[SerializeField]
	private PSkill           pskill;
	[SerializeField]
	private PBonusType       pbonustype;
	[SerializeField]
	private PCharaCategory   pcharacategory;
	[SerializeField]
	private string           filename;
	[SerializeField]
	private int              droppocha;


	/// <summary>
	/// Properties use mixed casings such as ID, Lib_no and PRARETYPE. Callers must use these exact
	/// names, which differ from the lower-case field names used for serialization.
	/// </summary>
	public string ID {
	    get {
	            return this.id;
	    }
	    set {
	            this.id = value;
	    }
	}

	public int Lib_no {
	    get {
	            return this.lib_no;
	    }
	    set {
	            this.lib_no = value;
	    }
	}

	public string Name_jp {
	    get {
	            return this.name_jp;
	    }
	    set {
	            this.name_jp = value;
	    }
	}

	public string Name_en {
	    get {
	            return this.name_en;
	    }
	    set {
	            this.name_en = value;
	    }
	}

	public string Description_jp {
	    get {
	            return this.description_jp;
	    }
	    set {
	            this.description_jp = value;
	    }
	}

	public string Description_en {
	    get {
	            return this.description_en;
	    }
	    set {
	            this.description_en = value;
	    }
	}

	/// <summary>
	/// The enum setters accept any value, including ones with no named member, because no check is
	/// made.
	/// </summary>
	public PRareType PRARETYPE {
	    get {
	            return this.praretype;
	    }
	    set {
	            this.praretype = value;
	    }
	}

	public POpenCondition POPENCONDITION {
	    get {
	            return this.popencondition;
	    }
	    set {
	            this.popencondition = value;
	    }
	}

	/// <summary>
	/// Open_pram1 and Open_pram2 are independent ints; no relation is enforced between them or to
	/// POPENCONDITION.
	/// </summary>
	public int Open_pram1 {
	    get {
	            return this.open_pram1;
	    }
	    set {
	            this.open_pram1 = value;
	    }
	}

	public int Open_pram2 {
	    get {
	            return this.open_pram2;
	    }
	    set {
	            this.open_pram2 = value;
	    }
	}

	public int Opencost {
	    get {
	            return this.opencost;
	    }
	    set {
	            this.opencost = value;
	    }
	}

	public int Point {
	    get {
	            return this.point;
	    }
	    set {
	            this.point = value;
	    }
	}

	public int Animationmain_shoot {
	    get {
	            return this.animationmain_shoot;
	    }
	    set {
	            this.animationmain_shoot = value;
	    }
	}

	public int Animationmain_drop {
	    get {
	            return this.animationmain_drop;
	    }
	    set {
	            this.animationmain_drop = value;
	    }
	}

	public int Animationmain_idle {
	    get {
	            return this.animationmain_idle;
	    }
	    set {
	            this.animationmain_idle = value;
	    }
	}

	public bool Animationsub_shoot {
	    get {
	            return this.animationsub_shoot;
	    }
	    set {
	            this.animationsub_shoot = value;
	    }
	}

	public bool Animationsub_drop {
	    get {
	            return this.animationsub_drop;
	    }
	    set {
	            this.animationsub_drop = value;
	    }
	}

	public bool Animationsub_idle {
	    get {
	            return this.animationsub_idle;
	    }
	    set {
	            this.animationsub_idle = value;
	    }
	}

	public PSkill PSKILL {
	    get {
	            return this.pskill;
	    }
	    set {
	            this.pskill = value;
	    }
	}

	public PBonusType PBONUSTYPE {
	    get {
	            return this.pbonustype;
	    }
	    set {
	            this.pbonustype = value;
	    }
	}

	public PCharaCategory PCHARACATEGORY {
	    get {
	            return this.pcharacategory;
	    }
	    set {
	            this.pcharacategory = value;
	    }
	}

	/// <summary>
	/// The file name is stored as given, with no path or extension handling here.
	/// </summary>
	public string Filename {
	    get {
	            return this.filename;
	    }
	    set {
	            this.filename = value;
	    }
	}

	public int Droppocha {
	    get {
	            return this.droppocha;
	    }
	    set {
	            this.droppocha = value;
	    }
	}

}
