/*
 * Plays an endless floor whose ten-enemy waves all carry bonus bags and keeps killing until each
 * of the three bag slots has been picked. It then leaves through the exit and home buttons, and a
 * scene hook builds the results objects when the main menu loads. The results resolver's award is
 * checked against the report card: coins, gold, XP and the server ledger each rise by the bags'
 * worth, and a second award changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// From the start's boot objects and the shipped data: an endless run's item bags hold the bonus
// consumables their chances pick, and the endless results screen pays each bag, and the cash bags' total, once.
public class ItemBagTests : ServerTest
{
	public ItemBagTests(GameServerFixture server) : base(server) { }

	[Fact]
	public void EndlessEnemiesDropItemBagsThatTheResultsScreenPaysOnce()
	{
		CustomisationPlayer player = Start("bags");
		LevelRunTests.Play("Endless", 0, LevelType.Endless, name =>
		{
			if (name != "EndlessFloor1") return;
			LevelRunTests.Player();
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", null);
			enemy.GetComponent<EnemyController>().Pickup = LevelRunTests.BonusBag();
			List<FlowParameters> waves = new List<FlowParameters> { LevelRunTests.Wave(enemy, 10) };
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { LevelRunTests.EndlessRunner(waves, waves, waves, 1, 0f, 0f) };
		});
		ScoreManager score = ScoreManager.Instance;
		string[] slots = { "Bonus_Cash01", "Bonus_XP01", "Bonus_Gold01" };
		// Each round kills what is alive and plays half a second, for up to 300 rounds; the loop
		// stops once every name in slots appears among the assigned bonus items, so all three are
		// there for the checks below.
		for (int i = 0; i < 300 && slots.Except(score.GetAssignedBonusItems().Select(b => b.slot)).Any(); i++)
		{
			LevelRunTests.KillAll();
			Host.RunSeconds(0.5f);
		}
		Assert.True(score.GetTotalBonusTypeCount(PickupBonus.BonusType.Money) > 0);

		FrontendEndlessResultsResolver results = null;
		GameObject levelUpDone = null;
		Action<string> menu = name =>
		{
			if (name != "MainMenu") return;
			new GameObject("CustomisationCentral").AddComponent<FrontendRewardMediator>();
			results = new GameObject("EndlessResults").AddComponent<FrontendEndlessResultsResolver>();
			levelUpDone = new GameObject("Button_LevelUpDone");
			levelUpDone.AddComponent<FrontendUnpauseWaitForPlayer>().resultsResolver = results;
		};
		// Both buttons carry their components before the frame runs; exit ends the run, and home
		// loads the main menu, where the menu handler adds the results objects.
		GameObject exit = new GameObject("Button_Exit", typeof(FrontendExitLevel)), home = new GameObject("Button_Home", typeof(FrontendReturnToCharacterScreen));
		Host.Frame();
		LevelRunTests.Click(exit);
		Host.SceneLoading += menu;
		try { LevelRunTests.Click(home); }
		finally { Host.SceneLoading -= menu; }
		FrontendEndlessReportCard card = FrontendMenuBridge.GetPersistentMenuBridge().endlessReport;
		List<CustomisationMgr.ConsumableType> bags = card.BonusBags;
		Assert.Equal(score.GetTotalBonusTypeCount(PickupBonus.BonusType.Custom), bags.Count);
		Assert.All(bags, b => Assert.Contains(b.slot, slots));
		Assert.Empty(slots.Except(bags.Select(b => b.slot)));
		int Count(string slot) => bags.Count(b => b.slot == slot);
		// Each cash bag is worth 250 on top of the cash picked up: for example 40 collected and
		// three Bonus_Cash01 bags give 40 + 3 × 250 = 790.
		int cash = card.CashCollected + 250 * Count("Bonus_Cash01");
		Assert.True(card.CashCollected > 0);

		int coins = player.GetCurrentCoins(), gold = player.GetCurrentGold(), xp = MenuTests.XP(player);
		// The server's record for this player, or 0 when the player or the field has no entry.
		int Ledger(string money) => (int?)server.Player("bags")?[money] ?? 0;
		int ledgerCoins = Ledger("coin"), ledgerGold = Ledger("gold");
		results.AwardEverything();
		Assert.True(Host.RunUntil(() => results.shouldWaitForPlayer, 2f));
		Host.RunSeconds(1f);
		Assert.False(card.Collected);
		// Once the resolver waits on the level-up, the done button is pressed on every poll until
		// the card reports it was collected.
		Assert.True(RunUntil(() =>
		{
			if (results.shouldWaitForPlayer) levelUpDone.SendMessage("OnClick"); // the player is done with the level-up
			return card.Collected;
		}));
		Assert.True(RunUntil(() => player.GetCurrentCoins() == coins + cash && player.GetCurrentGold() == gold + 2 * Count("Bonus_Gold01")));
		Assert.Equal((ledgerCoins + cash, ledgerGold + 2 * Count("Bonus_Gold01")), (Ledger("coin"), Ledger("gold")));
		Assert.Equal(xp + 150 * Count("Bonus_XP01"), MenuTests.XP(player));

		// A second award must pay nothing: coins and gold stay as they were after the first.
		results.AwardEverything();
		Host.RunSeconds(2f);
		Assert.Equal((coins + cash, gold + 2 * Count("Bonus_Gold01")), (player.GetCurrentCoins(), player.GetCurrentGold()));
	}
}
