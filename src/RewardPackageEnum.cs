/// <summary>
/// Which layout a reward package's screen uses (unityrewardSystem.DoDynamicLayout).
/// </summary>
public enum RewardPackageEnum
{
	OneEquipmentAndAttach,
	OneVestAndProps,
	smallpackage,
	stallonePackage,
	StaminaPackage,
	jishutongguanPackage,
	tuhaoPackage
}
