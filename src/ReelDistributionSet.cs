/// <summary>
/// Holds three SlotReelDistribution arrays labelled A, B and C, stored by reference in the
/// constructor and readable but not replaceable from outside.
/// </summary>
public class ReelDistributionSet
{
	public ReelDistributionSet(SlotReelDistribution[] distributionA, SlotReelDistribution[] distributionB, SlotReelDistribution[] distributionC)
	{
		this.distributionA = distributionA;
		this.distributionB = distributionB;
		this.distributionC = distributionC;
	}
	
	public SlotReelDistribution[] distributionA { get; private set; }
	public SlotReelDistribution[] distributionB { get; private set; }
	public SlotReelDistribution[] distributionC { get; private set; }	
}
