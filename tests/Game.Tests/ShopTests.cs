using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class ShopTests : HostTest, IClassFixture<GameServerFixture>
{
	readonly GameServerFixture server;

	public ShopTests(GameServerFixture server)
	{
		this.server = server;
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
	}

	// Frames with real time between them, so the game server's answers arrive.
	static bool RunUntil(Func<bool> done)
	{
		return Host.RunUntil(() => { if (done()) return true; Thread.Sleep(20); return false; }, 8f);
	}

	// The catalogue, a player who has earned coins through the server, and the coin failure panel.
	static CustomisationPlayer Boot(string id, int coins)
	{
		CatalogueTests.BootCatalogue();
		typeof(CustomisationPlayer).GetField("OnlyOne", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PlayerPrefs.SetString("fightbackuserid", id);
		GameObject go = new GameObject("CustomisationPlayerState");
		go.SetActive(false);
		CustomisationPlayer player = go.AddComponent<CustomisationPlayer>();
		player.characterNames = (CharacterNameContainer)Resources.Load("CharacterNames", typeof(CharacterNameContainer));
		go.SetActive(true);
		Host.Frame(0.1f);
		Earn(player, coins);
		GameObject panel = new GameObject("CoinFailurePanel");
		new GameObject("Popup").transform.parent = panel.transform;
		panel.AddComponent<FrontendCoinFailurePanel>().fsm = panel.AddComponent<PlayMakerFSM>();
		Host.Frame(0.1f);
		return player;
	}

	static void Earn(CustomisationPlayer player, int coins)
	{
		int before = player.GetCurrentCoins();
		player.StartCoroutine(player.AddCoinEarned(coins));
		Assert.True(RunUntil(() => player.GetCurrentCoins() == before + coins));
	}

	// "CustomisationCentral" as the main menu holds it: the star reward memento and the shop's mediator.
	static T Shop<T>() where T : MonoBehaviour
	{
		GameObject central = new GameObject("CustomisationCentral");
		central.AddComponent<FrontendStarRewardMediator>();
		return central.AddComponent<T>();
	}

	static T Button<T>() where T : MonoBehaviour
	{
		T button = new GameObject(typeof(T).Name).AddComponent<T>();
		typeof(T).GetField("delay").SetValue(button, new FrontendDelayTrigger());
		return button;
	}

	static string CoinFailureEvent()
	{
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
		Assert.True(RunUntil(() => CoinFailureEvent() == "TriggerCoinFailurePanel"));
		Assert.Equal(500, player.GetCurrentCoins());
		Assert.False(player.IsWeaponUpgradeOwned("M16", 1));

		Earn(player, 500);
		buy.SendMessage("OnClick");
		Assert.True(RunUntil(() => player.IsWeaponEquipped("M16", 1)));
		Assert.Equal(200, player.GetCurrentCoins());
		Assert.Equal(200, LedgerCoins("weapons"));
	}
}
