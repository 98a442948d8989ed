/*
 * Runs bonuses from the saved bonus stock one at a time through the Idle, Start, Playing and
 * Finish states. It also shows up to five icons for stocked bonuses whose database row has
 * Usedicon set. Each Update first rebuilds the icons if the stock count changed. It then decides a
 * next state by polling the spawned bonus's IBonus flags, and makes the move by calling that
 * bonus's StartBonus, PlayingBonus or FinishBonus. The bonus built from the front stock entry is
 * the active one; when it finishes, its object, its icon and its stock entry are removed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using System.Linq;

public class BonusManager : MonoBehaviour {
	public enum BonusState {
		NONE = -1,
		Idle = 0,
		Start = 1,
		Playing = 2,
		Finish = 3,
	}
	/// <summary>
	/// NowState is the state being run. NextState stays NONE until Update decides to move on, and
	/// is reset to NONE once the move is made.
	/// </summary>
	public BonusState NowState   = BonusState.NONE;
	public BonusState NextState  = BonusState.NONE;
	public bool IsStart { get; set; }
	public bool IsPlaying { get; set; }
	public bool IsFinish { get; set; }
	private PBonusType currentBonus;
	private GameObject bonusObj;
	[SerializeField] public GameObject bonusStockPosObj;
	/// <summary>
	/// Holds icons for icon-using stocked bonuses, in stock order, so index 0 belongs to the front
	/// stock entry whenever that entry uses an icon.
	/// </summary>
	private List<GameObject> bonusStockIcons = new List<GameObject>();
	private bool isCurrentBonusUsedIcon;
	/// <summary>
	/// Stock count at the last icon refresh; Update compares it with the live count to notice both
	/// additions and removals.
	/// </summary>
	private int currentCheckedBonusStockNumber;
	void Start () {
		NowState = BonusState.Idle;
	}
	/// <summary>
	/// Refreshes icons right away instead of waiting for the count check in Update, so the new
	/// entry must already be in the stock.
	/// </summary>
	public void AddBonus() {
		RefleshIcon();
	}
	/// <summary>
	/// Walks the stock, counting icon-using entries, and creates icons only for positions past the
	/// current list, so icons are only ever appended. Example: for stock A(icon), B(no icon),
	/// C(icon) with no icons yet, it makes icons for A and C. After A is removed, C counts as
	/// position 1, which is already covered, so nothing is added.
	/// </summary>
	private void RefleshIcon() {
		int index = 0;
		currentCheckedBonusStockNumber = PlayerData.psavedata.PBonusStock.Count;
		foreach(PBonusType pb in PlayerData.psavedata.PBonusStock) {
			if (bonusStockIcons.Count < 5) {
				// First throws if no database row matches the stocked type.
				BonusdbData bdbdata = GlobalDB.bonusdbdatas.First(p => p.PBONUSTYPE == pb );
				if (bdbdata.Usedicon) {
					index++;
					if (index > bonusStockIcons.Count) {
						GameObject icon = Instantiate (Resources.Load ("UI/icon/" + bdbdata.Filename)) as GameObject;
						icon.transform.SetParent (bonusStockPosObj.transform, false);
						bonusStockIcons.Add (icon);	
						HelpMessageManager.TriggerTouch = true;
					}
				}
			} else {
				break;
			}
		}
	}
	void Update () {
		if (currentCheckedBonusStockNumber != PlayerData.psavedata.PBonusStock.Count) {
			RefleshIcon();
		}
		// Decide step. While bonusObj is null, the Start, Playing and Finish checks never set
		// NextState, so the state does not advance.
		if (NextState == BonusState.NONE) {
			switch (NowState) {
			case BonusState.Idle: {
					if (PlayerData.psavedata.PBonusStock.Count > 0) {
						NextState = BonusState.Start;
					}
				}
				break;
			case BonusState.Start: {
					if (bonusObj != null) {
						if (bonusObj.GetComponent<IBonus> ().IsStart) {
							NextState = BonusState.Playing;
						}
					}
				}
				break;
			case BonusState.Playing: {
					if (bonusObj != null) {
						if (bonusObj.GetComponent<IBonus> ().IsPlaying) {
							NextState = BonusState.Finish;
						}
					}
				}
				break;
			case BonusState.Finish: {
					if (bonusObj != null) {
						if (bonusObj.GetComponent<IBonus> ().IsFinish) {
							NextState = BonusState.Idle;
							Destroy (bonusObj);
							// The icon is dropped here, in the same frame as the stock entry, so
							// the next refresh finds icons and stock still lined up.
							if (isCurrentBonusUsedIcon) {
								Destroy(bonusStockIcons[0]);
								bonusStockIcons.RemoveAt(0);
							}
						}
					}
				}
				break;
			}
		}
		// Transition step, run in the same frame as the decide step. The assignment after this
		// switch overwrites the NowState set in each case with NextState, which the decide step
		// set to the same value.
		if (NextState != BonusState.NONE) {
			switch (NowState) {
			case BonusState.Idle: {
					// Index 0 exists because Idle only chooses Start when the stock count is above
					// zero.
					BonusdbData bdbdata = GlobalDB.bonusdbdatas.First( p => p.PBONUSTYPE == PlayerData.psavedata.PBonusStock[0] );
					bonusObj = CreateBonus(PlayerData.psavedata.PBonusStock[0], bdbdata.Filename);
					isCurrentBonusUsedIcon = bdbdata.Usedicon;
					if (isCurrentBonusUsedIcon) {
						// Fades the active bonus's icon to zero over 0.5 seconds and back again,
						// looping with no limit until the icon is destroyed at finish.
						bonusStockIcons[0].GetComponent<Image>().DOFade(0f, 0.5f).SetEase(Ease.InQuart).SetLoops(-1, LoopType.Yoyo);
					}
					if (bonusObj != null) {
						bonusObj.GetComponent<IBonus> ().StartBonus ();
					}
					NowState = BonusState.Start;
				}
				break;
			case BonusState.Start: {
					if (bonusObj != null) {
						bonusObj.GetComponent<IBonus> ().PlayingBonus ();
					}
					NowState = BonusState.Playing;
				}
				break;
			case BonusState.Playing: {
					if (bonusObj != null) {
						bonusObj.GetComponent<IBonus> ().FinishBonus ();
					}
					NowState = BonusState.Finish;
				}
				break;
			case BonusState.Finish: {
					// Drops the finished bonus from the front of the stock, so the next entry
					// becomes the one Idle will start.
					PlayerData.psavedata.PBonusStock.RemoveAt(0);
					NowState = BonusState.Idle;
				}
				break;
			}
			NowState = NextState;
			NextState = BonusState.NONE;
		}
		switch (NowState) {
		case BonusState.Idle:
			break;
		case BonusState.Start:
			break;
		case BonusState.Playing:
			break;
		case BonusState.Finish:
			break;
		}
	}
	/// <summary>
	/// Loads the prefab at Bonus/ plus the name and parents it under this manager, keeping its
	/// local transform. The icon and ExParam come from the database row of stock entry 0, so
	/// callers must pass that entry.
	/// </summary>
	private GameObject CreateBonus(PBonusType bonusType, string bonusName) {
		GameObject newObj;
		newObj = Instantiate(Resources.Load ("Bonus/" + bonusName)) as GameObject;
		newObj.transform.SetParent(this.gameObject.transform, false);
		newObj.GetComponent<IBonus>().BonusType = bonusType;
		PBonusType pb = PlayerData.psavedata.PBonusStock[0];
		BonusdbData bdbdata = GlobalDB.bonusdbdatas.First( p => p.PBONUSTYPE == pb );
		if (bdbdata.Usedicon) {
			newObj.GetComponent<IBonus>().BIconObj = bonusStockIcons[0];
		}
		newObj.GetComponent<IBonus>().ExParam = bdbdata.Exparam;
		return newObj;
	}
}
