/// <summary>
/// The endless-mode break between waves while the vending machines are open; shows the wave count
/// and completes after the delay.
/// </summary>
public class LevelFlowVendingMachines : LevelFlowDelay
{
	private HUDNumber waveCounter;

	public LevelFlowVendingMachines(float duration, HUDNumber waveCounter) : base(duration)
	{
		this.waveCounter = waveCounter;
	}

	public override void Start()
	{
		if (waveCounter != null)
		{
			waveCounter.update();
		}
	}
}
