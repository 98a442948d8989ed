/// <summary>
/// A pocha's skill.
/// </summary>
public enum PSkill {
	None,
	Duplication,
	Bom,
	Jump,
}
