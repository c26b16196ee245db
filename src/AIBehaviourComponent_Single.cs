/*
 * Wraps one factory-built behaviour. Unity's Awake constructs it before Start forwards to it, and
 * it is also returned as the initial behaviour.
 */
using UnityEngine;

public class AIBehaviourComponent_Single : AIBehaviourComponent
{
	public BehaviourFactoryInterface SingleBehaviour;
	
	private AIBehaviour BehaviourInstance;
	
	public void Awake()
	{
		BehaviourInstance = SingleBehaviour.ConstructBehaviour(gameObject);
	}
	
	public void Start()
	{
		BehaviourInstance.Start();
	}

	public override AIBehaviour GetInitialBehaviour()
	{
		return BehaviourInstance;
	}	
}
