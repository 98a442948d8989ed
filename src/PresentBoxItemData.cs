/*
 * Serializable record of a PBoxItem, a float Rate and two int bounds, each kept in a private
 * serialized field behind a read-write property.
 */
using UnityEngine;

[System.Serializable]
public class PresentBoxItemData {

	// 変数の定義
	[SerializeField]
	private PBoxItem  pboxitem;
	[SerializeField]
	private float   rate;
	/// <summary>
	/// Nothing enforces Getnumbermin being at most Getnumbermax, or any range on Rate; each field
	/// is set on its own.
	/// </summary>
	[SerializeField]
	private int   getnumbermin;
	[SerializeField]
	private int   getnumbermax;


	public PBoxItem  PBOXITEM {
	    get {
	            return this.pboxitem;
	    }
	    set {
	            this.pboxitem = value;
	    }
	}

	public float Rate {
	    get {
	            return this.rate;
	    }
	    set {
	            this.rate = value;
	    }
	}

	public int Getnumbermin {
	    get {
	            return this.getnumbermin;
	    }
	    set {
	            this.getnumbermin = value;
	    }
	}

	public int Getnumbermax {
	    get {
	            return this.getnumbermax;
	    }
	    set {
	            this.getnumbermax = value;
	    }
	}

}
