/*
 * Times how long a panel stays open and reports it. StartIGMPanel stores the node id and the
 * real-time start; a later SubmitAnalyticsEvent sends that stored node with the elapsed seconds
 * and the cumulative play times, but only while the start tutorial is active.
 */
using UnityEngine;

public class IGMAnalytics : MonoBehaviour
{
	private float timePanelStarted;
	private string lastNodeId;

	public void SubmitAnalyticsEvent(string nodeId)
	{
		if(AnalyticsSubmitter.StartTutorialActive)
		{
			// realtimeSinceStartup keeps counting when the timescale changes, so a paused game
			// still adds to the viewed time.
			float timeViewedSeconds = Time.realtimeSinceStartup - timePanelStarted;
			
			AnalyticsSubmitter.Instance.Submit(
				new IGMPopupAnalyticsEvent(lastNodeId,
					new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
					new AnalyticsAttributes.TimeViewed(System.TimeSpan.FromSeconds(timeViewedSeconds)),
					AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
					AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
					AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
			
			AnalyticsSubmitter.Instance.CheckTutorialComplete();
		}
	}

	public void StartIGMPanel(string nodeId)
	{
		lastNodeId = nodeId;
		timePanelStarted = Time.realtimeSinceStartup;
	}
}
