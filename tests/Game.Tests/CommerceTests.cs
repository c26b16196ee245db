/*
 * Commerce tests: real-money gold, server-checked activation codes, the slot machine, asset bundle
 * download caching, and the app rating prompt. Most tests seed a saved CustomisationState with 500
 * coins and 2 gold before building the player through Boot. They then watch the balance change as
 * frames run. Server-backed tests open a GameServerFixture for their whole body. Private fields
 * are reached by reflection with the Any flags, to swap in number providers, clear static state or
 * read the save key.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class CommerceTests : HostTest
{
	/// <summary>
	/// Covers public and non-public, static and instance members, so one constant reaches any field
	/// the tests need.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	// A catalogue with the default pistol (or the shipped one); a player with 500 coins and 2 gold.
	static CustomisationPlayer Boot(bool shipped = false)
	{
		if (shipped) CatalogueTests.BootCatalogue();
		else Catalogue(new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>());
		// The save string is set before NewPlayer, so the new player loads 500 coins and 2 gold.
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|500|Gold|2");
		return NewPlayer(Loadout("Pistol"));
	}

	static void Catalogue(CustomisationMgr mgr)
	{
		mgr.xpToLevelTable = new[] { 100, 250 };
		CustomisationMgr.WeaponType pistol = new CustomisationMgr.WeaponType { uniqueTag = "Pistol", swrveID = "PISTOL", stats = new CustomisationMgr.WeaponStats(10, 1, 5, 3) };
		pistol.patterns.Add(new CustomisationMgr.WeaponPattern("Black", "", "", "", "", "", 0, 0, 0, 0f, false, false, ""));
		mgr.allWeaponTypes.Add(pistol);
	}

	[Fact]
	public void GoldBoughtWithRealMoneyIsCreditedOnlyWhenTheStoreAnswersPaid()
	{
		// A fresh process: the purchaser's once-per-run guard and store integration start unset.
		typeof(IAPPurchaser).GetField("Integration", Any).SetValue(null, null);
		CustomisationPlayer player = Boot();
		new GameObject("ChannelPay").AddComponent<ChannelPay>();
		GameObject button = BuyGold();

		// The store has not been told to answer paid, so the first click credits nothing.
		button.SendMessage("OnClick");
		Host.Frames(5);
		Assert.Equal(2, player.GetCurrentGold());

		// The flag makes the next purchase answer paid: 2 + 100 = 102.
		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		button.SendMessage("OnClick");
		Host.Frames(5);
		Assert.Equal(102, player.GetCurrentGold());
		// Further frames must not credit the same purchase twice.
		Host.Frames(5);
		Assert.Equal(102, player.GetCurrentGold());
	}

	// The gold shop's button for 100 gold (product Gold003, 30 yuan).
	internal static GameObject BuyGold()
	{
		IAPItem item = ScriptableObject.CreateInstance<IAPItem>();
		item.Currency = IAPCurrencyType.Gold;
		item.Units = 100;
		item.ProductIDStrings = new IAPProductIDString { UnityUniquePayID = "Gold003" };
		item.Prices = new[] { new RealMoneyValue { Country = NTCountry.China, Amount = 30 } };
		GameObject button = new GameObject("BuyGold");
		button.SetActive(false);
		button.AddComponent<FrontendBuyGold>().itemToPurchase = item;
		button.SetActive(true);
		// One frame lets the button run its start-up code before it is clicked.
		Host.Frame(0.1f);
		return button;
	}

	[Fact]
	public void ActivationCodeIsAcceptedOnceByTheServer()
	{
		using GameServerFixture server = new GameServerFixture("{\"coupons\":{\"A1B2C3D4E5\":\"2\"}}");
		PlayerPrefs.SetString("fightbackuserid", "redeemer");
		CustomisationPlayer player = Boot();
		ActivationButtonMessage activation = Activation("A1B2C3D4E5");
		// The count starts at 3 here and is expected to reach 5 after the redemption.
		player.getsetTimesaAddDamage = 3; // the setter adds

		activation.ExchangeOk();
		// The wait ends on any of the three result panels, so a refusal or network error fails the
		// next checks instead of hanging.
		Assert.True(RunUntil(() => activation.rightresult.activeSelf || activation.validationresult.activeSelf || activation.netresult.activeSelf));
		Assert.True(RunUntil(() => player.GetCurrentGold() == 6));
		Assert.True(activation.rightresult.activeSelf);
		// The accepted code raises gold from 2 to 6 and coins from 500 to 8500.
		Assert.Equal(8500, player.GetCurrentCoins());
		Assert.Equal(5, player.getsetTimesaAddDamage);

		// The accepted panel is hidden again, so only the second attempt's result can show. The
		// server refuses a code it has already accepted, and gold stays 6.
		activation.rightresult.SetActive(false);
		activation.ExchangeOk();
		Assert.True(RunUntil(() => activation.validationresult.activeSelf || activation.rightresult.activeSelf));
		Assert.False(activation.rightresult.activeSelf);
		Host.Frames(5);
		Assert.Equal(6, player.GetCurrentGold());
	}

	// The activation page with the given code typed in: its windows, its three result panels (hidden) and five gift labels.
	internal static ActivationButtonMessage Activation(string code)
	{
		GameObject go = new GameObject("Activation");
		go.SetActive(false);
		ActivationButtonMessage activation = go.AddComponent<ActivationButtonMessage>();
		activation.activationCode = new GameObject("Code").AddComponent<UILabel>();
		activation.activationCode.text = code;
		activation.activation_Login_Window = new GameObject("Window");
		activation.login_W = new GameObject("Login");
		activation.validationresult = new GameObject("Refused");
		activation.netresult = new GameObject("NetError");
		activation.rightresult = new GameObject("Accepted");
		activation.activationdes = new UILabel[5];
		for (int i = 0; i < 5; i++) activation.activationdes[i] = new GameObject("Gift" + i).AddComponent<UILabel>();
		// All result panels start hidden, so activeSelf shows only what the page turns on.
		foreach (GameObject ui in new[] { activation.validationresult, activation.netresult, activation.rightresult }) ui.SetActive(false);
		go.SetActive(true);
		return activation;
	}

	[Fact]
	public void SlotMachineGivesTheDueFreeAttemptAndPaysTheSpinsWin()
	{
		using GameServerFixture server = new GameServerFixture();
		PlayerPrefs.SetString("fightbackuserid", "spinner");
		CustomisationPlayer player = Boot(true);
		GameObject dialog = new GameObject("SlotMachine");
		dialog.SetActive(false);
		FrontendSlotMachine slots = dialog.AddComponent<FrontendSlotMachine>();
		slots.attemptsLabel = new GameObject("Attempts").AddComponent<UILabel>();
		dialog.SetActive(true);
		// Opening the dialog shows the one free attempt that is due.
		Assert.Equal("1", slots.attemptsLabel.text);

		SlotMachine machine = (SlotMachine)typeof(FrontendSlotMachine).GetField("slotMachine", Any).GetValue(slots);
		typeof(SlotMachine).GetField("numberProvider", Any).SetValue(machine, new SlotTestNumberProvider(3)); // cherries on each reel
		slots.OnSpin();
		// The winning spin pays 100 coins (500 to 600) and uses up the free attempt.
		Assert.True(RunUntil(() => player.GetCurrentCoins() == 600));
		Assert.Equal("0", slots.attemptsLabel.text);

		// A spin with no attempts left pays nothing. Reopening the dialog does not bring the
		// attempt back.
		slots.OnSpin();
		dialog.SetActive(false);
		dialog.SetActive(true);
		Host.Frames(5);
		Assert.Equal("0", slots.attemptsLabel.text);
		Assert.Equal(600, player.GetCurrentCoins());
	}

	[Fact]
	public void AssetBundleIsDownloadedOncePerUrlAndVersion()
	{
		// Binding to port 0 gets a free port from the system. The probe is stopped at once so
		// HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
		using HttpListener http = new HttpListener();
		http.Prefixes.Add(site);
		http.Start();
		// A background thread records each request's path and closes the response empty. Disposing
		// the listener throws, which ends the loop.
		new Thread(() => { try { for (;;) { HttpListenerContext c = http.GetContext(); requests.Enqueue(c.Request.Url.AbsolutePath); c.Response.Close(); } } catch (Exception) { } }) { IsBackground = true }.Start();
		AssetBundleManager manager = AssetBundleManager.Instance;
		int answered = 0;

		manager.DownloadBundle(site + "a1", 2, b => answered++);
		manager.DownloadBundle(site + "a1", 2, b => answered++);
		// Both requests for the same URL and version are answered, but they reach the server once.
		Assert.True(RunUntil(() => answered == 2));
		manager.DownloadBundle(site + "a1", 2, b => answered++);
		// The third call is answered at once, without any frame, from what was already downloaded.
		Assert.Equal(3, answered);
		// "a1" with version 2 and "a" with version 12 would both read "a12" if joined. This call
		// checks that they still count as different bundles.
		manager.DownloadBundle(site + "a", 12, b => answered++);
		Assert.True(RunUntil(() => answered == 4));
		Assert.Equal(new[] { "/a1", "/a" }, requests.ToArray());
	}

	[Fact]
	public void AppRatingPromptRecordsThePlayersAnswer()
	{
		CustomisationPlayer player = Boot();
		int prompts = 0;
		// Counts log lines containing "review prompt", one for each prompt actually shown.
		Action<LogType, string> count = (type, text) => { if (text.Contains("review prompt")) prompts++; };
		Debug.Logged += count;
		try
		{
			AppRatingProxy.Instance.AskForReview("Rate", "Please");
			((Action)typeof(EtceteraAndroidManager).GetField("askForReviewRemindMeLaterEvent", Any).GetValue(null))();
			Assert.Equal(CustomisationPlayer.RateMyAppStatus.RemindLater, player.GetPlayerAppRateState());
			AppRatingProxy.Instance.AskForReview("Rate", "Please");
			((Action)typeof(EtceteraAndroidManager).GetField("askForReviewDontAskAgainEvent", Any).GetValue(null))();
			// After the don't-ask-again answer, this third request shows no prompt, so only two
			// are counted.
			AppRatingProxy.Instance.AskForReview("Rate", "Please");
			Assert.Equal(2, prompts);
		}
		finally { Debug.Logged -= count; }
		player.ForceSave();
		// The saved state starts with "Encrypted|", which is stripped before decrypting with the
		// key read from CustomisationPlayer.
		string saved = PlayerPrefs.GetString("CustomisationState").Substring("Encrypted|".Length);
		Assert.Contains("RatedApp|2", SaveLoadEncryption.Decrypt(saved, (string)typeof(CustomisationPlayer).GetField("c_superSecretKey", Any).GetValue(null), true));
	}
}
