/*
 * Serializable record holding one string, exposed through the read-write Ngword property.
 */
using UnityEngine;

[System.Serializable]
public class NGWordListData {

	// 変数の定義
	[SerializeField]
	private string ngword;


	public string Ngword {
	    get {
	            return this.ngword;
	    }
	    set {
	            this.ngword = value;
	    }
	}

}
