using System;
using UnityEngine;

/// <summary>
/// The slot machine dialog (opened from "Button_2_Slot_Machine"): on opening it loads the saved
/// state and grants the free attempt that is due; a spin spends an attempt and pays out the won
/// cash or gold. ConsecutiveUses counts the spins since it was opened.
/// </summary>
public class FrontendSlotMachine : MonoBehaviour
{
	public int hoursBetweenFreeAttempts = 4;
	public UILabel attemptsLabel;
	public UILabel resultLabel;

	SlotMachineSaveLoadHandler saveLoadHandler;
	SlotMachine slotMachine;
	SlotMachineAnalyticsSender analyticsSender;

	public int ConsecutiveUses { get; private set; }

	void OnEnable()
	{
		ConsecutiveUses = 0;
		saveLoadHandler = new SlotMachineSaveLoadHandler();
		saveLoadHandler.Load();
		slotMachine = new SlotMachineIngameFactory(saveLoadHandler).GetSlotMachine();
		analyticsSender = new SlotMachineAnalyticsSender(this, saveLoadHandler);
		DateTime now = DateTime.UtcNow;
		if (new SlotMachineTimeHandler(saveLoadHandler.LastTimeFreeAttemptGiven, now, hoursBetweenFreeAttempts).ShouldGiveFreeAttempt() && slotMachine.CanAttemptsBeAdded)
		{
			slotMachine.GiveAttempt();
			saveLoadHandler.LastTimeFreeAttemptGiven = now;
			saveLoadHandler.FreeAttemptsGiven++;
		}
		saveLoadHandler.LastTimeOpened = now;
		saveLoadHandler.OpenedCount++;
		Save();
		analyticsSender.SendOpenAnalyticsEvent();
	}

	void OnDisable()
	{
		if (analyticsSender != null)
		{
			analyticsSender.SendClosedAnalyticsEvent();
		}
	}

	/// <summary>Sent by the spin button.</summary>
	public void OnSpin()
	{
		if (slotMachine == null || !slotMachine.CanBeUsed)
		{
			return;
		}
		SlotWinSet win = slotMachine.GetResult();
		ConsecutiveUses++;
		saveLoadHandler.LastTimeUsed = DateTime.UtcNow;
		saveLoadHandler.TotalAmountSlotMachineUsed++;
		int gold = 0, cash = 0;
		if (win != null)
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			if (win.currencyType == CurrencyType.Gold)
			{
				gold = win.winAmount;
				player.AddGoldearn(gold);
				saveLoadHandler.TotalSlotGoldEarned += gold;
			}
			else if (win.currencyType == CurrencyType.Cash)
			{
				cash = win.winAmount;
				player.AddCoinearn(cash);
				saveLoadHandler.TotalSlotCashEarned += cash;
			}
		}
		if (resultLabel != null)
		{
			resultLabel.text = win != null ? Localization.instance.Get(win.localisationKey) : string.Empty;
		}
		Save();
		analyticsSender.SendUsedEvent(slotMachine.reelA_tileID, slotMachine.reelB_tileID, slotMachine.reelC_tileID, gold, cash);
	}

	void Save()
	{
		saveLoadHandler.attemptsLeft = slotMachine.AttemptsLeft;
		saveLoadHandler.Save();
		if (attemptsLabel != null)
		{
			attemptsLabel.text = slotMachine.AttemptsLeft.ToString();
		}
	}
}
