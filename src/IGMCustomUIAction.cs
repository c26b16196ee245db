using UnityEngine;

/// <summary>
/// Answer action that presses a named UI button as if the player clicked it.
/// </summary>
public class IGMCustomUIAction : IGMAction
{
	string mButtonUIName;

	public IGMCustomUIAction(string buttonUIName)
	{
		mButtonUIName = buttonUIName;
	}

	private void DoAction()
	{
		// GameObject.Find matches by name and only finds active objects, so a hidden button is
		// reported as missing.
		GameObject g = GameObject.Find(mButtonUIName);
		if (g != null)
		{
			IIGMCustomUIActionConditioner conditioner = g.GetInterfaceComponent<IIGMCustomUIActionConditioner>();
			if (conditioner != null)
			{
				// A conditioner may veto the click and supply its own fallback; without one the
				// click always goes through.
				if (conditioner.IsActionValid())
				{
					g.SendMessage("OnClick");
				}
				else
				{
					conditioner.OnFailureFallback();
				}
			}
			else
			{
				g.SendMessage("OnClick");
			}
		}
		else
		{
			("Couldn't button called: " + mButtonUIName).LogErrorTime();
		}
	}

	public override void CompleteActionOKResponse()
	{
		//Yes and OK both do the same, I am leaving this code here in case we need duplication
		//of the code later on though.

		DoAction();
	}

	public override void CompleteActionYesResponse()
	{
		DoAction();
	}

	public override void CompleteActionNoResponse()
	{
		//This button does NOTHING on NO.
	}
}
