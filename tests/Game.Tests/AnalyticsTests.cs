using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AnalyticsTests : HostTest
{
	// Keeps what the submitter hands on, as a provider would.
	class Recorder : IAnalyticsSolutionProvider
	{
		public readonly List<IAnalyticsEvent> Events = new List<IAnalyticsEvent>(), Updates = new List<IAnalyticsEvent>();
		public readonly List<string> Sessions = new List<string>();
		public string Name { get { return "Recorder"; } }
		public bool ShouldSubmitWithReceiptValidation { get { return false; } }
		public void SubmitEvent(params string[] values) { }
		public void SubmitEvent(AnalyticsSubmitter.StatTier tier, params string[] values) { }
		public void SubmitEvent(IAnalyticsEvent analyticsEvent) { Events.Add(analyticsEvent); }
		public void SubmitUserUpdateEvent(IAnalyticsEvent analyticsEvent) { Updates.Add(analyticsEvent); }
		public void SubmitCurrencySpend(string item, string currency, int cost, int quantity) { }
		public void SubmitCurrencyBuy(string a, string b, string c, int d, string e, double f, string g, string h) { }
		public void SubmitCurrencyEarned(string currency, int amount) { }
		public void OnSessionStarting() { Sessions.Add(AnalyticsSubmitter.SessionID); }
		public void OnSessionEnding() { }
		public string GetNamedEventJson(AnalyticsEvent analyticsEvent) { return string.Empty; }
		public void Dispose() { }
	}

	static Recorder Boot()
	{
		Recorder recorder = new Recorder();
		AnalyticsSubmitter.Instance.AddProvider(recorder);
		Host.Frame();
		return recorder;
	}

	[Fact]
	public void LegalScreenAcceptClickReachesTheProvider()
	{
		Recorder recorder = Boot();
		new GameObject("Accept").AddComponent<FacebookLegalScreenAccept>().SendMessage("OnClick");

		IAnalyticsEvent sent = Assert.Single(recorder.Events);
		Assert.Equal("Facebook.Legal_Response", sent.Name);
		Dictionary<string, string> values = sent.ToDictionary();
		Assert.Equal("True", values["FacebookAcceptedLegalText"]);
		Assert.Equal(AnalyticsSubmitter.SessionID, values["SessionID"]);
		Assert.Equal(LocaleManager.CurrentCountryISO, values["Territory"]);
	}

	[Fact]
	public void GoldBoughtConvertsThePlayerForGood()
	{
		Recorder recorder = Boot();
		AnalyticsSubmitter.Instance.SubmitGoldBought(4.99f);
		AnalyticsSubmitter.Instance.SubmitGoldBought(1f);

		Assert.Equal("5.99", recorder.Updates[1].ToDictionary()["Conversion"]);
		Assert.Equal("Converted", recorder.Updates[1].ToDictionary()["NonPayerPlayTime"]);
		// A later run reads the conversion back from the saved stats.
		Host.Reset();
		AnalyticsSubmitter.ConvertedPlayer = false;
		Boot();
		Assert.True(AnalyticsSubmitter.ConvertedPlayer);
	}

	[Fact]
	public void SessionStartsOnFirstFrameAndAfterFiveMinutesAway()
	{
		Recorder recorder = Boot();
		Assert.Single(recorder.Sessions);

		Host.Broadcast("OnApplicationPause", true);
		Host.Frame(60f);
		Host.Broadcast("OnApplicationPause", false);
		Assert.Single(recorder.Sessions);

		Host.Broadcast("OnApplicationPause", true);
		Host.Frame(300f);
		Host.Broadcast("OnApplicationPause", false);
		Assert.Equal(2, recorder.Sessions.Count);
		Assert.NotEqual(recorder.Sessions[0], recorder.Sessions[1]);
	}
}
