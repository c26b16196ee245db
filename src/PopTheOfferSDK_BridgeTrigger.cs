/*
 * Shows the offers UI once per enable after a real-time delay. Enabling records the start time,
 * and Update activates the UI once DelayBeforeStart seconds have passed. Disabling deactivates the
 * UI and resets the state.
 */
using UnityEngine;

public class PopTheOfferSDK_BridgeTrigger : MonoBehaviour
{
	
	public float DelayBeforeStart = 30.0f;
	private float startTime;
	private bool isEnabled;
	private bool triggered;
	
	void OnEnable() 
	{
		NTExtensions.LogTime("Enable Pop the Offer");
		// Real time since startup ignores the time scale, so slow motion does not stretch the
		// delay.
		startTime = Time.realtimeSinceStartup;
		isEnabled = true;
		triggered = false;
	}
	
	void Start() 
	{
		NTExtensions.LogTime("Starting Pop the Offer");
		
		// The session is set up once in Start, while enable and disable can repeat.
		PopTheOfferSDK.initialiseOffersSession("universal", PopTheOfferSDK.OffersInterfaceOrientationMask.OffersInterfaceOrientationMaskLandscapeAll, BuildPublisherSettings.GetPopTheOfferAndroidStore());
		PopTheOfferSDK.setOffersUpdateMethod(PopTheOfferSDK.OffersUIUpdateMethod.Timer);
	}
	
	void OnDisable()
	{
		NTExtensions.LogTime("Disable Pop the Offer");
		isEnabled = false;
		triggered = false;
		
		try
		{
			PopTheOfferSDK.deactivateOffersUI();
		}
		catch
		{
			Debug.Log("PopTheOfferSDK.deactivateOffersUI");
		}
	}
	
	void Update()
	{
		if(!isEnabled)
		{
			return;
		}
		
		if(!triggered && Time.realtimeSinceStartup - startTime >= DelayBeforeStart)
		{
			NTExtensions.LogTime("Activating Pop the Offer UI");
			try
			{
				PopTheOfferSDK.activateOffersUI(PopTheOfferSDK.OffersCornerToDisplayFrom.BottomLeft);
			}
			catch
			{
				Debug.Log("第一步");
			}
			// Set even when activation throws, so there is no retry until the component is enabled
			// again.
			triggered = true;
		}
	}
}
