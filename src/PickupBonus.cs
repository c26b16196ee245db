/// <summary>
/// What a bonus drop awards: an amount of money or XP, or a consumable item (Custom).
/// </summary>
public class PickupBonus
{
	/// <summary>Cash and Money name the same award.</summary>
	public enum BonusType
	{
		Money,
		XP,
		Custom,
		Cash = Money,
	}

	public BonusType awardType;
	public int awardValue;
	public CustomisationMgr.ConsumableType customAward;

	public PickupBonus(BonusType awardType, int awardValue)
	{
		this.awardType = awardType;
		this.awardValue = awardValue;
	}

	public PickupBonus(BonusType awardType, CustomisationMgr.ConsumableType customAward)
	{
		this.awardType = awardType;
		this.customAward = customAward;
	}
}
