using System;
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

	static void EarnGold(CustomisationPlayer player, int gold)
	{
		int before = player.GetCurrentGold();
		player.StartCoroutine(player.AddGoldEarned(gold));
		Assert.True(RunUntil(() => player.GetCurrentGold() == before + gold));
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
		FailurePanel<FrontendCoinFailurePanel>("CoinFailurePanel");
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

		EarnGold(player, 5);
		xp.SendMessage("OnClick");
		Assert.True(RunUntil(() => equipped.activeSelf));
		Assert.Equal(0, player.GetCurrentGold());
		Assert.Equal(0, (int)server.Player("perk")["gold"]);
	}
}
