/*
 * Counts a cash label up from zero to a target value while a looping sound plays, then notifies a
 * PlayMaker state machine. Assigning TargetValue starts the count. Update advances the IntLerper
 * each frame. When the lerper reports completion, Update stops the sound, sends
 * TriggerRewardCountUpFinish and shows the final value in static form.
 */
using UnityEngine;

public class FrontendMoneyCounterUpper : MonoBehaviour
{
	bool started;

	public IntLerper moneyLerper;

	public AudioClip moneyAddedLoopingSound;
	AudioSource loopingSource;

	public PlayMakerFSM fsm;

	public int TargetValue
	{
		get{ return targetValue; }
		// Only the first assignment starts a count. Later assignments store the value, but
		// StartCount ignores them because started is never cleared.
		set{ targetValue = value; StartCount(); }
	}


	private int targetValue;

	// Use this for initialization
	void Start()
	{
	}

	void Finalise()
	{
		StopLoopingSound();
		fsm.Fsm.Event("TriggerRewardCountUpFinish");
	}

	void Update()
	{
		// Nothing advances until TargetValue has been set.
		if(started && moneyLerper.IsCounting())
		{
			int lerpValue;
			if(moneyLerper.DoLerp(Time.deltaTime, out lerpValue))
			{
				// The finish event is sent before the last label write in the same frame.
				Finalise();
				SetDisplayValue(lerpValue, true);
			}
			else
			{
				SetDisplayValue(lerpValue, false);
			}
		}
	}

	void SetDisplayValue(int newValue, bool staticForm)
	{
		Transform cashValueLabel = gameObject.transform.FindChild("Label_STAT_CASHAMOUNT");
		if(cashValueLabel == null)
		{
			NTExtensions.LogErrorTime("Expected to find a child called \"Label_STAT_CASHAMOUNT\"");
		}
		if(!NGUITools.GetActive(cashValueLabel.gameObject))
		{
			NGUITools.SetActive(cashValueLabel.gameObject, true);
		}
		UILabel label = (cashValueLabel.gameObject.GetComponent<UILabel>());
		string str = string.Empty;
		if(staticForm)
		{
			str = "[FFFFFF]{[-]" + string.Format("{0:n0}", newValue);
		}
		else
		{
			str = string.Format("{0:n0}", newValue);
		}

		label.text = str;
		label.MarkAsChanged();
	}

	void StartCount()
	{
		if(!started)
		{
			// Shows 0 at once so the label does not keep an old value before the first lerp step.
			SetDisplayValue(0, false);
			moneyLerper.StartLerp(0, targetValue);
			started = true;
			PlayLoopingSound();
		}
	}

	void PlayLoopingSound()
	{
		loopingSource = FrontendUtils.PlayLoopingSound(moneyAddedLoopingSound);
	}
	void StopLoopingSound()
	{
		FrontendUtils.StopLoopingSound(loopingSource);
	}

}
