/*
 * Simulates a three-reel slot machine with a clamped starting attempt count. The constructor
 * expands each reel's distribution into a flat list of tile IDs, one entry per listed position.
 * GetResult spends an attempt, spins the three reels with the number provider and picks the best
 * matching win set. Reel positions, tile IDs and the last result stay in public state until the
 * next spin.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotMachine
{
    /// <summary>
    /// Numbers passed to GetRealReelPosition wrap at this count.
    /// </summary>
    private const int virtualReelSlots = 64;

    private int maxAttempts;

    private SlotWinSet[] winSets;
    private SlotNumberProvider numberProvider;
    private ReelDistributionSet reelDistributionSet;

    public int reelA_position = 0;
    public int reelB_position = 0;
    public int reelC_position = 0;

    public List<int> reelDefinition_A;
    public List<int> reelDefinition_B;
    public List<int> reelDefinition_C;

    public SlotMachine(int attempts, int maxAttempts, SlotWinSet[] winSets, ReelDistributionSet reelDistributionSet, SlotNumberProvider numberProvider)
    {
        this.winSets = winSets;
        this.numberProvider = numberProvider;

        // Starting attempts are clamped to 0..maxAttempts, so 120 with a maximum of 99 becomes 99.
        AttemptsLeft = Mathf.Clamp(attempts, 0, maxAttempts);
        this.maxAttempts = maxAttempts;

        this.reelDistributionSet = reelDistributionSet;

        reelDefinition_A = CreateReelDefinition(reelDistributionSet.distributionA);
        reelDefinition_B = CreateReelDefinition(reelDistributionSet.distributionB);
        reelDefinition_C = CreateReelDefinition(reelDistributionSet.distributionC);
    }

    public int AttemptsLeft { get; private set; }
    public bool CanBeUsed { get { return AttemptsLeft > 0; } }
    public bool CanAttemptsBeAdded { get { return AttemptsLeft != maxAttempts; } }

    public SlotWinSet LastWinSet { get; private set; }
    /// <summary>
    /// Recomputed on every read by searching winSets for LastWinSet.
    /// </summary>
    public int LastWinSetIndex { get { return NTExtensions.Find(winSets, LastWinSet); } }


    public int reelA_tileID { get; private set; }
    public int reelB_tileID { get; private set; }
    public int reelC_tileID { get; private set; }

    public SlotWinSet GetResult()
    {
        // A spin still happens when no attempts remain; only the decrement is skipped, so
        // AttemptsLeft does not go below zero here.
        if (CanBeUsed)
            AttemptsLeft -= 1;

        SlotWinSet result = null;

        Spin();

        // The first match is kept unless a later one is Gold while the current is None, or shares
        // its currency with a larger winAmount; matches None 5, Gold 10, Gold 20 end at Gold 20.
        foreach (SlotWinSet winSet in winSets)
        {
            if (winSet.IsWin(reelA_tileID, reelB_tileID, reelC_tileID))
            {
                if (result == null)
                {
                    result = winSet;
                }
                else if (result.currencyType == CurrencyType.None && winSet.currencyType == CurrencyType.Gold)
                {
                    result = winSet;
                }
                else if (result.currencyType == winSet.currencyType && result.winAmount < winSet.winAmount)
                {
                    result = winSet;
                }
            }
        }

        // Null when nothing matched; overwritten on every call.
        LastWinSet = result;

        return result;
    }

    private void Spin()
    {
        reelA_position = SpinReel(reelDefinition_A);
        reelB_position = SpinReel(reelDefinition_B);
        reelC_position = SpinReel(reelDefinition_C);

        // Positions from SpinReel are already below the list length, so the modulo in
        // GetTileIDFromReelPosition leaves them unchanged.
        reelA_tileID = GetTileIDFromReelPosition(reelA_position, reelDefinition_A);
        reelB_tileID = GetTileIDFromReelPosition(reelB_position, reelDefinition_B);
        reelC_tileID = GetTileIDFromReelPosition(reelC_position, reelDefinition_C);

        NTExtensions.LogTime("SlotMachine spin results " + reelA_tileID + " " + reelB_tileID + " " + reelC_tileID + " From " + reelA_position + " " + reelB_position + " " + reelC_position);
    }

    private int SpinReel(List<int> ReelDefinition)
    {
        // Every index is equally likely, so a tile's odds equal the share of positions listing it;
        // an empty definition makes the modulo throw, and a negative number gives a negative
        // index.
        int randomNumber = numberProvider.GetNumber() % ReelDefinition.Count;
        return randomNumber;
    }

    private int GetTileIDFromReelPosition(int reelPosition, List<int> reelDefinition)
    {
        int virtualReelPosition = reelPosition % reelDefinition.Count;
        return reelDefinition[virtualReelPosition];
    }

    private List<int> CreateReelDefinition(SlotReelDistribution[] realReelDistribution)
    {
        List<int> result = new List<int>();
        // Reel length is the total number of listed positions; with tile 0 listing {0,1} and tile
        // 1 listing {2}, the definition becomes [0,0,1].
        int maxNumber = CountReelLength(realReelDistribution);

        for (int i = 0; i < maxNumber; i++)
        {
            result.Add(FindTileIDFromReelDistribution(i, realReelDistribution));
        }

        return result;
    }

    private int FindTileIDFromReelDistribution(int reelPosition, SlotReelDistribution[] realReelDistribution)
    {
        int tileID = 0;

        for (int i = 0; i < realReelDistribution.Length; i++)
        {
            // The tile ID is the index in the distribution array; the first tile listing a
            // position wins, and an unlisted position falls back to tile 0.
            if (realReelDistribution[i].numbers.Contains(reelPosition))
            {
                tileID = i;
                break;
            }
        }

        return tileID;
    }

    private int CountReelLength(SlotReelDistribution[] realReelDistribution)
    {
        int result = 0;

        for (int i = 0; i < realReelDistribution.Length; i++)
        {
            result += realReelDistribution[i].numbers.Count;
        }

        return result;
    }

    private int GetRealReelPosition(int number, SlotReelDistribution[] realReelDistribution)
    {
        // Wraps the number into 0..63 before lookup, so 70 becomes 6.
        number = number % virtualReelSlots;

        int result = 0;

        for (int i = 0; i < realReelDistribution.Length; i++)
        {
            if (realReelDistribution[i].numbers.Contains(number))
            {
                result = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Adds one attempt with no clamp against maxAttempts.
    /// </summary>
    public void GiveAttempt()
    {
        AttemptsLeft++;
    }
}
