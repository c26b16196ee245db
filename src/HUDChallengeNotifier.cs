/*
 * Reacts to ChallengeMgr events by starting the inherited tweener sequence for the challenge.
 * Start subscribes to the manager's four events and hooks each tweener's finish callback to its
 * own Trigger; OnDestroy removes both. A full completion can end the level first, while a partial
 * one is shown only for active challenges that are not of the level-completion type. With debug
 * set, OnGUI draws progress and a Claim button for challenges 0 to 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDChallengeNotifier : TweenerNotifier {
	/// <summary>
	/// Off by default, so the OnGUI panel appears only when this is set to true in code.
	/// </summary>
	bool debug = false;
	// Use this for initialization
	void Start () 
	{
		SingletonBehaviour<ChallengeMgr>.Instance.OnComplete += OnChallengeComplete;
		SingletonBehaviour<ChallengeMgr>.Instance.OnPartialComplete += OnChallengePartialComplete;
		SingletonBehaviour<ChallengeMgr>.Instance.OnFail += OnChallengeFail;
		SingletonBehaviour<ChallengeMgr>.Instance.OnMiss += OnChallengeMiss;

		foreach(ChallengeTweener tweener in tweeners)
		{
			// Removal in OnDestroy builds a new delegate to the same method and target, which the
			// callback list matches against this one.
			EventDelegate.Add(tweener.tweener.onFinished, new EventDelegate.Callback(tweener.Trigger));
		}
	}

	void OnChallengeComplete(Challenge challenge)
	{
		// LevelComplete is called before the completion tweener is toggled.
		if(challenge.ForcesLevelEnd)
		{
			SingletonBehaviour<LevelManager>.Instance.LevelComplete();
		}
		ToggleFirstTweener(challenge);
	}

	void OnChallengePartialComplete(Challenge challenge)
	{
		// Level-completion challenges are skipped here, so they show only when fully complete.
		if(challenge.type != ChallengeType.LevelCompletion && SingletonBehaviour<ChallengeMgr>.Instance.IsActiveChallenge(challenge))
		{
			ToggleFirstTweener(challenge);
		}
	}

	/// <summary>
	/// Failures and misses are subscribed but show nothing.
	/// </summary>
	void OnChallengeFail(Challenge challenge)
	{

	}

	void OnChallengeMiss(Challenge challenge)
	{

	}

	void OnGUI()
	{
		if(debug)
		{
			if(GUI.Button(new Rect(Screen.width - 600, Screen.height - 100, 100, 100), "Switch"))
			{
				SingletonBehaviour<ChallengeMgr>.Instance.ReplaceChallengeSet();
			}

			Challenge fly = SingletonBehaviour<ChallengeMgr>.Instance.GetChallengeByIndex(0);
			if(fly != null)
			{
				// Progress is SuccessesRequired minus SuccessesLeft over SuccessesRequired: 5
				// required with 2 left shows 3/5, followed by whole seconds taken.
				GUI.Label(new Rect(Screen.width - 400, Screen.height - 100, 400, 20), fly.Description + " " + (fly.SuccessesRequired - fly.SuccessesLeft) + "/" + fly.SuccessesRequired + " " + ((int)fly.TimeTaken) +  " Complete? " + fly.Completed);

				if(fly.Completed)
				{
					if(GUI.Button(new Rect(Screen.width - 500, Screen.height - 100, 100, 20), "Claim"))
					{
						SingletonBehaviour<ChallengeMgr>.Instance.ClaimChallenge(fly);
					}
				}
			}
			
			Challenge life = SingletonBehaviour<ChallengeMgr>.Instance.GetChallengeByIndex(1);
			if(life != null)
			{
				GUI.Label(new Rect(Screen.width - 400, Screen.height - 80, 400, 20), life.Description + " " + (life.SuccessesRequired - life.SuccessesLeft) + "/" + life.SuccessesRequired + " " + ((int)life.TimeTaken) + " Complete? " + life.Completed);
				if(life.Completed)
				{
					if(GUI.Button(new Rect(Screen.width - 500, Screen.height - 80, 100, 20), "Claim"))
					{
						SingletonBehaviour<ChallengeMgr>.Instance.ClaimChallenge(life);
					}
				}
			}
			
			Challenge flashback = SingletonBehaviour<ChallengeMgr>.Instance.GetChallengeByIndex(2);
			if(flashback != null)
			{
				GUI.Label(new Rect(Screen.width - 400, Screen.height - 60, 400, 20), flashback.Description + " " + (flashback.SuccessesRequired - flashback.SuccessesLeft) + "/" + flashback.SuccessesRequired + " " + ((int)flashback.TimeTaken) + " Complete? " + flashback.Completed);
				if(flashback.Completed)
				{
					if(GUI.Button(new Rect(Screen.width - 500, Screen.height - 60, 100, 20), "Claim"))
					{
						SingletonBehaviour<ChallengeMgr>.Instance.ClaimChallenge(flashback);
					}
				}
			}
		}
	}
	void OnDestroy()
	{
		// The manager may already be gone at teardown, so unsubscribing is guarded.
		if(SingletonBehaviour<ChallengeMgr>.Instance != null)
		{
			SingletonBehaviour<ChallengeMgr>.Instance.OnComplete -= OnChallengeComplete;
			SingletonBehaviour<ChallengeMgr>.Instance.OnPartialComplete -= OnChallengePartialComplete;
			SingletonBehaviour<ChallengeMgr>.Instance.OnFail -= OnChallengeFail;
			SingletonBehaviour<ChallengeMgr>.Instance.OnMiss -= OnChallengeMiss;
		}
		foreach(ChallengeTweener tweener in tweeners)
		{
			EventDelegate.Remove(tweener.tweener.onFinished, new EventDelegate.Callback(tweener.Trigger));
		}
	}
}
