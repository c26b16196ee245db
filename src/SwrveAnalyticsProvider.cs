/*
 * Connects the game's analytics interface to the Swrve SDK. A static constructor, run once before
 * the type is first used, finds or creates a persistent object, attaches and configures the SDK
 * component, and starts the A/B test container. Event submissions forward to the SDK, dropping any
 * named event not in tier one and any currency call whose amount is zero. Session start sends a
 * user update and subscribes to A/B test changes, which are reported back as an event. RoundIt is
 * a standalone rounding helper.
 */
#define NT_NOT_GOLDMASTER

#region
using System;
using System.Collections.Generic;
using Prime31;
using Swrve;
using UnityEngine;
#endregion

public partial class SwrveAnalyticsProvider : IDisposable, IAnalyticsSolutionProvider
{
	private static SwrveComponent SwrveComponent { get; set; }
	public static AbTestContainer AbTestContainer { get; private set; }

	static SwrveAnalyticsProvider()
	{
		// An object with this name left from earlier is reused; a component is added to it either
		// way.
		GameObject gameObject = GameObject.Find("_singleton_SwrveAnalytics");
		if (gameObject == null)
		{
			gameObject = new GameObject("_singleton_SwrveAnalytics");
		}
		GameObject.DontDestroyOnLoad(gameObject);

		SwrveComponent = gameObject.AddComponent<SwrveComponent>();
		// Fills the component's game id and API key from the build's publisher settings before
		// Init uses them.
		BuildPublisherSettings.GetSwrveKey(out SwrveComponent.GameId, out SwrveComponent.ApiKey);

		SwrveConfig config;
		config = new SwrveConfig();
		// Five minutes, expressed as 300 seconds.
		config.NewSessionInterval = (int)TimeSpan.FromMinutes(5).TotalSeconds;
		config.SendQueuedEventsInterval = 20;
		// Quality level 0 gets a tenth of the event buffer: 10000 characters instead of 100000.
		config.MaxBufferChars = QualitySettings.GetQualityLevel() == 0 ? 10000 : 100000;
		config.AutomaticSessionManagement = true;
		config.AutomaticallySendQueuedEvents = true;
		config.AppVersion = Singleton<ApplicationInfo>.Instance.AppVersion;
		config.AppStore = GetSwrveAppStore();
		config.Language = "en";
		SwrveComponent.Config = config;
		SwrveComponent.FlushEventsOnApplicationQuit = true;

		NTExtensions.LogTime(string.Format("Swrve, Game: {0} UserId: {1}", SwrveComponent.GameId, SwrveComponent.SDK.GetDeviceUniqueId()));
		// Init comes after Config is assigned, so the settings above are in place when it runs.
		SwrveComponent.Init(SwrveComponent.GameId, SwrveComponent.ApiKey);

		AbTestContainer = new AbTestContainer();
		// Built after Init so it receives an initialised component.
		AbTestContainer.Init(SwrveComponent);
	}

	public string Name { get { return "Swrve"; } }

	public bool ShouldSubmitWithReceiptValidation { get { return true; } }

	private static string GetSwrveAppStore()
	{
		return "google";
	}

	public void OnSessionStarting()
	{
		var persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// Without a saved player, level -1 and zero receipt counts are reported.
		int level = -1;
		int invalid = 0;
		int valid = 0;
		int failed = 0;
		if (persistentInstance != null)
		{
			level = persistentInstance.GetCurrentLevel();
			invalid = persistentInstance.InvalidReceipts;
			valid = persistentInstance.ValidReceipts;
			failed = persistentInstance.FailedReceipts;
		}

		// These four values are fixed, so the device-integrity attributes report false and size 0.
		bool isJailbroken = false;
		bool isCracked = false;
		bool isPlistPatched = false;
		long plistFileSize = 0;

		AnalyticsAttributes.ApplicationVersion applicationVersionAttribute = new AnalyticsAttributes.ApplicationVersion(Singleton<ApplicationInfo>.Instance.AppVersion);
		// Indices are zero-based, so adding one reports district and tower from 1; district 0,
		// tower 2 is sent as 1 and 3.
		AnalyticsAttributes.UserCampaignProgress userCampaignProgressAttribute = new AnalyticsAttributes.UserCampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1);
		AnalyticsAttributes.NonPayerPlayTime nonPayerPlayTimeAttribute = new AnalyticsAttributes.NonPayerPlayTime(AnalyticsSubmitter.TotalPlayTimeSec, AnalyticsSubmitter.ConvertedPlayer);
		// Retention is the fractional number of days since first play; for example, 36 hours gives
		// 1.5.
		TimeSpan playedTimeSpan = DateTime.UtcNow - AnalyticsSubmitter.FirstPlayTime;
		AnalyticsAttributes.RetainedPlayer retainedPlayerAttribute = new AnalyticsAttributes.RetainedPlayer(playedTimeSpan.TotalDays);
		AnalyticsAttributes.Conversion conversionAttribute = new AnalyticsAttributes.Conversion(AnalyticsSubmitter.UKPriceSpent);
		AnalyticsAttributes.FacebookGender facebookGenderAttribute = new AnalyticsAttributes.FacebookGender(AnalyticsSubmitter.FacebookGender);
		AnalyticsAttributes.Territory territoryAttribute = new AnalyticsAttributes.Territory(LocaleManager.CurrentCountryISO);
		AnalyticsAttributes.SocialNetworks socialNetworksAttribute = new AnalyticsAttributes.SocialNetworks(FacebookProxy.Instance.IsLoggedIn, false);
		AnalyticsAttributes.SessionID playersSessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);

		AnalyticsAttributes.PlayerXP playerXPAttribute = new AnalyticsAttributes.PlayerXP(level);
		AnalyticsAttributes.ReceiptVerifyInvalids receiptVerifyInvalids = new AnalyticsAttributes.ReceiptVerifyInvalids(invalid);
		AnalyticsAttributes.ReceiptVerifyValids receiptVerifyValids = new AnalyticsAttributes.ReceiptVerifyValids(valid);
		AnalyticsAttributes.ReceiptVerifyFails receiptVerifyFails = new AnalyticsAttributes.ReceiptVerifyFails(failed);
		AnalyticsAttributes.IsJailbroken jailbrokenAttrib = new AnalyticsAttributes.IsJailbroken(isJailbroken);
		AnalyticsAttributes.IsCracked crackedAttrib = new AnalyticsAttributes.IsCracked(isCracked);
		AnalyticsAttributes.IsPlistPatched plistPatchedAttrib = new AnalyticsAttributes.IsPlistPatched(isPlistPatched);
		AnalyticsAttributes.PlistFileSize fileSizeAttrib = new AnalyticsAttributes.PlistFileSize(plistFileSize);

		UserUpdateAnalyticsEvent userUpdateEvent = new UserUpdateAnalyticsEvent(applicationVersionAttribute, userCampaignProgressAttribute, nonPayerPlayTimeAttribute,
			retainedPlayerAttribute, conversionAttribute, facebookGenderAttribute, territoryAttribute, socialNetworksAttribute, playersSessionID,
			playerXPAttribute, receiptVerifyInvalids, receiptVerifyValids, receiptVerifyFails,
			jailbrokenAttrib, crackedAttrib, plistPatchedAttrib, fileSizeAttrib);

		userUpdateEvent.Submit(this);

		// Subscribed before Refresh so a change raised by the refresh is not missed.
		AbTestContainer.AbTestDataChanged += QueueUpAbTestDataChanged;
		AbTestContainer.Refresh();
	}

	void QueueUpAbTestDataChanged()
	{
		// Collects each test's name field and sends the list as one JSON array string, together
		// with the session id.
		List<string> abTestNameList = new List<string>();
		foreach (string testId in AbTestContainer.AllAbTestData.Keys)
		{
			abTestNameList.Add(AbTestContainer.AllAbTestData.GetAsString(testId, "name"));
		}
		var abTestArray = new AnalyticsAttributes.AbTestGroups(Json.jsonEncode(abTestNameList));
		// Goes through the tier check below, so it is sent only if this event's tier is TierOne.
		SubmitEvent(new ReceivedAbTestsAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), abTestArray));
	}

	/// <summary>
	/// Tags the input as TierTwo, which the overload below drops, so this form submits nothing.
	/// </summary>
	public void SubmitEvent(params string[] input)
	{
		SubmitEvent(AnalyticsSubmitter.StatTier.TierTwo, input);
	}

	public void SubmitEvent(AnalyticsSubmitter.StatTier tier, params string[] input)
	{
		if (tier != AnalyticsSubmitter.StatTier.TierOne) { return; }

		// Parts are joined with dots; for example, "Slot" and "Open" give the event name
		// "Slot.Open", sent with an empty payload.
		SwrveComponent.SDK.NamedEvent(String.Join(".", input), new Dictionary<string, string>());
	}

	public void SubmitEvent(IAnalyticsEvent analyticsEvent)
	{
		if (analyticsEvent.Tier != AnalyticsSubmitter.StatTier.TierOne) { return; }

		SwrveComponent.SDK.NamedEvent(analyticsEvent.Name, analyticsEvent.ToDictionary());
	}

	/// <summary>
	/// User updates skip the tier check and are passed to the SDK regardless of tier.
	/// </summary>
	public void SubmitUserUpdateEvent(IAnalyticsEvent userUpdateEvent)
	{
		SwrveComponent.SDK.UserUpdate(userUpdateEvent.ToDictionary());
	}

	public void SubmitCurrencySpend(string item, string currency, int cost, int quantity)
	{
		// Both cost and quantity must be positive; anything else is dropped silently.
		if ((cost > 0) && (quantity > 0))
		{
			SwrveComponent.SDK.Purchase(item, currency, cost, quantity);
		}
	}

	public void SubmitCurrencyBuy(string paymentProvider, string productId, string rewardCurrency, int rewardAmount, string localCurrency, double localCost, string storeReceipt, string storeSignature)
	{
		// Only zero is dropped; a negative amount is still sent.
		if (rewardAmount == 0) { return; }

		// An empty receipt picks the plain buy-in call; a receipt picks the receipt-carrying
		// purchase, which is sent with quantity 1.
		if (String.IsNullOrEmpty(storeReceipt))
		{
			// This is web shop purchase/trusted submit, localCost is in cents though, while the other if-case has full value, so this is wrong. The API isn't clear what format it wants cost in
			SwrveComponent.SDK.BuyIn(rewardCurrency, rewardAmount, localCost, localCurrency, paymentProvider);
		}
		else
		{
			IapRewards rewards = new IapRewards(rewardCurrency, (long)rewardAmount);
			NTExtensions.LogTime("Submitting IapPlay event with storeReceipt: " + storeReceipt);
			NTExtensions.LogTime("Oh and also with storeSignature: " + storeSignature);
			// Price is all wrong here, and seems to go awy anyway in web dashboard. Also the API doc is unclear about what format 'price' should be in.
			SwrveComponent.SDK.IapPlay(1, productId, localCost, localCurrency, rewards, storeReceipt, storeSignature);
		}
	}

	public void SubmitCurrencyEarned(string currency, int amount)
	{
		if (amount > 0)
		{
			SwrveComponent.SDK.CurrencyGiven(currency, amount);
		}
	}

	public void OnSessionEnding()
	{
	}

	public string GetNamedEventJson(AnalyticsEvent analyticsEvent)
	{
		return String.Empty;
	}

	public void Dispose()
	{
		// Removes the handler added in OnSessionStarting; otherwise the static container keeps
		// this provider reachable.
		AbTestContainer.AbTestDataChanged -= QueueUpAbTestDataChanged;
	}

	/// <summary>
	/// Values below 100 round half up to a whole number; for example, 42.6 gives 43.
	/// </summary>
	public static long RoundIt(double i_x)
	{
		if (i_x < 100)
		{
			return ((long)(i_x + 0.5));
		}
		// Finds the smallest power of ten above the value: 1234 gives 10000, and exactly 100 gives
		// 1000.
		double l_mag = 1;
		while (i_x >= l_mag)
		{
			l_mag = l_mag * 10;
		};

		// Rounds to the nearest multiple of l_mag/200. For 1234, 200*1234/10000 is 24.68, adding
		// 0.5 and flooring gives 25, and 50*25 gives 1250.
		double l_result = (((double)0.005) * l_mag) * System.Math.Floor(((((double)200) * i_x / l_mag) + 0.5));
		return ((long)(l_result));
	}
}
