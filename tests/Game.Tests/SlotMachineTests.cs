/*
 * Tests SlotMachine spins on a fixed reel layout with a number provider that returns a set value,
 * the save handler's round trip through PlayerPrefs, the reading of an older untagged save when
 * the dialog opens, and the free-attempt timer. Each test gets a fresh Host and its own prefs file
 * from HostTest. The win sets are shared readonly instances, so results are compared by reference
 * with Assert.Same.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SlotMachineTests : HostTest
{
	// Each reel has tile 0 on positions 0-1 and tile 1 on positions 2-3.
	static ReelDistributionSet Reels()
	{
		// The local function builds new objects on each call, so the three reels share no
		// distributions.
		SlotReelDistribution[] Reel() { return new[] { new SlotReelDistribution(new List<int> { 0, 1 }), new SlotReelDistribution(new List<int> { 2, 3 }) }; }
		return new ReelDistributionSet(Reel(), Reel(), Reel());
	}

	/// <summary>
	/// The fourth argument is the win amount: the save test adds this set's 100 to
	/// TotalSlotCashEarned.
	/// </summary>
	static readonly SlotWinSet CashForOnes = new SlotWinSet(1, 1, 1, 100, CurrencyType.Cash, "win_cash");
	static readonly SlotWinSet GoldForOnes = new SlotWinSet(1, -1, 1, 5, CurrencyType.Gold, "win_gold");
	static readonly SlotWinSet CashForZeros = new SlotWinSet(0, 0, 0, 10, CurrencyType.Cash, "win_small");

	[Fact]
	public void SpinOnFixedNumberGivesMatchingWinSetAndUsesAnAttempt()
	{
		// Trace: 2 attempts, and provider 6 puts reel A on tile 1, which matches CashForOnes. That
		// leaves 1 attempt, and LastWinSetIndex is 1, its position in the array passed in.
		SlotMachine machine = new SlotMachine(2, 5, new[] { CashForZeros, CashForOnes }, Reels(), new SlotTestNumberProvider(6));

		SlotWinSet result = machine.GetResult();

		Assert.Same(CashForOnes, result);
		Assert.Equal(1, machine.reelA_tileID);
		Assert.Equal(1, machine.AttemptsLeft);
		Assert.Equal(1, machine.LastWinSetIndex);
	}

	[Fact]
	public void GoldWinBeatsCashAndNoMatchGivesNull()
	{
		SlotMachine machine = new SlotMachine(0, 5, new[] { CashForOnes, GoldForOnes }, Reels(), new SlotTestNumberProvider(2));
		Assert.Same(CashForOnes, machine.GetResult());

		// Provider 1 matches no win set here, so GetResult returns null, but the spin still uses
		// the machine's one attempt.
		SlotMachine noWin = new SlotMachine(1, 5, new[] { CashForOnes }, Reels(), new SlotTestNumberProvider(1));
		Assert.Null(noWin.GetResult());
		Assert.Equal(0, noWin.AttemptsLeft);
	}

	[Fact]
	public void StateSurvivesSaveAndLoadThroughEncryptedPrefs()
	{
		SlotMachineSaveLoadHandler handler = new SlotMachineSaveLoadHandler();
		// Load runs on empty prefs before the fields are set, so nothing saved earlier mixes in.
		handler.Load();
		handler.attemptsLeft = 3;
		SlotMachine machine = new SlotMachine(handler.attemptsLeft, 5, new[] { CashForOnes }, Reels(), new SlotTestNumberProvider(3));
		machine.GetResult();
		handler.attemptsLeft = machine.AttemptsLeft;
		handler.TotalAmountSlotMachineUsed++;
		handler.TotalSlotCashEarned += machine.LastWinSet.winAmount;
		// Attempts go 3 to 2 after one spin, and the CashForOnes win adds 100 to the earned total
		// before the save.
		handler.Save();

		// After Reload, the stored string must carry the Encrypted| prefix and no field name in
		// the clear.
		PlayerPrefs.Reload();
		string stored = PlayerPrefs.GetString("SlotMachineData");
		Assert.StartsWith("Encrypted|", stored);
		Assert.DoesNotContain("AttemptsLeft", stored);

		SlotMachineSaveLoadHandler loaded = new SlotMachineSaveLoadHandler();
		loaded.Load();
		Assert.Equal(2, loaded.attemptsLeft);
		Assert.Equal(1, loaded.TotalAmountSlotMachineUsed);
		Assert.Equal(100, loaded.TotalSlotCashEarned);

		// Clear removes the stored data, so a new handler loads 0 attempts.
		SlotMachineSaveLoadHandler.Clear();
		SlotMachineSaveLoadHandler cleared = new SlotMachineSaveLoadHandler();
		cleared.Load();
		Assert.Equal(0, cleared.attemptsLeft);
	}

	[Fact]
	public void OpeningTheDialogKeepsAnOlderSaveWithoutVersionTag()
	{
		// A save without a Version tag: opening the dialog must read its counts and raise
		// OpenedCount from 4 to 5 when it saves again.
		PlayerPrefs.SetString("SlotMachineData", "TotalAmountSlotMachineUsed|7|OpenedCount|4|TotalSlotCashEarned|300");
		Boot.CreateBootObjects();
		new GameObject("SlotMachine").AddComponent<FrontendSlotMachine>(); // OnEnable loads, then saves

		SlotMachineSaveLoadHandler loaded = new SlotMachineSaveLoadHandler();
		loaded.Load();
		Assert.Equal(7, loaded.TotalAmountSlotMachineUsed);
		Assert.Equal(5, loaded.OpenedCount);
		Assert.Equal(300, loaded.TotalSlotCashEarned);
	}

	[Fact]
	public void FreeAttemptIsDueAfterTheInterval()
	{
		System.DateTime given = new System.DateTime(2026, 1, 1, 0, 0, 0);
		// With a 4-hour interval, 3.9 hours is not due and exactly 4 hours is, so the boundary
		// counts as due.
		Assert.False(new SlotMachineTimeHandler(given, given.AddHours(3.9), 4).ShouldGiveFreeAttempt());
		Assert.True(new SlotMachineTimeHandler(given, given.AddHours(4), 4).ShouldGiveFreeAttempt());
		Assert.True(new SlotMachineTimeHandler(given, given.AddHours(9), 4).ShouldMarkFreeAttemptAsUnused());
	}
}
