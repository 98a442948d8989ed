/*
 * Serializable record of an int ID, a float array Ratetable, a bool Rateloop and a float
 * Selectrate, each kept in a private serialized field behind a plain read-write property.
 */
using UnityEngine;

[System.Serializable]
public class PirtyTimeTableData {

	// 変数の定義
	[SerializeField]
	private int    id;
	[SerializeField]
	private float[]  ratetable = new float[]{};
	[SerializeField]
	private bool   rateloop;
	[SerializeField]
	private float  selectrate;


	public int ID {
	    get {
	            return this.id;
	    }
	    set {
	            this.id = value;
	    }
	}

	public float[] Ratetable {
	    get {
	            return this.ratetable;
	    }
	    set {
	            this.ratetable = value;
	    }
	}

	public bool Rateloop {
	    get {
	            return this.rateloop;
	    }
	    set {
	            this.rateloop = value;
	    }
	}

	public float Selectrate {
	    get {
	            return this.selectrate;
	    }
	    set {
	            this.selectrate = value;
	    }
	}

}
