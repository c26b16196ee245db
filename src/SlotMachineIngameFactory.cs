/*
 * Builds a SlotMachine from saved attempts and customisation data. The first three probability
 * sets become the reel distributions, database win sets are copied into SlotWinSet objects, and a
 * random number provider drives the spins. The SlotMachine constructor caps attempts at 99.
 */
using UnityEngine;

public class SlotMachineIngameFactory : SlotMachineFactory
{
    private const int maxAttempts = 99;

    private SlotMachineSaveLoadHandler slotMachineSaveLoadHandler;

    public SlotMachineIngameFactory(SlotMachineSaveLoadHandler slotMachineSaveLoadHandler) : base()
    {
        this.slotMachineSaveLoadHandler = slotMachineSaveLoadHandler;
    }

    public override SlotMachine GetSlotMachine()
    {
        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();

        // The attempt count is read from the save handler on each call, so every new machine
        // starts from the current saved value.
        int attempts = slotMachineSaveLoadHandler.attemptsLeft;

        SlotRandomNumberProvider numberProvider = new SlotRandomNumberProvider();

        // Probability sets 0, 1 and 2 map to reels A, B and C; with fewer than three sets this
        // indexing throws.
        SlotReelDistribution[] realReelDistributionReel_A = customisationMgr.allSlotMachineProbabilitySets[0].distributions;
        SlotReelDistribution[] realReelDistributionReel_B = customisationMgr.allSlotMachineProbabilitySets[1].distributions;
        SlotReelDistribution[] realReelDistributionReel_C = customisationMgr.allSlotMachineProbabilitySets[2].distributions;

        ReelDistributionSet reelDistributionSet = new ReelDistributionSet(realReelDistributionReel_A, realReelDistributionReel_B, realReelDistributionReel_C);

        CustomisationMgr.SlotMachineWinSet[] csWinSets = customisationMgr.allSlotMachineWinSets.ToArray();
        SlotWinSet[] winSets = new SlotWinSet[csWinSets.Length];

        // Win sets keep the database order, which decides which match GetResult keeps when the
        // selection rules leave a tie.
        for (int i = 0; i < winSets.Length; i++)
        {
            CustomisationMgr.SlotMachineWinSet dbSet = csWinSets[i];
            winSets[i] = new SlotWinSet(dbSet.reelA, dbSet.reelB, dbSet.reelC, dbSet.winAmount, dbSet.currencyType, dbSet.localisationKey);
        }

        return new SlotMachine(attempts, maxAttempts, winSets, reelDistributionSet, numberProvider);
    }
}
