using UnityEngine;

/// <summary>
/// A bonus that BonusManager starts, plays and finishes in turn, reading the flags to follow
/// each stage.
/// </summary>
public interface IBonus {
	bool IsStart { get; }
	bool IsPlaying { get; }
	bool IsFinish { get; }
	/// <summary>
	/// The row's Exparam, e.g. which present-box table a present chance uses.
	/// </summary>
	int ExParam { set; }
	PBonusType BonusType { set; }
	/// <summary>
	/// The bonus icon shown while the bonus waits or runs, if the row uses one.
	/// </summary>
	GameObject BIconObj { set; }
	void StartBonus();
	void PlayingBonus();
	void FinishBonus();
}
