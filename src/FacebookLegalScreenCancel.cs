/*
 * Reports that the player declined the Facebook legal text. It builds the same event as the accept
 * component, with the accepted flag set to false. Each OnClick submits it to the
 * AnalyticsSubmitter with the session ID, territory and the cumulative game, mission and
 * endless-mode times.
 */
using UnityEngine;

[AddComponentMenu("Facebook/Facebook Legal Cancel")]
public class FacebookLegalScreenCancel : MonoBehaviour
{
	void OnClick()
	{
		AnalyticsSubmitter.Instance.Submit(new FacebookLegalResponseAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID,
			new AnalyticsAttributes.FacebookAcceptedLegalText(false),
			new AnalyticsAttributes.Territory(LocaleManager.CurrentCountryISO),
		                                                                         AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
		                                                                         AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
		                                                                         AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
	}
}
