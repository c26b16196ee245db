/// <summary>A weapon's upgrade tier, as its level index: Factory is the weapon as first bought.</summary>
public enum ComponentTier
{
	Factory = 0
}
