/// <summary>
/// Keys of HelpMessageManager's message table.
/// </summary>
public enum HelpMessageKey {
	FirstTouch,
	NewPocha,
	StartPT,
	StartSPT,
	StartDT1,
	StartDT2,
	StartPC,
	PBoxTouch,
	PShopOpen1,
	PShopOpen2,
	PTSelectOpen1,
	PTSelectOpen2,
	StartPBoost1,
	StartPBoost2,
	StartTargetShooting1,
	StartTargetShooting2,
	FirstBom,
	FirstRare1,
	FirstRare2,
}
