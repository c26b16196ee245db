/// <summary>
/// Action that, on OK or Yes, refreshes the analytics IDs for items, perks and dojo and then loads
/// the latest level; No does nothing.
/// </summary>
public class IGMStartGame : IGMAction
{
	public IGMStartGame()
	{
	}

	public override void CompleteActionOKResponse()
	{
		AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();

		SingletonBehaviour<LevelManager>.Instance.LoadLatestLevel();
	}
	public override void CompleteActionYesResponse()
	{
		CompleteActionOKResponse();
	}

	public override void CompleteActionNoResponse()
	{
		//Don't do anything on no
	}
}
