using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hands every analytics event to each registered provider and keeps the player's analytics
/// statistics (first play time, play times, conversion, gender, tutorial state) in PlayerPrefs.
/// A session starts on the first frame and again after 5 minutes or more in the background.
/// </summary>
public partial class AnalyticsSubmitter : SingletonBehaviour<AnalyticsSubmitter>
{
	public enum StatTier { TierOne, TierTwo }

	public enum PurchaseStatType { Gun_Any, Gun_Ammo_Any, Gun_Pattern_Any, Gun_Attachment_Any, Perk_Any, Supply_Any, Value_Pack_Any }

	const string PrefsKey = "AnalyticsStats";
	const float NewSessionSeconds = 300f;

	public static string SessionID = Guid.NewGuid().ToString("N");
	public static bool StartTutorialActive = true;
	public static DateTime FirstPlayTime = DateTime.UtcNow;
	public static bool ConvertedPlayer;
	public static float TotalPlayTimeSec;
	// Play time inside missions and endless mode; the level code adds to these.
	public static float MissionPlayTimeSec;
	public static float EndlessPlayTimeSec;
	public static float UKPriceSpent;
	public static string FacebookGender = string.Empty;
	public static int IAPPurchaseID;
	public static int ConvertedGoldID;
	public static int ConvertedCashID;

	readonly List<IAnalyticsSolutionProvider> providers = new List<IAnalyticsSolutionProvider>();
	bool sessionStarted;
	float pausedAt;
	float lastRealTime;
	string lastEventName;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		Load();
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Start()
	{
		StartSession();
	}

	void Update()
	{
		TotalPlayTimeSec += Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Registers a provider; one added after the session started starts its session at once.
	/// </summary>
	public void AddProvider(IAnalyticsSolutionProvider provider)
	{
		providers.Add(provider);
		if (sessionStarted)
		{
			provider.OnSessionStarting();
		}
	}

	void StartSession()
	{
		sessionStarted = true;
		SessionID = Guid.NewGuid().ToString("N");
		foreach (IAnalyticsSolutionProvider provider in providers.ToArray())
		{
			provider.OnSessionStarting();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			pausedAt = Time.realtimeSinceStartup;
			Save();
			providers.ForEach(p => p.OnSessionEnding());
		}
		else
		{
			lastRealTime = Time.realtimeSinceStartup;
			if (lastRealTime - pausedAt >= NewSessionSeconds)
			{
				StartSession();
			}
		}
	}

	void OnApplicationQuit()
	{
		Save();
		providers.ForEach(p => { p.OnSessionEnding(); p.Dispose(); });
		providers.Clear();
	}

	public void Submit(IAnalyticsEvent analyticsEvent)
	{
		lastEventName = analyticsEvent.Name;
		foreach (IAnalyticsSolutionProvider provider in providers)
		{
			analyticsEvent.Submit(provider);
		}
	}

	/// <summary>
	/// Sends the "Any" event of the purchase type and the currency spent; with itemEvent also an
	/// event named after the item itself.
	/// </summary>
	public void SubmitAnyPurchase(PurchaseStatType type, string swrveID, int quantity, bool isCoins, int price, AnalyticsAttributes.PurchaseOriginType.OriginType origin, bool itemEvent = true)
	{
		IAnalyticsEventAttribute[] attributes = {
			AnalyticsAttributes.SessionID.CurrentID, new AnalyticsAttributes.ItemPurchased(swrveID, quantity), new AnalyticsAttributes.CurrencySpent(isCoins, price),
			new AnalyticsAttributes.PurchaseOriginType(origin), AnalyticsAttributes.TimeOfDay.CurrentLocalTime, AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime };
		Submit(new AnalyticsEvent("Purchase." + type, attributes));
		if (itemEvent)
		{
			Submit(new AnalyticsEvent("Purchase." + type.ToString().Replace("_Any", "") + "." + swrveID, attributes));
		}
		foreach (IAnalyticsSolutionProvider provider in providers)
		{
			provider.SubmitCurrencySpend(swrveID, isCoins ? "Cash" : "Gold", price, quantity);
		}
	}

	public void SubmitGunUpgradePurchase(string gunSwrveID, PurchaseStatType type, string upgradeSwrveID, int quantity, bool isCoins, int price, AnalyticsAttributes.PurchaseOriginType.OriginType origin)
	{
		SubmitAnyPurchase(type, gunSwrveID + "." + upgradeSwrveID, quantity, isCoins, price, origin);
	}

	/// <summary>
	/// A real-money gold purchase worth ukPrice in pounds: the player counts as converted from now on.
	/// </summary>
	public void SubmitGoldBought(float ukPrice)
	{
		UKPriceSpent += ukPrice;
		ConvertedPlayer = true;
		Save();
		Submit(new UserUpdateAnalyticsEvent(new AnalyticsAttributes.Conversion(UKPriceSpent),
			new AnalyticsAttributes.NonPayerPlayTime(TotalPlayTimeSec, ConvertedPlayer)));
	}

	public void SubmitFacebookGender(string gender)
	{
		FacebookGender = gender;
		Save();
		Submit(new UserUpdateAnalyticsEvent(new AnalyticsAttributes.FacebookGender(gender)));
	}

	public void TriggerPauseEvent(FrontendSendAnalyticsEvent.PauseEventType type, bool automatic)
	{
		Submit(new AnalyticsEvent("Pause." + type + (automatic ? ".Auto" : string.Empty), AnalyticsAttributes.SessionID.CurrentID,
			AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime));
	}

	/// <summary>
	/// The start tutorial ends with the reward screen of the first completed level; from then on
	/// no tutorial events are sent.
	/// </summary>
	public void CheckTutorialComplete()
	{
		if (StartTutorialActive && lastEventName == "Tutorial.Skip_Screen.Reward_Screen")
		{
			Submit(new AnalyticsEvent("Tutorial.Complete", AnalyticsAttributes.SessionID.CurrentID, AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime));
			StartTutorialActive = false;
			Save();
		}
	}

	static void Load()
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		string[] v = PlayerPrefs.GetString(PrefsKey, string.Empty).Split('|');
		bool isNew = v.Length < 11;
		if (isNew)
		{
			v = new string[] { DateTime.UtcNow.Ticks.ToString(c), "1", "0", "0", "0", "0", "0", "0", "0", "0", string.Empty };
		}
		FirstPlayTime = new DateTime(long.Parse(v[0], c), DateTimeKind.Utc);
		StartTutorialActive = v[1] == "1";
		ConvertedPlayer = v[2] == "1";
		TotalPlayTimeSec = float.Parse(v[3], c);
		MissionPlayTimeSec = float.Parse(v[4], c);
		EndlessPlayTimeSec = float.Parse(v[5], c);
		UKPriceSpent = float.Parse(v[6], c);
		IAPPurchaseID = int.Parse(v[7], c);
		ConvertedGoldID = int.Parse(v[8], c);
		ConvertedCashID = int.Parse(v[9], c);
		FacebookGender = v[10];
		if (isNew)
		{
			Save();
		}
	}

	static void Save()
	{
		PlayerPrefs.SetString(PrefsKey, string.Join("|", new object[] { FirstPlayTime.Ticks, StartTutorialActive ? 1 : 0, ConvertedPlayer ? 1 : 0,
			TotalPlayTimeSec, MissionPlayTimeSec, EndlessPlayTimeSec, UKPriceSpent, IAPPurchaseID, ConvertedGoldID, ConvertedCashID, FacebookGender }
			.Select(o => Convert.ToString(o, CultureInfo.InvariantCulture))));
		PlayerPrefs.Save();
	}
}
