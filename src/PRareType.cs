/// <summary>
/// Rarity of a pocha.
/// </summary>
public enum PRareType {
	Normal,
	SP,
	Rare,
}
