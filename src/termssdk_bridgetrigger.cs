/*
 * Controls the terms step before entering the app. Start raises LoadSplashScreen on the FSM, and a
 * pending-dialog message makes Update show the terms UI. Either criteria message then raises
 * LoadSplashScreen again through ContinueIntoApp.
 */
using UnityEngine;

public class TermsSDK_BridgeTrigger : MonoBehaviour
{
	private bool isEnabled;
	private bool triggered;
	private bool canShowUITerms;
	private bool termsAccepted;
	public PlayMakerFSM fsm;
	
	void OnEnable() 
	{
		NTExtensions.LogTime("Enable Terms and Conditions");
		isEnabled = true;
		triggered = false;
		canShowUITerms = false;
		termsAccepted = false;
	}
	
	void Start() 
	{
		fsm.Fsm.Event("LoadSplashScreen");
	}
	
	void OnDisable()
	{
		NTExtensions.LogTime("Disable Terms and Conditions");
		isEnabled = false;
		triggered = false;
	}
	
	void Update()
	{
		if(!isEnabled)
		{
			return;
		}
		
		if(canShowUITerms && !termsAccepted)
		{
			NTExtensions.LogTime("Show Terms and Conditions");
			PopTheOfferTerms.showTermsUI();
			// termsAccepted is set when the UI is shown, not when the user accepts, so the UI
			// appears at most once per enable.
			termsAccepted = true;
		}
	}
	
	public void OnTermsPendingDialogDisplay(string message)
	{
		NTExtensions.LogTime("OnTermsPendingDialogDisplay message received: " + message);
		// Only sets a flag; the UI is shown on the next Update while the component is enabled.
		canShowUITerms = true;
	}
	
	public void OnTermsCriteriaMet(string message)
	{
		NTExtensions.LogTime("OnTermsCriteriaMet message received: " + message);
		ContinueIntoApp();
	}
	
	public void OnTermsCriteriaNotMet(string message)
	{
		NTExtensions.LogTime("OnTermsCriteriaNotMet message received: " + message);
		// A met and a not-met result both lead into the app the same way.
		ContinueIntoApp();
	}
	
	private void ContinueIntoApp()
	{
		// Raises the event only when an FSM is assigned.
		if(fsm != null)
		{
			NTExtensions.LogTime("Raising LoadSplashScreen FSM event");
			fsm.Fsm.Event("LoadSplashScreen");
		}
	}
}
