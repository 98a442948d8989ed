/*
 * Sort popup that opens on Start and reports the chosen sort number through EventSelectSortType.
 */
using UnityEngine;

public class PTSelectSort : PopMsgAnimation
{
	private IntEvent eventSelectSortType = new IntEvent ();

	public IntEvent EventSelectSortType {
		get { return eventSelectSortType; }
		set { eventSelectSortType = value; }
	}

	void Start(){
		this.OpenPanel ();
	}

	public void BtnClose(){
		ClosePanel ();
	}

	public void BtnSortType(int no){
		ClosePanel ();
		// Turning off raycasts stops further clicks while the panel closes.
		gameObject.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		EventSelectSortType.Invoke (no);
	}
}
