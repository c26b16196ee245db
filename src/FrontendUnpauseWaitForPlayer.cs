/*
 * Click handler that starts a delay and, once it triggers, tells the endless results resolver to
 * stop waiting for the player, if one is assigned.
 */
using UnityEngine;

public class FrontendUnpauseWaitForPlayer : MonoBehaviour
{
	public FrontendEndlessResultsResolver resultsResolver;
	public FrontendDelayTrigger delay;
	
	void Start()
	{
		delay.Reset();
	}
	
	void Update()
	{
		if( delay.IsTriggered() )
			Trigger();
	}
	
	void OnClick()
	{
		delay.Set();
	}
		
	void Trigger()
	{
		if( resultsResolver != null )
			resultsResolver.StopWaitingForPlayer();
		// Re-arms the delay, so that each click leads to a single call to the resolver.
		delay.Reset();
	}
}
