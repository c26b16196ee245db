/*
 * Hooks LevelManager.LevelCleared in Start and plays EndLevelAudioCue through a sibling
 * CombatEffects, unhooking on destroy.
 */
using UnityEngine;
using System;

/// <summary>
/// Plays the level cleared audio cue.
/// </summary>
public class EndLevelEffects : MonoBehaviour
{
	public AudioCue EndLevelAudioCue;
	
	private void Start()
	{
		SingletonBehaviour<LevelManager>.Instance.LevelCleared += new Action(OnLevelCleared);
	}

	private void OnLevelCleared()
	{
		CombatEffects effects = GetComponent<CombatEffects>();
		if (effects != null && EndLevelAudioCue != null) {
			effects.PlayAudioCue(EndLevelAudioCue);
		}
	}

	void OnDestroy()
	{
		if( SingletonBehaviour<LevelManager>.Instance == null )
		{
			return;
		}
		
		// A new delegate with the same target and method removes the one added in Start.
		SingletonBehaviour<LevelManager>.Instance.LevelCleared -= new Action(OnLevelCleared);
	}
}
