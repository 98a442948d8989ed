/// <summary>
/// The series a pocha belongs to; the party editor's "series" sort orders by it.
/// </summary>
public enum PCharaCategory {
	None,
	Series1,
	Series2,
	Series3,
}
