using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home agreement.
/// </summary>
public class HomeAgreement : PopMsgAnimation {



	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		// Opens on its own as soon as it is created.
		this.OpenPanel ();
	}



	/// <summary>
	/// Btns the close.
	/// </summary>
	public void BtnClose(){
		this.ClosePanel ();
	}



}
