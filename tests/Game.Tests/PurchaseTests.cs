using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Shops and purchases from the start's objects, the shipped catalogue and the game server stand-in.
public class PurchaseTests : HostTest, IClassFixture<GameServerFixture>
{
	readonly GameServerFixture server;

	public PurchaseTests(GameServerFixture server)
	{
		this.server = server;
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
	}

	// Frames with real time between them, so the game server's answers arrive.
	static bool RunUntil(Func<bool> done)
	{
		return Host.RunUntil(() => { if (done()) return true; Thread.Sleep(20); return false; }, 8f);
	}

	static CustomisationPlayer Start(string id)
	{
		PlayerPrefs.SetString("fightbackuserid", id);
		Boot.CreateBootObjects();
		Host.Frame(0.1f);
		return CustomisationPlayer.GetPersistentInstance();
	}

	// Coins or gold earned through the server's ledger.
	static void Earn(CustomisationPlayer player, int amount, bool gold = false)
	{
		int before = gold ? player.GetCurrentGold() : player.GetCurrentCoins();
		player.StartCoroutine(gold ? player.AddGoldEarned(amount) : player.AddCoinEarned(amount));
		Assert.True(RunUntil(() => (gold ? player.GetCurrentGold() : player.GetCurrentCoins()) == before + amount));
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static PlayMakerFSM FailurePanel<T>(string name) where T : MonoBehaviour
	{
		GameObject panel = new GameObject(name);
		Child(panel, "Popup");
		PlayMakerFSM fsm = panel.AddComponent<PlayMakerFSM>();
		typeof(T).GetField("fsm").SetValue(panel.AddComponent<T>(), fsm);
		return fsm;
	}

	[Fact]
	public void GoldOnlyPerkIsRefusedWithoutGoldThenChargedItsGold()
	{
		CustomisationPlayer player = Start("perk");
		PlayMakerFSM goldFailure = FailurePanel<FrontendGoldFailurePanel>("GoldFailurePanel");
		// The one-shot perk page: a panel for each perk, its buy button and price, as the scene holds them.
		GameObject page = new GameObject("OneShotPerks");
		page.SetActive(false);
		GameObject panel = Child(page, "Panel_PERK_1");
		Child(panel, "Icon").AddComponent<UISprite>();
		Child(panel, "Label_INFO").AddComponent<UILabel>();
		Child(panel, "SlicedSprite_SURROUND");
		GameObject equipped = Child(panel, "Button_Equipped");
		Child(equipped, "Label_EQUIPPED").AddComponent<UILabel>();
		GameObject equip = Child(panel, "Button_Equip");
		UILabel price = Child(equip, "Label_PRICE").AddComponent<UILabel>();
		equip.AddComponent<UIButton>();
		FrontendOneShotPurchaseButton xp = equip.AddComponent<FrontendOneShotPurchaseButton>();
		page.AddComponent<FrontendOneShotConsumablePopulator>();
		page.SetActive(true);
		Host.Frame(0.1f);
		Assert.Equal("[FFFFFF]^[-][FBC321]5[-]", price.text);

		xp.SendMessage("OnClick");
		Assert.True(RunUntil(() => goldFailure.Fsm.LastEvent == "TriggerGoldFailurePanel"));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.False(equipped.activeSelf);

		Earn(player, 5, true);
		xp.SendMessage("OnClick");
		Assert.True(RunUntil(() => equipped.activeSelf));
		Assert.Equal(0, player.GetCurrentGold());
		Assert.Equal(0, (int)server.Player("perk")["gold"]);
	}

	[Fact]
	public void TattooSelectedInTheGearShopIsNotOwnedUntilBoughtOnce()
	{
		CustomisationPlayer player = Start("tattoo");
		Earn(player, 500);
		FailurePanel<FrontendCoinFailurePanel>("CoinFailurePanel");
		GameObject central = new GameObject("CustomisationCentral");
		central.AddComponent<FrontendStarRewardMediator>();
		FrontendGearMediator shop = central.AddComponent<FrontendGearMediator>();
		shop.priceDialogue = new GameObject("PriceDialogue").AddComponent<UIPanel>();
		shop.gearPedastal = new GameObject("GearPedastal").transform;
		// The tattoo ribbon: a clipped draggable panel whose cells the populator makes from a prefab.
		GameObject panel = new GameObject("TattooPanel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIDraggablePanel>();
		GameObject ribbon = Child(panel, "Ribbon");
		ribbon.AddComponent<UIInfiniteRibbon>();
		GameObject cell = new GameObject("GearCell");
		cell.AddComponent<FrontendGearSelectorButton>();
		Child(cell, "IMG_WEAPON").AddComponent<UISprite>();
		Child(cell, "Label_NAME").AddComponent<UILabel>();
		Child(cell, "Label_EQUIPPED");
		FrontendGearSelectionPopulator tattoos = ribbon.AddComponent<FrontendGearSelectionPopulator>();
		tattoos.mediator = shop;
		tattoos.uiPrefab = cell;
		tattoos.populatedGearTypes = CustomisationPlayer.GearType.Tattoos;
		Host.Frame(0.1f);
		shop.OnClassButtonClick(CustomisationPlayer.GearType.Tattoos);
		shop.OnGearMenuActivate();
		Host.Frame(0.1f);

		Array.Find(ribbon.GetComponentsInChildren<FrontendGearSelectorButton>(), b => b.uniqueTag == "Tattoo_Dragon").SendMessage("OnClick");
		Assert.True(RunUntil(() => shop.GetCurrentGearID() == "Tattoo_Dragon"));
		Assert.False(player.IsGearOwned("Tattoo_Dragon", CustomisationPlayer.GearType.Tattoos));
		new GameObject("Buy").AddComponent<FrontendGearPurchaseButton>().SendMessage("OnClick");

		Assert.True(RunUntil(() => player.IsGearEquipped("Tattoo_Dragon", CustomisationPlayer.GearType.Tattoos)));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("tattoo")["coin"]);
	}

	[Fact]
	public void WeaponsShopOpensAndCloses()
	{
		Start("builder");
		GameObject central = new GameObject("CustomisationCentral");
		central.AddComponent<FrontendStarRewardMediator>();
		FrontendWeaponsMediator shop = central.AddComponent<FrontendWeaponsMediator>();
		FrontendWeaponsSelectorButton m16 = new GameObject("M16").AddComponent<FrontendWeaponsSelectorButton>();
		m16.mediator = shop;
		m16.SetWeaponName("M16");
		Host.Frame(0.1f);
		shop.OnWeaponMenuActivate();
		m16.SendMessage("OnClick");
		shop.UpdateCenterSelectionItem(1);
		Host.Frame(0.1f);

		shop.OnWeaponMenuDeactivate();
		Assert.NotNull(CustomCharacterManager.Instance);
	}

	// The hero that shows the equipped weapon, as the shop scenes hold it.
	static FrontendCharacterWeaponEquipper Hero()
	{
		GameObject hero = new GameObject("Hero");
		hero.SetActive(false);
		FrontendCharacterWeaponEquipper equipper = hero.AddComponent<FrontendCharacterWeaponEquipper>();
		equipper.dsoCreator = hero.AddComponent<DeviceSpecificObject>();
		return equipper;
	}

	[Fact]
	public void ValuePackIsChargedOnTheServerAndGrantedOnce()
	{
		CustomisationPlayer player = Start("valuepack");
		Earn(player, 2500);
		// The value pack page: the buyer holds the pack entries; the page's buy button is handed the entry shown.
		GameObject page = new GameObject("ValuePacks");
		page.AddComponent<ValuePackBuyer>().weaponEquipper = Hero();
		FrontendValuePack pack = Child(page, "Pack").AddComponent<FrontendValuePack>();
		FrontendPurchaseButton buy = new GameObject("Buy").AddComponent<FrontendPurchaseButton>();
		buy.item = pack;
		Host.Frame(0.1f);

		buy.OnClick();
		Assert.True(RunUntil(() => player.IsWeaponOwned("M16")));
		Assert.True(player.IsGearEquipped("Vest_Kevlar", CustomisationPlayer.GearType.Clothing));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("valuepack")["coin"]);

		Earn(player, 2500);
		buy.OnClick();
		Host.Frames(5);
		Assert.Equal(2500, player.GetCurrentCoins());
	}

	// A reward pack cell prefab: an icon (and its background) with a localised label.
	static GameObject Cell<T>() where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		UILabel label = Child(go, "Label").AddComponent<UILabel>();
		label.gameObject.AddComponent<UILocalize>();
		T cell = go.AddComponent<T>();
		typeof(T).GetField("descriptionString").SetValue(cell, label);
		typeof(T).GetField("spriteName").SetValue(cell, go.AddComponent<UISprite>());
		typeof(T).GetField("spriteBg")?.SetValue(cell, go.AddComponent<UISprite>());
		return go;
	}

	[Fact]
	public void RewardPackPageOpensAndItsPackIsGrantedOnceWhenPaid()
	{
		CustomisationPlayer player = Start("rewardpack");
		int damage = player.getsetTimesaAddDamage;
		GameObject go = new GameObject("M16package");
		go.SetActive(false);
		unityrewardSystem page = go.AddComponent<unityrewardSystem>();
		page.thisPackageUniqueID = "M16package";
		page.equipmentItemPrefab = Cell<rewardEquipmentItem>();
		page.unityPrposPrefab = Cell<rewardpropsItem>();
		page.equipmentUigrid = new GameObject("Equipment");
		page.unityrposUigrid = new GameObject("Props");
		page.AllWeaponAttach = new GameObject("Attach");
		page.Package_bg = new GameObject("Bg");
		page.TuhaoPropsShow = new GameObject("Tuhao");
		page.weaponEquipper = Hero();
		page.buybutton = new GameObject("Buy");
		page.buybutton.AddComponent<BoxCollider>();
		GameObject owned = Child(page.buybutton, "ifown");
		go.SetActive(true);
		Assert.Equal(1, page.equipmentUigrid.transform.childCount);
		Assert.False(owned.activeSelf);

		go.SendMessage("getRewardInPackage");
		Host.Frames(5);
		Assert.False(player.IsWeaponOwned("M16"));

		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		go.SendMessage("getRewardInPackage");
		Host.Frames(5);
		Assert.True(player.IsWeaponOwned("M16"));
		Assert.Equal(damage + 2, player.getsetTimesaAddDamage);
		Assert.True(owned.activeSelf);
		Assert.False(page.buybutton.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void FirstGoldBoughtWithRealMoneyAlsoGrantsTheFirstPurchasePack()
	{
		// A fresh process: the purchaser's store integration starts unset.
		typeof(IAPPurchaser).GetField("Integration", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		CustomisationPlayer player = Start("firstpurchase");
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

		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		button.SendMessage("OnClick");
		Host.Frames(5);
		Assert.Equal(100, player.GetCurrentGold());
		Assert.True(player.IsGearEquipped("Vest_Kevlar", CustomisationPlayer.GearType.Clothing));
		Assert.Equal(2, player.GetFivePerks(ugcfiveperks.doublelifves));
		Assert.Equal("false", player.getsetmFirstPurchase);
	}

	[Fact]
	public void InGameCurrencyPackageIsAffordableChargedOnTheServerAndGranted()
	{
		CustomisationPlayer player = Start("package");
		Earn(player, 300);
		int damage = player.getsetTimesaAddDamage;
		// The shop's buyer with its one-off purchase effect, and a package entry whose button passes itself.
		unityBuyPackage shop = new GameObject("ShopPackages").AddComponent<unityBuyPackage>();
		ParticleSystem effect = new GameObject("Effect").AddComponent<ParticleSystem>();
		foreach (string field in new[] { "m_PlayOnAwake", "m_Loop" })
			typeof(ParticleSystem).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(effect, false);
		shop.effect = new[] { effect };
		GameObject entry = new GameObject("Package");
		entry.AddComponent<MainMenuShopItem_MONO>().SwriveId = "ITEM_PR03";
		GameObject button = Child(entry, "Button");
		Host.Frame(0.1f);

		shop.BuyPackageAddDamage(button);
		Assert.True(RunUntil(() => player.getsetTimesaAddDamage == damage + 1));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("package")["coin"]);
	}

	// A game server stand-in of its own, started from the given data file; GAME_SERVER points at it.
	static GameServer.Server ServerFrom(string data)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "gameserver.json"), data);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer.Server other = new GameServer.Server();
		other.Start(port, dir);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		return other;
	}

	[Fact]
	public void PropsCodeAndInMatchPurchaseAddTheirChargesOnce()
	{
		GameServer.Server coupons = ServerFrom("{\"coupons\":{\"PROPS00004\":\"4\"}}");
		try
		{
			CustomisationPlayer player = Start("props");
			GameObject go = new GameObject("Activation");
			go.SetActive(false);
			ActivationButtonMessage activation = go.AddComponent<ActivationButtonMessage>();
			activation.activationCode = new GameObject("Code").AddComponent<UILabel>();
			activation.activationCode.text = "PROPS00004";
			activation.activation_Login_Window = new GameObject("Window");
			activation.login_W = new GameObject("Login");
			activation.validationresult = new GameObject("Refused");
			activation.netresult = new GameObject("NetError");
			activation.rightresult = new GameObject("Accepted");
			activation.rightresult.SetActive(false);
			activation.activationdes = new UILabel[5];
			for (int i = 0; i < 5; i++) activation.activationdes[i] = new GameObject("Gift" + i).AddComponent<UILabel>();
			go.SetActive(true);
			player.getsetTimesaAddWeaponTime = 2; // two charges already held (the setter adds)

			activation.ExchangeOk();
			Assert.True(RunUntil(() => activation.rightresult.activeSelf));
			Assert.Equal(4, player.getsetTimesaAddWeaponTime);
			Assert.Equal(2, player.getsetTimesaAddDamage);

			// In a match: the power-up control, and a paid answer to its weapon-time purchase.
			new GameObject("TopBarController").AddComponent<PlayMakerFSM>();
			UnityIngameControl control = new GameObject("unitycontrol").AddComponent<UnityIngameControl>();
			for (int i = 0; i < 4; i++) control.TestLabel.Add(new GameObject("Count" + i).AddComponent<UILabel>());
			Host.Frame(0.1f);
			AndroidJavaObject.NextPurchaseAnswersPaid = true;
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 10);
			Host.Frames(3);
			Assert.Equal(5, player.getsetTimesaAddWeaponTime);
		}
		finally
		{
			coupons.Stop();
		}
	}

	[Fact]
	public void AnnouncementsAreStoredAndThePlayerSignsUpForOne()
	{
		// MyNetCheck keeps its picture in the device's external folder; the test removes what it made there.
		bool hadSdcard = Directory.Exists("/sdcard");
		GameServer.Server title = ServerFrom("{\"announcements\":[[\"Spring\",\"Double_coins\",\"2024-04-01\",\"17\",\"1\",\"1\",\"0\"]]}");
		try
		{
			Start("announce");
			GameObject go = new GameObject("MyNetCheck");
			go.SetActive(false);
			go.AddComponent<MyNetCheck>().fightbackpng = new Texture2D(1, 1);
			go.SetActive(true);
			Assert.True(RunUntil(() => PlayerPrefs.GetString("announceMentoneid") == "17"));
			Assert.Equal("Spring", PlayerPrefs.GetString("announceMentonetitle"));
			Assert.Equal("Double_coins", PlayerPrefs.GetString("announceMentonecontent"));

			// The announcement's sign-up page: a phone number and the panels it switches.
			LinkMessage link = new GameObject("LinkMessage").AddComponent<LinkMessage>();
			link.phoneid = new GameObject("Phone").AddComponent<UILabel>();
			link.phoneid.text = "13800000000";
			link.entrypanel = new GameObject("Entry");
			link.entrycomfirmpanel = new GameObject("Confirmed");
			link.entrycomfirmpanel.SetActive(false);
			link.entrybackpanel = new GameObject("Failed");
			link.ErrorLable = new[] { new GameObject("Refused"), new GameObject("NetError") };
			link.isShowannouncementconment = new GameObject[5];
			for (int i = 0; i < 5; i++) link.isShowannouncementconment[i] = new GameObject("Announcement" + i);
			link.LinkMess01();
			link.ConfirmUrl();
			Assert.True(RunUntil(() => link.entrycomfirmpanel.activeSelf));
			Assert.Equal("13800000000", (string)System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(title.DataFile))["signups"]["17"]["announce"]);
		}
		finally
		{
			title.Stop();
			if (!hadSdcard && Directory.Exists("/sdcard")) Directory.Delete("/sdcard", true);
		}
	}
}
