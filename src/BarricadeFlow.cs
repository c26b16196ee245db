using System;

/// <summary>
/// The level step where the player breaks through a barricade; the HUD hides the weapon button
/// between BarricadeFlowStarted and BarricadeFlowStopped. Finish ends the step.
/// </summary>
public class BarricadeFlow : LevelFlow
{
	public static event Action BarricadeFlowStarted;
	public static event Action BarricadeFlowStopped;

	public override void Start()
	{
		if (BarricadeFlowStarted != null)
		{
			BarricadeFlowStarted();
		}
	}

	public override void Cancel()
	{
		Stop();
	}

	public void Finish()
	{
		Stop();
		Complete();
	}

	private void Stop()
	{
		if (BarricadeFlowStopped != null)
		{
			BarricadeFlowStopped();
		}
	}
}
