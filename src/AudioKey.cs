/// <summary>
/// The sounds SoundManager plays.
/// </summary>
public enum AudioKey {
	/// <summary>
	/// Values count up from 0 in declaration order, so inserting a key shifts the number of every
	/// later one.
	/// </summary>
	BGM_Normal,
	SE_DropInCago,
	SE_DropInNet,
	SE_DropInRare,
	SE_DropInWater,
	SE_LevelUp,
	SE_MenuButton,
	SE_PochaSelect,
	SE_PresentHit,
	SE_PresentMiss,
	SE_Shoot,
	SE_Standing,
	SE_StartDoubleTime,
	SE_TargetShootingClear,
	SE_TargetShootingHit,
	SE_TargetShootingMove,
}
