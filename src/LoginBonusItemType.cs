/// <summary>
/// What a login bonus gives.
/// </summary>
public enum LoginBonusItemType {
	PochaCoin,
	MagicalCandy,
	PresentBox,
	FirstLogin,
}
