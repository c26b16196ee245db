using System;
using System.Collections.Generic;

/// <summary>
/// The result of an endless run handed to the frontend; Collected marks the rewards as paid out.
/// </summary>
[Serializable()]
public class FrontendEndlessReportCard
{
	public enum EndlessStatus
	{
		None,
		Died,
		Quit
	}
	public EndlessStatus Status = EndlessStatus.None;

	public int WaveReached = 0;
	public int CashCollected = 0;
	public int CashBagsCount = 0;
	public int EnemiesKilled = 0;
	public int PerksUsed = 0;
	public List<CustomisationMgr.ConsumableType> BonusBags = new List<CustomisationMgr.ConsumableType>();
	public bool Collected = false;

	public int BonusBagsCount
	{
		get { return BonusBags.Count; }
	}
}
