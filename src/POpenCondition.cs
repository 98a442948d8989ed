/// <summary>
/// How a pocha is unlocked; Open_pram1 and Open_pram2 of its row depend on this.
/// </summary>
public enum POpenCondition {
	/// <summary>Open from the start.</summary>
	None,
	/// <summary>Traded in the shop.</summary>
	Purchase,
	/// <summary>Found in a present box.</summary>
	PresentBox,
	/// <summary>Given only as a pre-registration gift; hidden from the library until released.</summary>
	Reserve,
	/// <summary>Opens when the player reaches level Open_pram1.</summary>
	LevelUp,
}
