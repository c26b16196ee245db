/*
 * Runs factory-built behaviours one after another on the EnemyController. Each behaviour hands
 * over to the next through its finished callback. With Looping set, the sequence wraps back to the
 * first behaviour; otherwise it stops after the last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIBehaviourComponent_Sequence : AIBehaviourComponent
{
	public BehaviourFactoryInterface[] BehaviourList;
	public bool Looping = true;
	
	private List<AIBehaviour> BehaviourInstanceList = new List<AIBehaviour>();
	
	private int CurrentBehaviourIndex = 0;
	
	public void Awake()
	{
		foreach (var behaviour in BehaviourList)
		{
			BehaviourInstanceList.Add(behaviour.ConstructBehaviour(gameObject));
		}
		
		if(BehaviourInstanceList.Count > 0)
		{
			// Only the current behaviour holds BehaviourComplete; each later one receives it when
			// it becomes current.
			BehaviourInstanceList[0].SetFinishedBehaviour(BehaviourComplete);
		}
	}
	
	public void Start()
	{
		foreach (var behaviour in BehaviourInstanceList)
		{
			behaviour.Start();
		}
	}
	
	public void BehaviourComplete()
	{
		//reset function and go to next
		BehaviourInstanceList[CurrentBehaviourIndex].SetFinishedBehaviour(null);
		CurrentBehaviourIndex++;
		
		if(Looping)
		{
			// With three behaviours, index 3 wraps to 0, so the sequence restarts from the first.
			CurrentBehaviourIndex %= BehaviourInstanceList.Count;
		}
		
		// Without looping, an index past the end means the last behaviour has finished, and no
		// further behaviour is set.
		if(CurrentBehaviourIndex < BehaviourInstanceList.Count)
		{
			GetComponent<EnemyController>().ChangeBehaviour(BehaviourInstanceList[CurrentBehaviourIndex]);
			BehaviourInstanceList[CurrentBehaviourIndex].SetFinishedBehaviour(BehaviourComplete);
		}
	}
	
	public override AIBehaviour GetInitialBehaviour()
	{
		if(BehaviourInstanceList.Count > 0)
		{
			return BehaviourInstanceList[0];
		}
		else
		{
			// An empty BehaviourList leaves no behaviour to start with, so this throws.
			throw new Exception("Don't have initial behaviour for sequence " + this);
		}
	}
}
