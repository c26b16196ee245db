/*
 * Tests that check the game's analytics reach Swrve. Each test joins a Swrve provider to
 * AnalyticsSubmitter, plays frames through Host, and reads the calls recorded in SwrveSDK's
 * NamedEvents and UserUpdates lists. The static Boot helper clears those lists first, so each test
 * sees only its own calls. The tests cover a legal-screen click, a gold purchase that converts the
 * player, and when a session starts.
 */
using System.Collections.Generic;
using System.Reflection;
using Swrve;
using UnityEngine;
using Xunit;

public class AnalyticsTests : HostTest
{
	// The Swrve provider joined to the submitter as at boot; the first frame starts the session.
	static void Boot()
	{
		// The recorded lists are static and would otherwise still hold calls from earlier tests.
		SwrveSDK.NamedEvents.Clear();
		SwrveSDK.UserUpdates.Clear();
		AnalyticsSubmitter.Instance.AddProvider(new SwrveAnalyticsProvider());
		// This frame is what sends the session's first user update; SessionStartsOnFirstFrame
		// expects exactly one update after Boot.
		Host.Frame();
	}

	[Fact]
	public void LegalScreenAcceptClickReachesSwrve()
	{
		Boot();
		new GameObject("Accept").AddComponent<FacebookLegalScreenAccept>().SendMessage("OnClick");

		KeyValuePair<string, Dictionary<string, string>> sent = Assert.Single(SwrveSDK.NamedEvents);
		Assert.Equal("Facebook.Legal_Response", sent.Key);
		Assert.Equal("True", sent.Value["FacebookAcceptedLegalText"]);
		Assert.Equal(AnalyticsSubmitter.SessionID, sent.Value["SessionID"]);
	}

	[Fact]
	public void GoldPurchaseReachesSwrveAndConvertsThePlayerForGood()
	{
		CatalogueTests.BootCatalogue();
		GameObject state = new GameObject("CustomisationPlayerState");
		// The state object stays inactive until characterNames is set, so its wake-up callbacks
		// already see the names.
		state.SetActive(false);
		state.AddComponent<CustomisationPlayer>().characterNames = (CharacterNameContainer)Resources.Load("CharacterNames", typeof(CharacterNameContainer));
		state.SetActive(true);
		Boot();
		IAPItem item = ScriptableObject.CreateInstance<IAPItem>();
		item.Currency = IAPCurrencyType.Gold;
		item.Units = 100;
		item.SwrveID = "Gold003";
		item.Prices = new[] { new RealMoneyValue { Country = NTCountry.China, Amount = 30 } };
		new PurchaseResolver().CompletePurchase(item);

		// Two events are sent in this order: a generic gold purchase, then one named after the
		// item's SwrveID.
		Assert.Equal(new[] { "Purchase.Gold_Any", "Purchase.Gold.Gold003" }, SwrveSDK.NamedEvents.ConvertAll(e => e.Key));
		Assert.Equal("100", SwrveSDK.NamedEvents[1].Value["GoldPurchased"]);
		// The conversion update carries the China price, 30, as a string.
		Assert.Equal("30", SwrveSDK.UserUpdates[^1]["Conversion"]);
		Assert.Equal("Converted", SwrveSDK.UserUpdates[^1]["NonPayerPlayTime"]);
		// A later run reads the conversion back from the saved stats.
		Host.Reset();
		// The flag is cleared first, so the next assertion can only pass if Boot reads the
		// conversion back from saved stats.
		AnalyticsSubmitter.ConvertedPlayer = false;
		Boot();
		Assert.True(AnalyticsSubmitter.ConvertedPlayer);
	}

	[Fact]
	public void SessionStartsOnFirstFrameAndAfterFiveMinutesAway()
	{
		Boot();
		Assert.Equal(AnalyticsSubmitter.SessionID, Assert.Single(SwrveSDK.UserUpdates)["SessionID"]);

		Host.Broadcast("OnApplicationPause", true);
		// Sixty seconds away is too short to start a new session, so the update count stays at
		// one.
		Host.Frame(60f);
		Host.Broadcast("OnApplicationPause", false);
		Assert.Single(SwrveSDK.UserUpdates);

		Host.Broadcast("OnApplicationPause", true);
		// 300 seconds away is long enough, so resuming sends a second update with a new SessionID.
		Host.Frame(300f);
		Host.Broadcast("OnApplicationPause", false);
		Assert.Equal(2, SwrveSDK.UserUpdates.Count);
		Assert.NotEqual(SwrveSDK.UserUpdates[0]["SessionID"], SwrveSDK.UserUpdates[1]["SessionID"]);
	}
}
