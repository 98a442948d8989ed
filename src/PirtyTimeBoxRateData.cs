/*
 * Serializable record pairing an int Pboxlevel with a float Rate, each read and written directly
 * through its property.
 */
using UnityEngine;

[System.Serializable]
public class PirtyTimeBoxRateData {

	// 変数の定義
	[SerializeField]
	private int    pboxlevel;
	[SerializeField]
	private float  rate;


	public int Pboxlevel {
	    get {
	            return this.pboxlevel;
	    }
	    set {
	            this.pboxlevel = value;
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

}
