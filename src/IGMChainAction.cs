using UnityEngine;

/// <summary>
/// Answer action that chains to another tip by target name on Yes or OK.
/// </summary>
public class IGMChainAction : IGMAction
{
	string mChainTarget;

	public IGMChainAction(string chainTarget)
	{
		mChainTarget = chainTarget;
	}

	public override void CompleteActionOKResponse()
	{
		//Yes and OK both do the same, I am leaving this code here in case we need duplication
		//of the code later on though.

		IGMManager.GetFromInGameMessaging().TriggerChainAction(mChainTarget);
	}

	public override void CompleteActionYesResponse()
	{
		CompleteActionOKResponse();
	}

	public override void CompleteActionNoResponse()
	{
		//This button does NOTHING on NO.
	}
}
