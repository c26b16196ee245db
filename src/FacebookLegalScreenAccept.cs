/*
 * Reports that the player accepted the Facebook legal text. Each OnClick submits one
 * FacebookLegalResponseAnalyticsEvent to the shared AnalyticsSubmitter. The event carries the
 * session ID, an accepted flag of true, the current country as territory, and the cumulative game,
 * mission and endless-mode times.
 */
using UnityEngine;

[AddComponentMenu("Facebook/Facebook Legal Accept")]
public class FacebookLegalScreenAccept : MonoBehaviour
{
	void OnClick()
	{
		AnalyticsSubmitter.Instance.Submit(new FacebookLegalResponseAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID,
			new AnalyticsAttributes.FacebookAcceptedLegalText(true),
			new AnalyticsAttributes.Territory(LocaleManager.CurrentCountryISO),
		                                                                          AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
		                                                                          AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
		                                                                          AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
	}
}
