/// <summary>
/// Message only. Every response has no effect.
/// </summary>
public class IGMInform : IGMAction
{
	public IGMInform()
	{
	}

	public override void CompleteActionOKResponse()
	{
		/* DO NOTHING */
	}

	public override void CompleteActionYesResponse()
	{
		/* DO NOTHING */
	}

	public override void CompleteActionNoResponse()
	{
		/* DO NOTHING */
	}
}
