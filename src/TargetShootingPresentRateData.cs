/*
 * Serializable record holding a string ID and a float Rate in private serialized fields, each read
 * and written directly through its property.
 */
using UnityEngine;

[System.Serializable]
public class TargetShootingPresentRateData {

	// 変数の定義
	[SerializeField]
	private string id;
	[SerializeField]
	private float  rate;


	public string ID {
	    get {
	            return this.id;
	    }
	    set {
	            this.id = value;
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
