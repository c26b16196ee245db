/*
 * Each test starts a named player with Start, builds by hand only the objects a shop page or
 * button needs, triggers the purchase with SendMessage or a direct call, and pumps frames with
 * RunUntil until the device state changes. Most tests then compare the device balance with the
 * coin or gold field of the server's stored player. Several tests click a second time after
 * earning again, to show that an item is granted and charged only once. Refusals are read from the
 * PlayMaker events that reach panels built by FailurePanel. Store answers are steered by setting
 * AndroidJavaObject.NextPurchaseAnswersPaid before the click.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Shops and purchases from the start's objects, the shipped catalogue and the game server stand-in.
public class PurchaseTests : ServerTest
{
	public PurchaseTests(GameServerFixture server) : base(server) { }

	/// <summary>
	/// Builds a failure panel: a GameObject of the given name with a Popup child, a PlayMakerFSM,
	/// and a T whose public fsm field is pointed at that FSM through reflection. GetField without
	/// binding flags finds only public fields, so a T without a public fsm field makes this throw.
	/// Callers keep the returned FSM to read LastEvent or ReceivedEvents after a refused purchase.
	/// </summary>
	internal static PlayMakerFSM FailurePanel<T>(string name) where T : MonoBehaviour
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
		// The page stays inactive while its children are added, so its populator and the button
		// wake only once the whole hierarchy is in place.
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
		// One frame lets the populator fill the panel. The 5 in the coloured price text matches
		// the 5 gold earned below, which the purchase spends to 0.
		Host.Frame(0.1f);
		Assert.Equal("[FFFFFF]^[-][FBC321]5[-]", price.text);

		// With no gold the click is refused: the panel FSM gets TriggerGoldFailurePanel, coins
		// stay 0 and the Equipped button stays hidden.
		xp.SendMessage("OnClick");
		Assert.True(RunUntil(() => goldFailure.Fsm.LastEvent == "TriggerGoldFailurePanel"));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.False(equipped.activeSelf);

		// Earning 5 gold and buying leaves 0 on the device and 0 in the server's gold field, so
		// the perk cost exactly 5 gold. The Equipped button showing marks that the purchase
		// finished.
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
		FrontendGearMediator shop = ShopTests.GearShop(CustomisationPlayer.GearType.Tattoos, out GameObject ribbon);
		// A frame wakes the ribbon's populator. Choosing the Tattoos class and activating the menu
		// then fills the ribbon with tattoo cells.
		Host.Frame(0.1f);
		shop.OnClassButtonClick(CustomisationPlayer.GearType.Tattoos);
		shop.OnGearMenuActivate();
		Host.Frame(0.1f);

		// Clicking the Tattoo_Dragon cell only centres it in the shop; the next assert shows that
		// selection does not grant ownership.
		Array.Find(ribbon.GetComponentsInChildren<FrontendGearSelectorButton>(), b => b.uniqueTag == "Tattoo_Dragon").SendMessage("OnClick");
		Assert.True(RunUntil(() => shop.GetCurrentGearID() == "Tattoo_Dragon"));
		Assert.False(player.IsGearOwned("Tattoo_Dragon", CustomisationPlayer.GearType.Tattoos));
		// Buy is parented under the price dialogue, so activeInHierarchy below reflects both its
		// own state and the dialogue's.
		GameObject buy = Child(shop.priceDialogue.gameObject, "Buy");
		buy.AddComponent<FrontendGearPurchaseButton>().SendMessage("OnClick");

		// 500 coins were earned and 0 are left on the device and the ledger, so the tattoo cost
		// 500.
		Assert.True(RunUntil(() => player.IsGearEquipped("Tattoo_Dragon", CustomisationPlayer.GearType.Tattoos)));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("tattoo")["coin"]);
		Assert.False(buy.activeInHierarchy);
		// A second click after earning another 500 leaves all 500, so a tattoo that is already
		// owned is not charged again.
		Earn(player, 500);
		buy.SendMessage("OnClick");
		Host.Frames(5);
		Assert.Equal(500, player.GetCurrentCoins());
	}

	// The supplies shop, and a buy button for one of its rows (0: the punch perk, 1: the stamina refill, 2: invincibility).
	static FrontendConsumablesPurchaseButton Supply(int row, Frontend.PaymentMethod payment)
	{
		// The shop is built only when no CustomisationCentral object exists yet, so a second
		// Supply call in one test reuses the first shop.
		if (GameObject.Find("CustomisationCentral") == null) ShopTests.Shop<FrontendConsumablesMediator>();
		FrontendConsumablesPurchaseButton buy = new GameObject("Buy").AddComponent<FrontendConsumablesPurchaseButton>();
		buy.SetInfo(row);
		buy.SetPaymentMethod(payment);
		// One frame lets the button wake with its row and payment method already set.
		Host.Frame(0.1f);
		return buy;
	}

	[Fact]
	public void StaminaRefillIsChargedCoinsOnTheServerAndAddsStamina()
	{
		// Stamina starts at 3; the refill is expected to bring it to 9.
		PlayerPrefs.SetInt("StaminaArcade", 3);
		CustomisationPlayer player = Start("refill");
		Earn(player, 400);

		Supply(1, Frontend.PaymentMethod.Coins).SendMessage("OnClick");
		Assert.True(RunUntil(() => StaminaBridge.Instance.CurrentStamina == 9));
		// 400 coins were earned and none are left on either side, so the refill cost 400 coins.
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("refill")["coin"]);
	}

	[Fact]
	public void PunchPerkAndStaminaRefillAreNotSoldForGold()
	{
		PlayerPrefs.SetInt("StaminaArcade", 3);
		Start("supplies");
		PlayMakerFSM goldFailure = FailurePanel<FrontendGoldFailurePanel>("GoldFailurePanel");

		// Rows 0 and 1 are each offered for gold. Each refusal adds one event to the gold failure
		// FSM, so after row r the count is r + 1.
		for (int row = 0; row < 2; row++)
		{
			Supply(row, Frontend.PaymentMethod.Gold).SendMessage("OnClick");
			// The count is copied into a local, so the lambda waits for the total due after this
			// pass.
			int failures = row + 1;
			Assert.True(RunUntil(() => goldFailure.Fsm.ReceivedEvents.Count == failures));
		}
		// Neither click changed stamina; it is still the 3 set above.
		Assert.Equal(3, StaminaBridge.Instance.CurrentStamina);
	}

	[Fact]
	public void TheInvincibilityPerkIsSoldInTheSuppliesForGoldAndHeldForAnEndlessFloor()
	{
		CustomisationPlayer player = Start("guard");
		// 3 gold covers the invincibility row exactly: buying it drops gold to 0.
		Earn(player, 3, gold: true);
		Supply(2, Frontend.PaymentMethod.Gold).SendMessage("OnClick");
		Assert.True(RunUntil(() => player.GetCurrentGold() == 0));
		// Loading perks for an Endless level must then report triggerable invincibility.
		player.DoPerksLoadout(LevelType.Endless);
		Assert.True(player.HasTriggerableInvincibility());
	}

	[Fact]
	public void WeaponsShopOpensAndCloses()
	{
		Start("builder");
		// This is a smoke test. The M16 selector is wired to the shop before its first frame, then
		// the menu is activated, the M16 is clicked and centred at item 1, and the menu is
		// deactivated. Only the character manager singleton's presence is asserted.
		FrontendWeaponsMediator shop = ShopTests.Shop<FrontendWeaponsMediator>();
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
		// The hero is created inactive, so Unity does not wake its equipper while dsoCreator is
		// still unset.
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
		// The buy button is a separate object; its item field points at the pack entry that the
		// click buys.
		FrontendPurchaseButton buy = new GameObject("Buy").AddComponent<FrontendPurchaseButton>();
		buy.item = pack;
		Host.Frame(0.1f);

		// One click grants the M16 and the Kevlar vest and spends all 2500 coins on the device and
		// the ledger.
		buy.OnClick();
		Assert.True(RunUntil(() => player.IsWeaponOwned("M16")));
		Assert.True(player.IsGearEquipped("Vest_Kevlar", CustomisationPlayer.GearType.Clothing));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("valuepack")["coin"]);

		// Earning 2500 again and clicking again leaves 2500, so the pack is granted and charged
		// once.
		Earn(player, 2500);
		buy.OnClick();
		Host.Frames(5);
		Assert.Equal(2500, player.GetCurrentCoins());
	}

	// A reward pack cell prefab: an icon (and its background) with a localised label.
	internal static GameObject Cell<T>() where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		UILabel label = Child(go, "Label").AddComponent<UILabel>();
		// The label carries a UILocalize, as a localised prefab label would.
		label.gameObject.AddComponent<UILocalize>();
		T cell = go.AddComponent<T>();
		// Fields are set by name through reflection. descriptionString gets the label, spriteName
		// gets an icon sprite, and spriteBg gets a second sprite only when T declares that public
		// field, because the null-conditional call skips a missing one. A missing
		// descriptionString or spriteName field throws instead.
		typeof(T).GetField("descriptionString").SetValue(cell, label);
		typeof(T).GetField("spriteName").SetValue(cell, go.AddComponent<UISprite>());
		typeof(T).GetField("spriteBg")?.SetValue(cell, go.AddComponent<UISprite>());
		return go;
	}

	[Fact]
	public void RewardPackPageOpensAndItsPackIsGrantedOnceWhenPaid()
	{
		CustomisationPlayer player = Start("rewardpack");
		// The damage count is read first because the test checks that the pack adds 2 to it, not a
		// fixed total.
		int damage = player.getsetTimesaAddDamage;
		GameObject go = new GameObject("M16package");
		// The page is built inactive and activated only once all its fields are set, so it
		// populates with its prefabs and grids in place.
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
		// On activation the equipment grid receives one cell, and the owned marker is still
		// hidden.
		Assert.Equal(1, page.equipmentUigrid.transform.childCount);
		Assert.False(owned.activeSelf);

		// Without a paid store answer, the request grants nothing.
		go.SendMessage("getRewardInPackage");
		Host.Frames(5);
		Assert.False(player.IsWeaponOwned("M16"));

		// With the next store answer set to paid, the same request grants the M16, adds 2 to the
		// damage count, shows the owned marker and disables the buy collider.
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
		GameObject button = CommerceTests.BuyGold();

		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		button.SendMessage("OnClick");
		Host.Frames(5);
		// One paid gold purchase gives 100 gold plus the first-purchase extras asserted here: the
		// Kevlar vest, 2 of the doublelifves perk, and the first-purchase flag stored as the
		// string false.
		Assert.Equal(100, player.GetCurrentGold());
		Assert.True(player.IsGearEquipped("Vest_Kevlar", CustomisationPlayer.GearType.Clothing));
		Assert.Equal(2, player.GetFivePerks(ugcfiveperks.doublelifves));
		Assert.Equal("false", player.getsetmFirstPurchase);
	}

	// The shop's buyer with its one-off purchase effect, and a package entry whose button passes itself.
	static unityBuyPackage Package(string swrveId, out GameObject button)
	{
		unityBuyPackage shop = new GameObject("ShopPackages").AddComponent<unityBuyPackage>();
		// The buyer gets a one-element effect array. The effect's private m_PlayOnAwake and m_Loop
		// fields are set to false through reflection.
		ParticleSystem effect = new GameObject("Effect").AddComponent<ParticleSystem>();
		foreach (string field in new[] { "m_PlayOnAwake", "m_Loop" })
			typeof(ParticleSystem).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(effect, false);
		shop.effect = new[] { effect };
		GameObject entry = new GameObject("Package");
		// SwriveId names the package on the entry. The returned button is the entry's child, and
		// tests pass it to the buy methods.
		entry.AddComponent<MainMenuShopItem_MONO>().SwriveId = swrveId;
		button = Child(entry, "Button");
		// A frame wakes the buyer and the entry before a test calls a buy method.
		Host.Frame(0.1f);
		return shop;
	}

	[Fact]
	public void InGameCurrencyPackageIsAffordableChargedOnTheServerAndGranted()
	{
		CustomisationPlayer player = Start("package");
		Earn(player, 300);
		int damage = player.getsetTimesaAddDamage;
		unityBuyPackage shop = Package("ITEM_PR03", out GameObject button);

		// With 300 coins earned, the package adds 1 to the damage count and leaves 0 coins on the
		// device and the ledger, so ITEM_PR03 costs 300.
		shop.BuyPackageAddDamage(button);
		Assert.True(RunUntil(() => player.getsetTimesaAddDamage == damage + 1));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("package")["coin"]);
	}

	[Fact]
	public void DoubleLivesPackageIsChargedOnceOnTheDeviceAndTheLedger()
	{
		CustomisationPlayer player = Start("lives");
		Earn(player, 400);
		int lives = player.GetFivePerks(ugcfiveperks.doublelifves);

		// 400 coins were earned and 200 are left on both sides, so ITEM_CP01 costs 200 and adds 2
		// double lives. Equal device and ledger balances show a single charge.
		Package("ITEM_CP01", out GameObject button).BuyPackageDoubleLives(button);
		Assert.True(RunUntil(() => player.GetFivePerks(ugcfiveperks.doublelifves) == lives + 2));
		Assert.Equal(200, player.GetCurrentCoins());
		Assert.Equal(200, (int)server.Player("lives")["coin"]);
	}

	[Fact]
	public void WeaponsCodeGrantsItsVestAndTattooAndShowsItsPanel()
	{
		using GameServerFixture coupons = new GameServerFixture("{\"coupons\":{\"WEAPON0003\":\"3\"}}");
		// The extra fixture above holds the coupon table for the code being redeemed; the using
		// declaration disposes it when the test ends.
		CustomisationPlayer player = Start("weapons");
		ActivationButtonMessage activation = CommerceTests.Activation("WEAPON0003");

		// ExchangeOk redeems the code. The right-result panel showing marks success, and the grant
		// is a vest and a tattoo, both equipped.
		activation.ExchangeOk();
		Assert.True(RunUntil(() => activation.rightresult.activeSelf));
		Assert.True(player.IsGearEquipped("Vest_Kevlar", CustomisationPlayer.GearType.Clothing));
		Assert.True(player.IsGearEquipped("Tattoo_Skull", CustomisationPlayer.GearType.Tattoos));
	}

	[Fact]
	public void PropsCodeAndInMatchPurchaseAddTheirChargesOnce()
	{
		using GameServerFixture coupons = new GameServerFixture("{\"coupons\":{\"PROPS00004\":\"4\"}}");
		CustomisationPlayer player = Start("props");
		ActivationButtonMessage activation = CommerceTests.Activation("PROPS00004");
		player.getsetTimesaAddWeaponTime = 2; // two charges already held (the setter adds)

		// Redeeming the props code takes the weapon-time count from 2 to 4 and leaves the damage
		// count at 2.
		activation.ExchangeOk();
		Assert.True(RunUntil(() => activation.rightresult.activeSelf));
		Assert.Equal(4, player.getsetTimesaAddWeaponTime);
		Assert.Equal(2, player.getsetTimesaAddDamage);

		// In a match: the power-up control, and a paid answer to its weapon-time purchase.
		new GameObject("TopBarController").AddComponent<PlayMakerFSM>();
		// The power-up control gets four count labels, and a TopBarController FSM exists beside
		// it.
		UnityIngameControl control = new GameObject("unitycontrol").AddComponent<UnityIngameControl>();
		for (int i = 0; i < 4; i++) control.TestLabel.Add(new GameObject("Count" + i).AddComponent<UILabel>());
		Host.Frame(0.1f);
		// With a paid answer, the in-match purchase adds one more weapon-time charge, taking the
		// count from 4 to 5.
		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 10);
		Host.Frames(3);
		Assert.Equal(5, player.getsetTimesaAddWeaponTime);
	}

	[Fact]
	public void AnnouncementsAreStoredAndThePlayerSignsUpForOne()
	{
		// The boot's net check downloads the announcements.
		using GameServerFixture title = new GameServerFixture("{\"announcements\":[[\"Spring\",\"Double_coins\",\"2024-04-01\",\"17\",\"1\",\"1\",\"0\"]]}");
		Start("announce");
		// Booting downloads the announcement and stores its id, title and content under the
		// announceMentone keys.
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
		// Five announcement objects are supplied for the page to show or hide.
		link.isShowannouncementconment = new GameObject[5];
		for (int i = 0; i < 5; i++) link.isShowannouncementconment[i] = new GameObject("Announcement" + i);
		// LinkMess01 followed by ConfirmUrl submits the phone label's text. The confirmed panel
		// showing marks success, and the fixture's data file then holds that text under signups,
		// keyed by the announcement id 17.
		link.LinkMess01();
		link.ConfirmUrl();
		Assert.True(RunUntil(() => link.entrycomfirmpanel.activeSelf));
		Assert.Equal("13800000000", (string)System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(title.Server.DataFile))["signups"]["17"]["announce"]);
	}
}
