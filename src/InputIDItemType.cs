/// <summary>
/// What a pre-registration gift gives: candy, or a pocha to release.
/// </summary>
public enum InputIDItemType {
	MagicalCandy,
	RelesePochadama,
}
