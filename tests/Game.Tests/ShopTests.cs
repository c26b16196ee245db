/*
 * Boot starts a player whose coins are earned through the server, the builders assemble
 * CustomisationCentral with a shop mediator, and buttons are clicked with SendMessage. Each test
 * waits with RunUntil, then compares the device balance with the server's coin or gold field.
 * Refusals are read from the FSM of the coin failure panel that Boot adds. Shop and GearShop are
 * internal so purchase tests can reuse them.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests : ServerTest
{
	public ShopTests(GameServerFixture server) : base(server) { }

	// The catalogue, a player who has earned coins through the server, and the coin failure panel.
	static CustomisationPlayer Boot(string id, int coins, string save = null)
	{
		CatalogueTests.BootCatalogue();
		if (save != null) PlayerPrefs.SetString("CustomisationState", save);
		PlayerPrefs.SetString("fightbackuserid", id);
		CustomisationPlayer player = NewPlayer((CharacterNameContainer)Resources.Load("CharacterNames", typeof(CharacterNameContainer)));
		// Earn is skipped for zero coins, so such a player has nothing on the ledger. The dojo
		// test depends on this, since its 300 coins are saved only on the device.
		if (coins > 0) Earn(player, coins);
		PurchaseTests.FailurePanel<FrontendCoinFailurePanel>("CoinFailurePanel");
		Host.Frame(0.1f);
		return player;
	}

	// "CustomisationCentral" as the main menu holds it: the star reward memento and the shop's mediator.
	internal static T Shop<T>() where T : MonoBehaviour
	{
		GameObject central = new GameObject("CustomisationCentral");
		central.AddComponent<FrontendStarRewardMediator>();
		return central.AddComponent<T>();
	}

	// The gear shop with its price dialogue and pedestal, and the ribbon of one gear type: a clipped draggable panel
	// whose cells the populator makes from a prefab.
	internal static FrontendGearMediator GearShop(CustomisationPlayer.GearType type, out GameObject ribbon)
	{
		FrontendGearMediator shop = Shop<FrontendGearMediator>();
		shop.priceDialogue = new GameObject("PriceDialogue").AddComponent<UIPanel>();
		shop.gearPedastal = new GameObject("GearPedastal").transform;
		GameObject panel = new GameObject(type + "Panel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIDraggablePanel>();
		ribbon = new GameObject("Ribbon");
		ribbon.transform.parent = panel.transform;
		ribbon.AddComponent<UIInfiniteRibbon>();
		// The cell is a live object used as the prefab; it gets its sprite and label children
		// before the populator copies it.
		GameObject cell = new GameObject("GearCell");
		cell.AddComponent<FrontendGearSelectorButton>();
		new GameObject("IMG_WEAPON").AddComponent<UISprite>().transform.parent = cell.transform;
		new GameObject("Label_NAME").AddComponent<UILabel>().transform.parent = cell.transform;
		new GameObject("Label_EQUIPPED").transform.parent = cell.transform;
		FrontendGearSelectionPopulator populator = ribbon.AddComponent<FrontendGearSelectionPopulator>();
		populator.mediator = shop;
		populator.uiPrefab = cell;
		populator.populatedGearTypes = type;
		return shop;
	}

	// The gear shop opened on its vests, the first one centred.
	FrontendGearMediator VestShop(string id, int coins, out CustomisationPlayer player)
	{
		player = Boot(id, coins);
		FrontendGearMediator shop = GearShop(CustomisationPlayer.GearType.Clothing, out _);
		Host.Frame(0.1f);
		shop.OnGearMenuActivate();
		// It waits until the first vest, Vest_Basic, is centred, so tests start from a known
		// selection.
		Assert.True(RunUntil(() => shop.GetCurrentGearID() == "Vest_Basic"));
		return shop;
	}

	static T Button<T>() where T : MonoBehaviour
	{
		T button = new GameObject(typeof(T).Name).AddComponent<T>();
		// Purchase buttons need their public delay field set. GetField finds only public members,
		// so a T without one throws here.
		typeof(T).GetField("delay").SetValue(button, new FrontendDelayTrigger());
		return button;
	}

	static string CoinFailureEvent()
	{
		// Reads the last event of the coin failure panel that Boot created; FindObjectOfType
		// returns a single panel.
		return UnityEngine.Object.FindObjectOfType<FrontendCoinFailurePanel>().fsm.Fsm.LastEvent;
	}

	int LedgerCoins(string id) { return (int)server.Player(id)["coin"]; }

	[Fact]
	public void WeaponLevelIsChargedOwnedAndEquippedAndTooDearOpensTheCoinFailurePanel()
	{
		CustomisationPlayer player = Boot("weapons", 500);
		FrontendWeaponsMediator shop = Shop<FrontendWeaponsMediator>();
		FrontendWeaponsSelectorButton m16 = new GameObject("M16").AddComponent<FrontendWeaponsSelectorButton>();
		m16.mediator = shop;
		m16.SetWeaponName("M16");
		Host.Frame(0.1f);
		m16.SendMessage("OnClick");
		shop.UpdateCenterSelectionItem(1);
		FrontendWeaponsPurchaseButton buy = Button<FrontendWeaponsPurchaseButton>();
		buy.SetItemIndex(1);

		buy.SendMessage("OnClick");
		// 500 coins are refused for M16 level 1. After another 500 the purchase leaves 200, so the
		// level cost 800 on both the device and the ledger.
		Assert.True(RunUntil(() => CoinFailureEvent() == "TriggerCoinFailurePanel"));
		Assert.Equal(500, player.GetCurrentCoins());
		Assert.False(player.IsWeaponUpgradeOwned("M16", 1));

		Earn(player, 500);
		buy.SendMessage("OnClick");
		Assert.True(RunUntil(() => player.IsWeaponEquipped("M16", 1)));
		Assert.Equal(200, player.GetCurrentCoins());
		Assert.Equal(200, LedgerCoins("weapons"));
	}

	[Fact]
	public void TheShotgunDiscountShowsAfterAFloorAndLowersTheWeaponsShopsPrice()
	{
		PlayerPrefs.SetString("fightbackuserid", "shotgun");
		// global:: is needed because ShopTests' own static Boot method hides the Boot class here.
		global::Boot.CreateBootObjects();
		Earn(CustomisationPlayer.GetPersistentInstance(), 400);
		IgmTutorialTests.Box("OK", IGMPanel.ButtonsType.OnlyOK, "OK");
		GameObject choice = IgmTutorialTests.Box("Choice", IGMPanel.ButtonsType.YesNoChoice, "YES", "NO");
		Host.Frame();

		// With 400 coins, completing a floor shows the choice box titled Mentor, offering the
		// shotgun at 25% off.
		IGMManager.GetFromInGameMessaging().OnFloorComplete();
		Assert.True(choice.activeSelf);
		Assert.Equal("Mentor", choice.transform.Find("Label_TITLE").GetComponent<UILabel>().text);
		Assert.Equal("You can afford a shotgun! Take it now at 25% off?", choice.transform.Find("Label_MESSAGE").GetComponent<UILabel>().text);

		// Yes takes the player to the main menu, whose weapons shop then shows the shotgun at a quarter off.
		FrontendWeaponsMediator shop = null;
		// The handler runs for any scene load during the Yes click and builds the weapons shop and
		// the jump button that the main menu holds.
		Action<string> menu = level => { shop = Shop<FrontendWeaponsMediator>(); new GameObject("Button_JumpToWeapons"); };
		Host.SceneLoading += menu;
		try
		{
			choice.transform.Find("Button_YES").SendMessage("OnClick");
			Host.Frames(3);
		}
		finally { Host.SceneLoading -= menu; }
		Assert.Equal("MainMenu", Application.loadedLevelName);
		shop.OnWeaponMenuActivate();
		// 300 is three quarters of the 400 earned.
		Assert.Equal(300, shop.reference_CoinPrice);
	}

	[Fact]
	public void VestIsBoughtAtTheInGameMessagesDiscountOnTheServerAndWorn()
	{
		FrontendGearMediator shop = VestShop("gear", 2000, out CustomisationPlayer player);

		// Answering yes to the discount message moves the shop to Vest_Kevlar.
		new IGMDiscount("Vest_Kevlar", "Gears", 0f, 0.25f).CompleteActionYesResponse();
		Assert.True(RunUntil(() => shop.GetCurrentGearID() == "Vest_Kevlar"));
		Assert.Equal(1500, shop.reference_CoinPrice);
		FrontendGearPurchaseButton buy = Button<FrontendGearPurchaseButton>();
		buy.SendMessage("OnClick");

		Assert.True(RunUntil(() => player.IsGearEquipped("Vest_Kevlar", CustomisationPlayer.GearType.Clothing)));
		// 2000 coins less the 1500 shown after the 0.25 discount leaves 500 on both sides, and the
		// discount is used up once the vest is bought.
		Assert.Equal(500, player.GetCurrentCoins());
		Assert.Equal(500, LedgerCoins("gear"));
		Assert.False(shop.HasDiscounts());
	}

	[Fact]
	public void GiftedGearIsOwnedAsItsOwnTypeAndShownWithItsOwnValues()
	{
		FrontendGearMediator shop = VestShop("gift", 0, out CustomisationPlayer player);

		new IGMGift("Vest_Kevlar", "Gears").CompleteActionOKResponse();
		Assert.True(RunUntil(() => shop.GetCurrentGearID() == "Vest_Kevlar"));
		Assert.True(player.IsGearOwned("Vest_Kevlar", CustomisationPlayer.GearType.Clothing));
		// A gift costs no coins: Kevlar is owned, and the mediator shows its shield of 50 and
		// durability of 5.
		Assert.Equal((50, 5), (shop.currentGearShieldProtection, shop.currentGearDurabilityMax));

		// A tattoo gifted while the vests are shown is kept as a tattoo.
		new IGMGift("Tattoo_Dragon", "Gears").CompleteActionOKResponse();
		Assert.True(player.IsGearOwned("Tattoo_Dragon", CustomisationPlayer.GearType.Tattoos));
		Assert.Equal(0, player.GetCurrentCoins());
	}

	[Fact]
	public void DojoSkillPartIsSpentOnTheServerThenUpgraded()
	{
		// 300 coins saved on the device that the server's ledger never paid out: the spend is refused.
		CustomisationPlayer player = Boot("dojo", 0, "Version|13|Coins|300");
		FrontendDojoMediator dojo = Shop<FrontendDojoMediator>();
		Host.Frame(0.1f);
		// The first Attack part costs 200.
		Assert.Equal(200, dojo.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Attack, true));
		FrontendDojoPurchaseButton buy = Button<FrontendDojoPurchaseButton>();
		buy.skillType = CustomisationMgr.DojoSkillData.SkillType.Attack;
		buy.SendMessage("OnClick");
		Host.Frame(0.1f);
		// The spend goes to the server. ifConnecting is set within a frame and cleared once the
		// server answers, and the refusal leaves IFHaveErrorOnNet set and the device's 300
		// untouched.
		Assert.True(player.ifConnecting);
		Assert.True(RunUntil(() => !player.ifConnecting));
		Host.Frames(5);
		Assert.True(player.IFHaveErrorOnNet);
		Assert.Equal(300, player.GetCurrentCoins());

		// After earning 300, the device holds 600 and the ledger 300. The 200 spend leaves 400 and
		// 100, fills one of two parts (bar 0.5) and raises the next price to 400, with no coin
		// failure event.
		Earn(player, 300);
		buy.SendMessage("OnClick");
		Assert.True(RunUntil(() => player.GetCurrentCoins() == 400));
		player.GetCurrentSkill(out int level, out int part, CustomisationMgr.DojoSkillData.SkillType.Attack);
		Assert.Equal(1, part);
		Assert.Equal(0.5f, dojo.GetBarProgress(CustomisationMgr.DojoSkillData.SkillType.Attack));
		Assert.Equal(400, dojo.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Attack, true));
		Assert.Equal(100, LedgerCoins("dojo"));
		Assert.Equal(0, UnityEngine.Object.FindObjectOfType<FrontendCoinFailurePanel>().fsm.Fsm.ReceivedEvents.Count);
	}

	[Fact]
	public void OneShotPerkIsBoughtWithGoldOnTheServerAndItsStockShows()
	{
		CustomisationPlayer player = Boot("perks", 0);
		// AddGoldEarned is a coroutine, so it runs on the player, and the test waits for gold to
		// reach 5.
		player.StartCoroutine(player.AddGoldEarned(5));
		Assert.True(RunUntil(() => player.GetCurrentGold() == 5));
		UILabel label = new GameObject("Label_Stock").AddComponent<UILabel>();
		five_perks stock = label.gameObject.AddComponent<five_perks>();
		stock.UGCperkItem = ugcfiveperks.doublelifves;
		FrontendOneShotPurchaseButton buy = Button<FrontendOneShotPurchaseButton>();
		buy.UGC_Perk_TimesJudge = stock;
		buy.SetInfo(false, 1);
		Host.Frame(0.1f);
		// Before buying, the stock reads x0. The gold purchase turns it to x1 and spends all 5
		// gold on the device and the ledger.
		Assert.Equal("x0", label.text);

		buy.SendMessage("OnClick");
		Assert.True(RunUntil(() => label.text == "x1"));
		Assert.Equal(0, player.GetCurrentGold());
		Assert.Equal(0, (int)server.Player("perks")["gold"]);
	}
}
