namespace AutoLocalization
{
	/// <summary>
	/// The game's keys for localized texts.
	/// </summary>
	public enum LocalizedTextKey
	{
		PosResetMsg,
		On,
		Off,
	}
}
