/// <summary>
/// The counted perks and boosts the player holds; the first five are the start-of-level perks
/// (SetFivePerks indexes them by this order).
/// </summary>
public enum ugcfiveperks
{
	Ammunition,
	doublelifves,
	Invincible,
	powerhand,
	powerkick,
	AddTime,
	AddBlood,
	AddDamage,
	AddSlowWeaponTime,
	StaminaBig,
	StaminaSmall,
	StaminaInfinity,
	defaults
}
