/*
 * Holds one tutorial step's match conditions: event type, attack tags, swipe directions, tap
 * facing, slow-motion delay and prompt-selection string.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialSuccessEvent : ScriptableObject {
	
	public GameplayEvent.Type eventType;
	public List<AttackTag> eventTags;
	public List<TutorialStage.TutorialSwipeType> swipeTypes;
	public TutorialStage.TutorialTapFacing facing;

	public int delay;
    public string unityAddCompare;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
