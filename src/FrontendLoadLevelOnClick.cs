/*
 * Loads a named scene after a click: OnClick arms the delay, Update polls it each frame, and once
 * it reports triggered, Trigger runs. Trigger optionally unpauses the level, regenerates gear and
 * starts an async load, either additive or replacing the scene. It then hands the operation to a
 * "Label_percent" object if one exists, and resets the delay. The waitLoadLevel coroutine instead
 * shows load progress text on a UILabel until the load is done.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AddComponentMenu("Frontend/Load Level On Click")]
public class FrontendLoadLevelOnClick : MonoBehaviour
{
	public string levelName;
	public bool loadAdditively;
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
	public bool UnpauseGame = true;

	void Start()
	{
		// Resetting here means nothing fires until a click arms the delay.
		delay.Reset();
	}

	void Update()
	{
		if(delay.IsTriggered())
		{
			Trigger();	
		}
	}	
	
	void OnClick()
	{
		delay.Set();
	}
	
	void Trigger()
	{
		// A null or empty levelName loads nothing, but the delay is still reset below.
		if (!String.IsNullOrEmpty(levelName))
		{
			// Unpauses only when UnpauseGame is set and level time is currently paused.
			if(UnpauseGame && SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel)
			{
				SingletonBehaviour<LevelManager>.Instance.SetPaused(false);
			}
			SingletonBehaviour<LevelManager>.Instance.RegenerateGear();
			AsyncOperation async;
			if (loadAdditively)
			{
				async = Application.LoadLevelAdditiveAsync(levelName);
				// The "LoadingMap" scene never gets its progress registered with the label; the
				// label is found by name, so an absent object just skips it.
				if(levelName != "LoadingMap" && GameObject.Find("Label_percent") != null)
				{
					GameObject.Find("Label_percent").GetComponent<lodingPercent>().RegesterAsync(async);
				}
			}
			else
			{
				// Swrve IDs are refreshed only before a replacing load, not an additive one.
				AnalyticsSubmitter.UpdateItemSwrveIDs();
                AnalyticsSubmitter.UpdateDojoSwrveIDs();
				async = Application.LoadLevelAsync(levelName);
				if(levelName != "LoadingMap" && GameObject.Find("Label_percent") != null)
				{
					GameObject.Find("Label_percent").GetComponent<lodingPercent>().RegesterAsync(async);
				}
			}
		}
		// A further Trigger needs a fresh OnClick to arm the delay again.
		delay.Reset();		
	}

    System.Collections.IEnumerator waitLoadLevel(string levelName)
    {
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		UILabel precenttext= GameObject.Find("Label_percent").GetComponent<UILabel>();

		while(true)
		{
			Debug.Log (async.progress);

			if(async.isDone == true)
			{
				Debug.Log("11111"+async.progress);

				break;
			}

			if(precenttext != null)
			{
				// Writes async.progress as is, followed by "%", once per frame until isDone ends
				// the loop.
				precenttext.text = "" + (async.progress) + "%";	
			}

			yield return null;	
		}
    }
}
