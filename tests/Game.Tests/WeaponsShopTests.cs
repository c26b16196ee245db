using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponsShopTests : ServerTest, IDisposable
{
	// The exceptions that the frames log (Unity logs an exception thrown in a message or coroutine, and goes on).
	readonly List<string> thrown = new List<string>();
	PlayMakerFSM coinFailure;

	public WeaponsShopTests(GameServerFixture server) : base(server) { Debug.Logged += Record; }

	void Record(LogType type, string message) { if (type == LogType.Exception) thrown.Add(message); }

	void IDisposable.Dispose() { Debug.Logged -= Record; Dispose(); }

	static FrontendWeaponsPurchaseButton BuyButton(GameObject parent, string name, int itemIndex)
	{
		FrontendWeaponsPurchaseButton buy = Child(parent, name).AddComponent<FrontendWeaponsPurchaseButton>();
		buy.delay = new FrontendDelayTrigger();
		buy.SetItemIndex(itemIndex);
		return buy;
	}

	// The boot's objects, a player with coins earned through the server, and the main menu's weapons shop on
	// "CustomisationCentral" with its stand, the given weapon picked in its ribbon.
	FrontendWeaponsMediator Shop(string id, int coins, string weapon)
	{
		PlayerPrefs.SetString("fightbackuserid", id);
		global::Boot.CreateBootObjects();
		Earn(CustomisationPlayer.GetPersistentInstance(), coins);
		coinFailure = PurchaseTests.FailurePanel<FrontendCoinFailurePanel>("CoinFailurePanel");
		FrontendWeaponsMediator shop = ShopTests.Shop<FrontendWeaponsMediator>();
		shop.weaponPedastal = new GameObject("WeaponPedastal").transform;
		FrontendWeaponsSelectorButton selector = new GameObject(weapon).AddComponent<FrontendWeaponsSelectorButton>();
		selector.mediator = shop;
		selector.SetWeaponName(weapon);
		Host.Frame(0.1f);
		selector.SendMessage("OnClick");
		return shop;
	}

	// A row of the weapon's list as the shop's row prefab holds it: the model's panel with the equip, customise and
	// purchase buttons (coin and gold, each with its price label) and the "or" label.
	static GameObject Row()
	{
		GameObject row = new GameObject("WeaponRow");
		row.AddComponent<FrontendWeaponsRow>().starUnlockPanel = Child(row, "StarUnlock");
		GameObject weapon = Child(row, "Panel_Weapon");
		Child(weapon, "Button_Equip").AddComponent<FrontendWeaponsEquipButton>();
		GameObject customise = Child(weapon, "Button_Customise");
		customise.AddComponent<FrontendArbitaryButtonRedirect>();
		customise.AddComponent<FrontendWeaponsViewButton>();
		foreach (string currency in new[] { "Coin", "Gold" })
		{
			FrontendWeaponsPurchaseButton buy = BuyButton(weapon, "Button_Purchase_" + currency, -1);
			buy.gameObject.AddComponent<TweenScale>();
			Child(buy.gameObject, "WEAPON_PRICE_" + currency.ToUpperInvariant()).AddComponent<UILabel>();
		}
		Child(weapon, "Label_OR");
		return row;
	}

	// A list of the shop's options: a centring layout of the given kind in a draggable panel.
	static GameObject Centred<TLayout>(string panelName, string listName) where TLayout : Component
	{
		GameObject panel = new GameObject(panelName);
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIDraggablePanel>();
		GameObject list = Child(panel, listName);
		list.AddComponent<TLayout>();
		list.AddComponent<UICenterOnChild>();
		return list;
	}

	// The picked weapon's list of levels: a grid in a draggable panel, its rows made from the row prefab.
	static Transform Rows()
	{
		GameObject grid = Centred<UIGrid>("Panel_Items", "Grid_Items");
		grid.AddComponent<FrontendWeaponsItemPopulator>().itemRowPrefab = Row();
		Host.Frames(2);
		return grid.transform;
	}

	[Fact]
	public void AWeaponRowShowsItsCoinPriceAndItsClickChargesItWhenAffordable()
	{
		Shop("rows", 2000, "ASSAULT_RIFLE");
		Transform row = Rows().GetChild(0).Find("Panel_Weapon");
		Assert.Contains("2,500", row.Find("Button_Purchase_Coin/WEAPON_PRICE_COIN").GetComponent<UILabel>().text);
		Assert.False(row.Find("Button_Purchase_Gold").gameObject.activeSelf);

		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		row.Find("Button_Purchase_Coin").SendMessage("OnClick");
		Assert.True(RunUntil(() => coinFailure.Fsm.LastEvent == "TriggerCoinFailurePanel"));
		Assert.False(player.IsWeaponOwned("ASSAULT_RIFLE"));
		Earn(player, 500);
		row.Find("Button_Purchase_Coin").SendMessage("OnClick");
		Assert.True(RunUntil(() => player.IsWeaponOwned("ASSAULT_RIFLE")));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(0, (int)server.Player("rows")["coin"]);
		Assert.Empty(thrown);
	}

	[Fact]
	public void ThePistolOwnedFromTheStartShowsInItsRowAndOnTheStand()
	{
		FrontendWeaponsMediator shop = Shop("stand", 0, "Pistol");
		Assert.NotNull(Rows().GetChild(0).Find("Panel_Weapon/Pistol_FE"));
		GameObject cell = new GameObject("AttachmentCell");
		cell.AddComponent<FrontendWeaponsAttachmentButton>();
		new GameObject("Grid_Attachments").AddComponent<FrontendWeaponsAttachmentsPopulator>().attachmentButtonPrefab = cell;
		Host.Frames(2);
		Assert.NotNull(shop.weaponPedastal.Find("Pistol_FE"));
		Assert.Empty(thrown);
	}

	[Fact]
	public void AnUpgradeWithNoPatternsShowsAnEmptyPatternRibbon()
	{
		FrontendWeaponsMediator shop = Shop("patterns", 0, "M16");
		shop.UpdateCenterSelectionItem(1);
		Assert.Empty(shop.GetCurrentSelectedPatterns());
		// The patterns option: a ribbon of pattern cells in a draggable panel.
		GameObject ribbon = Centred<UIInfiniteRibbon>("Panel_Patterns", "Grid_Patterns");
		GameObject cell = new GameObject("PatternCell");
		cell.AddComponent<FrontendWeaponsPatternsButton>();
		ribbon.AddComponent<FrontendWeaponsPatternsPopulator>().patternButtonPrefab = cell;
		Host.Frames(2);
		Assert.Equal(0, ribbon.transform.childCount);
		Assert.Empty(thrown);
	}

	[Fact]
	public void TheScopeBoughtAndFittedWithTheEquipButtonAddsFirePowerAndStaysFittedAfterARestart()
	{
		FrontendWeaponsMediator shop = Shop("fitter", 1800, "M16");
		GameObject panel = new GameObject("Panel_Customise");
		FrontendWeaponsPurchaseButton buy = BuyButton(panel, "Button_Purchase_Coin", 0);
		FrontendWeaponsEquipButton equip = Child(panel, "Button_Equip").AddComponent<FrontendWeaponsEquipButton>();
		equip.itemIndex = 0;
		buy.SendMessage("OnClick");
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		Assert.True(RunUntil(() => player.IsWeaponEquipped("M16", 0)));
		Assert.NotNull(Rows().GetChild(0).Find("Panel_Weapon/M16_FE"));

		// The attachments option: a button for each of the M16's attachments; picking the scope shows it on the stand.
		GameObject cell = new GameObject("AttachmentCell");
		cell.AddComponent<FrontendWeaponsAttachmentButton>();
		GameObject attachments = Child(panel, "Grid_Attachments");
		attachments.AddComponent<FrontendWeaponsAttachmentsPopulator>().attachmentButtonPrefab = cell;
		Host.Frames(2);
		attachments.GetComponentInChildren<FrontendWeaponsAttachmentButton>().SendMessage("OnClick");
		Host.Frames(2);
		Assert.NotNull(shop.weaponPedastal.Find("M16_FE"));

		buy.SendMessage("OnClick");
		Assert.True(RunUntil(() => player.IsWeaponAttachmentOwned("M16", 0, "M16_Scope")));
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.Equal(20, player.GetEquippedWeaponStats().firePower);
		equip.SendMessage("OnClick");
		Assert.Equal(FrontendWeaponsMediator.InteractionStatus.Equipped, shop.GetCurrentAttachmentStatus(out _, out _));
		Assert.Equal(25, player.GetEquippedWeaponStats().firePower);
		Assert.Empty(thrown);

		Host.Broadcast("OnApplicationFocus", false);
		Host.Reset();
		ForgetFirstInstances();
		PlayerPrefs.Reload();
		global::Boot.CreateBootObjects();
		Host.Frame();
		player = CustomisationPlayer.GetPersistentInstance();
		Assert.True(player.IsWeaponAttachmentEquipped("M16", 0, "M16_Scope"));
		Assert.Equal(25, player.GetEquippedWeaponStats().firePower);
	}
}
