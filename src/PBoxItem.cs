/// <summary>
/// What a present box holds.
/// </summary>
public enum PBoxItem {
	None,
	DropPochaPTRandom,
	DropPochaPTOnly,
	DropPochaRare,
	PochaCoin,
	MagicalCandy,
	BonusDoubleTime,
	BonusPirtyTime,
	NewFace,
}
