/*
 * Click handler that starts a delay and, once the delay reports that it has triggered, tells the
 * reward mediator the tower unlock panel is finished.
 */
using UnityEngine;

public class FrontendUnlockCompleteButton : MonoBehaviour
{
	FrontendRewardMediator myMediator;
	public FrontendDelayTrigger delay;
	
	void Start()
	{
		delay.Reset();
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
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
		myMediator.OnTowerUnlockPanelDone();
		// Re-arms the delay, so that each click leads to a single call to the mediator.
		delay.Reset();
	}
}
