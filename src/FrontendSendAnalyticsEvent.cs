using UnityEngine;

/// <summary>
/// Frontend hook for analytics events; PauseEventType names the pause events that
/// AnalyticsSubmitter.TriggerPauseEvent sends.
/// </summary>
public class FrontendSendAnalyticsEvent : MonoBehaviour
{
	public enum PauseEventType { StartPause }
}
