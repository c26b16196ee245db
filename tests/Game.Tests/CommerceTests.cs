using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class CommerceTests : HostTest
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	// A catalogue with the default pistol, a shotgun and a vest (or the shipped one); a player with 500 coins and 2 gold.
	static CustomisationPlayer Boot(bool shipped = false)
	{
		if (shipped) CatalogueTests.BootCatalogue();
		else Catalogue(new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>());
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|500|Gold|2");
		return NewPlayer(Loadout("Pistol"));
	}

	static void Catalogue(CustomisationMgr mgr)
	{
		mgr.xpToLevelTable = new[] { 100, 250 };
		foreach (string tag in new[] { "Pistol", "Shotgun" })
		{
			CustomisationMgr.WeaponType weapon = new CustomisationMgr.WeaponType { uniqueTag = tag, swrveID = tag.ToUpperInvariant(), stats = new CustomisationMgr.WeaponStats(10, 1, 5, 3) };
			weapon.patterns.Add(new CustomisationMgr.WeaponPattern("Black", "", "", "", "", "", 0, 0, 0, 0f, false, false, ""));
			mgr.allWeaponTypes.Add(weapon);
		}
		mgr.allClothingItemTypes.Add(new CustomisationMgr.GearItem { uniqueTag = "Vest2", swrveID = "VEST2", partTag = "Torso", durability = 5, shieldProtection = 2 });
	}

	// Waits in real time too: the server answers on another thread.
	static bool Wait(Func<bool> done)
	{
		return Host.RunUntil(() => { if (done()) return true; Thread.Sleep(20); return false; }, 8f);
	}

	[Fact]
	public void GoldBoughtWithRealMoneyIsCreditedOnlyWhenTheStoreAnswersPaid()
	{
		// A fresh process: the purchaser's once-per-run guard and store integration start unset.
		typeof(IAPPurchaser).GetField("Integration", Any).SetValue(null, null);
		CustomisationPlayer player = Boot();
		new GameObject("ChannelPay").AddComponent<ChannelPay>();
		IAPItem item = ScriptableObject.CreateInstance<IAPItem>();
		item.Currency = IAPCurrencyType.Gold;
		item.Units = 100;
		item.ProductIDStrings = new IAPProductIDString { UnityUniquePayID = "Gold003" };
		item.Prices = new[] { new RealMoneyValue { Country = NTCountry.China, Amount = 30 } };
		GameObject button = new GameObject("BuyGold");
		button.SetActive(false);
		button.AddComponent<FrontendBuyGold>().itemToPurchase = item;
		button.SetActive(true);
		Host.Frame(0.1f);

		button.SendMessage("OnClick");
		Host.Frames(5);
		Assert.Equal(2, player.GetCurrentGold());

		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		button.SendMessage("OnClick");
		Host.Frames(5);
		Assert.Equal(102, player.GetCurrentGold());
		Host.Frames(5);
		Assert.Equal(102, player.GetCurrentGold());
	}

	[Fact]
	public void ActivationCodeIsAcceptedOnceByTheServer()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "gameserver.json"), "{\"coupons\":{\"A1B2C3D4E5\":\"2\"}}");
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer.Server server = new GameServer.Server();
		server.Start(port, dir);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		try
		{
			PlayerPrefs.SetString("fightbackuserid", "redeemer");
			CustomisationPlayer player = Boot();
			GameObject go = new GameObject("Activation");
			go.SetActive(false);
			ActivationButtonMessage activation = go.AddComponent<ActivationButtonMessage>();
			activation.activationCode = new GameObject("Code").AddComponent<UILabel>();
			activation.activationCode.text = "A1B2C3D4E5";
			activation.activation_Login_Window = new GameObject("Window");
			activation.login_W = new GameObject("Login");
			activation.validationresult = new GameObject("Refused");
			activation.netresult = new GameObject("NetError");
			activation.rightresult = new GameObject("Accepted");
			activation.activationdes = new UILabel[5];
			for (int i = 0; i < 5; i++) activation.activationdes[i] = new GameObject("Gift" + i).AddComponent<UILabel>();
			foreach (GameObject ui in new[] { activation.validationresult, activation.netresult, activation.rightresult }) ui.SetActive(false);
			go.SetActive(true);
			player.getsetTimesaAddDamage = 3; // the setter adds

			activation.ExchangeOk();
			Assert.True(Wait(() => activation.rightresult.activeSelf || activation.validationresult.activeSelf || activation.netresult.activeSelf));
			Assert.True(Wait(() => player.GetCurrentGold() == 6));
			Assert.True(activation.rightresult.activeSelf);
			Assert.Equal(8500, player.GetCurrentCoins());
			Assert.Equal(5, player.getsetTimesaAddDamage);

			activation.rightresult.SetActive(false);
			activation.ExchangeOk();
			Assert.True(Wait(() => activation.validationresult.activeSelf || activation.rightresult.activeSelf));
			Assert.False(activation.rightresult.activeSelf);
			Host.Frames(5);
			Assert.Equal(6, player.GetCurrentGold());
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
			server.Stop();
		}
	}

	[Fact]
	public void ValuePackGrantsAndEquipsItsWeaponAndVest()
	{
		CustomisationPlayer player = Boot();
		ValuePack pack = new ValuePack("", "", "", CurrencyType.Gold, "10", 0, false, new[] { "SHOTGUN", "VEST2" }, 0, 0, "VP1", "", "", "", "");
		GameObject hero = new GameObject("Hero");
		hero.SetActive(false);
		FrontendCharacterWeaponEquipper equipper = hero.AddComponent<FrontendCharacterWeaponEquipper>();
		equipper.dsoCreator = hero.AddComponent<DeviceSpecificObject>();
		ValuePackBuyer buyer = new GameObject("ValuePackBuyer").AddComponent<ValuePackBuyer>();
		buyer.weaponEquipper = equipper;

		Assert.True(buyer.BuyValuePack(pack, 0));

		Assert.True(player.IsWeaponOwned("Shotgun"));
		Assert.True(player.IsGearOwned("Vest2", CustomisationPlayer.GearType.Clothing));
		Assert.True(player.GetValuePackBought(0));
		Assert.Equal(2, player.GetCurrentGold());
	}

	// A reward pack cell prefab: an icon (and its background) with a localised label.
	static GameObject Cell<T>() where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		label.gameObject.AddComponent<UILocalize>();
		label.transform.parent = go.transform;
		T cell = go.AddComponent<T>();
		typeof(T).GetField("descriptionString").SetValue(cell, label);
		typeof(T).GetField("spriteName").SetValue(cell, go.AddComponent<UISprite>());
		typeof(T).GetField("spriteBg")?.SetValue(cell, go.AddComponent<UISprite>());
		return go;
	}

	[Fact]
	public void RewardPackIsGrantedOnceWhenTheStoreAnswersPaid()
	{
		CustomisationPlayer player = Boot();
		CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
		mgr.allClothingItemTypes.Add(new CustomisationMgr.GearItem { uniqueTag = "Vest3", partTag = "Torso", iconName = "vest3", durability = 5 });
		mgr.unity_AllPerkPowers = new List<unityaddperkpower> { new unityaddperkpower { iconName = "damage", descriptionKey = "DamageUp", perksPower = ugcfiveperks.AddDamage } };
		mgr.Unity_ALLRewardPacksges.Add(new unityReawedPackage { UniqueID = "M16package", swriveID = "PACK_M16",
			AllEquipmentItems = new List<equipmentItem> { new equipmentItem { weaponindices = 1, weaponUpgradeIndices = -1, weaponPatternIndices = new List<int>(), weaponAttachIndices = new List<int>() }, new equipmentItem { vestIndices = 1 } },
			allPropsInPackage = new List<unityProps> { new unityProps { propsIndices = 0, prpsUseTimes = 2 } } });
		new GameObject("ChannelPay").AddComponent<ChannelPay>();
		player.getsetTimesaAddDamage = 3; // the setter adds
		GameObject go = new GameObject("RewardPack");
		go.SetActive(false);
		unityrewardSystem pack = go.AddComponent<unityrewardSystem>();
		pack.thisPackageUniqueID = "M16package";
		pack.equipmentItemPrefab = Cell<rewardEquipmentItem>();
		pack.unityPrposPrefab = Cell<rewardpropsItem>();
		pack.equipmentUigrid = new GameObject("Equipment");
		pack.unityrposUigrid = new GameObject("Props");
		pack.AllWeaponAttach = new GameObject("Attach");
		pack.Package_bg = new GameObject("Bg");
		pack.TuhaoPropsShow = new GameObject("Tuhao");
		GameObject hero = new GameObject("Hero");
		hero.SetActive(false);
		pack.weaponEquipper = hero.AddComponent<FrontendCharacterWeaponEquipper>();
		pack.weaponEquipper.dsoCreator = hero.AddComponent<DeviceSpecificObject>();
		go.SetActive(true);

		go.SendMessage("getRewardInPackage");
		Host.Frames(5);
		Assert.False(player.IsWeaponOwned("Shotgun"));

		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		go.SendMessage("getRewardInPackage");
		Host.Frames(5);
		Assert.True(player.IsWeaponOwned("Shotgun"));
		Assert.True(player.IsGearOwned("Vest3", CustomisationPlayer.GearType.Clothing));
		Assert.Equal(5, player.getsetTimesaAddDamage);
		Assert.Equal("hasGetPackage", PlayerPrefs.GetString("PACK_M16"));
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
		Assert.Equal("1", slots.attemptsLabel.text);

		SlotMachine machine = (SlotMachine)typeof(FrontendSlotMachine).GetField("slotMachine", Any).GetValue(slots);
		typeof(SlotMachine).GetField("numberProvider", Any).SetValue(machine, new SlotTestNumberProvider(3)); // cherries on each reel
		slots.OnSpin();
		Assert.True(Wait(() => player.GetCurrentCoins() == 600));
		Assert.Equal("0", slots.attemptsLabel.text);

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
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
		using HttpListener http = new HttpListener();
		http.Prefixes.Add(site);
		http.Start();
		new Thread(() => { try { for (;;) { HttpListenerContext c = http.GetContext(); requests.Enqueue(c.Request.Url.AbsolutePath); c.Response.Close(); } } catch (Exception) { } }) { IsBackground = true }.Start();
		AssetBundleManager manager = AssetBundleManager.Instance;
		int answered = 0;

		manager.DownloadBundle(site + "a1", 2, b => answered++);
		manager.DownloadBundle(site + "a1", 2, b => answered++);
		Assert.True(Wait(() => answered == 2));
		manager.DownloadBundle(site + "a1", 2, b => answered++);
		Assert.Equal(3, answered);
		manager.DownloadBundle(site + "a", 12, b => answered++);
		Assert.True(Wait(() => answered == 4));
		Assert.Equal(new[] { "/a1", "/a" }, requests.ToArray());
	}

	[Fact]
	public void AppRatingPromptRecordsThePlayersAnswer()
	{
		CustomisationPlayer player = Boot();
		int prompts = 0;
		Action<LogType, string> count = (type, text) => { if (text.Contains("review prompt")) prompts++; };
		Debug.Logged += count;
		try
		{
			AppRatingProxy.Instance.AskForReview("Rate", "Please");
			((Action)typeof(EtceteraAndroidManager).GetField("askForReviewRemindMeLaterEvent", Any).GetValue(null))();
			Assert.Equal(CustomisationPlayer.RateMyAppStatus.RemindLater, player.GetPlayerAppRateState());
			AppRatingProxy.Instance.AskForReview("Rate", "Please");
			((Action)typeof(EtceteraAndroidManager).GetField("askForReviewDontAskAgainEvent", Any).GetValue(null))();
			AppRatingProxy.Instance.AskForReview("Rate", "Please");
			Assert.Equal(2, prompts);
		}
		finally { Debug.Logged -= count; }
		player.ForceSave();
		string saved = PlayerPrefs.GetString("CustomisationState").Substring("Encrypted|".Length);
		Assert.Contains("RatedApp|2", SaveLoadEncryption.Decrypt(saved, (string)typeof(CustomisationPlayer).GetField("c_superSecretKey", Any).GetValue(null), true));
	}
}
