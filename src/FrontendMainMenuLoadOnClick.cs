/*
 * A click arms the delay, and when Update sees it triggered, Trigger asks the persistent menu
 * bridge for the Perks or Character screen, depending on start. Any other value logs a warning. It
 * then loads "MainMenu" and resets the delay.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Main Menu Load")]
public class FrontendMainMenuLoadOnClick : MonoBehaviour {
	public string levelName;
	public FrontendMenuBridge.StartingScreen start = FrontendMenuBridge.StartingScreen.Perks;
	
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	void Start()
	{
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
		FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
		if(bridge)
		{
			if(start == FrontendMenuBridge.StartingScreen.Perks)
			{
				bridge.RequestPerksScreen();
			}
			else if(start == FrontendMenuBridge.StartingScreen.Character)
			{
				bridge.RequestCharacterScreen();
			}
			else
			{
				NTExtensions.LogWarningTime("FrontendMainMenuLoadOnClick drops you at the start screen when start is set to " 
					+ start.ToString());
			}
		}
		// Runs even when no bridge is found, which leaves the requested screen unset.
		Application.LoadLevel("MainMenu");
		delay.Reset();
	}
}
