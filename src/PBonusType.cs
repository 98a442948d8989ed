/// <summary>
/// The bonuses; one Bonusdb row each. PresentChance1 to 4 differ only in their present-box table.
/// </summary>
public enum PBonusType {
	None,
	DoubleTime,
	PirtyTime,
	SuperPirtyTime,
	TargetShooting,
	PresentChance1,
	PresentChance2,
	PresentChance3,
	PresentChance4,
	PresentMovie,
	PresentNoMovie,
}
