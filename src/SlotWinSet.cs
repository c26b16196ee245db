/// <summary>
/// Describes one winning combination: a target position per reel plus the payout amount, currency
/// and localisation key. IsWin matches each reel independently, and a negative target acts as a
/// wildcard, so targets (-1, 3, 3) win for positions (0, 3, 3) or (7, 3, 3) but not (0, 3, 2).
/// </summary>
public class SlotWinSet
{
    public SlotWinSet(int reelA, int reelB, int reelC, int winAmount, CurrencyType currencyType, string localisationKey)
    {
        this.reelA = reelA;
        this.reelB = reelB;
        this.reelC = reelC;
        this.winAmount = winAmount;
		this.currencyType = currencyType;
		this.localisationKey = localisationKey;
    }

    public int reelA { get; private set; }
    public int reelB { get; private set; }
    public int reelC { get; private set; }
	public int winAmount { get; private set; }
	public CurrencyType currencyType { get; private set; }
	public string localisationKey { get; private set; }

    public bool IsWin(int reelA, int reelB, int reelC)
    {
        bool aMatched = WillReelGiveWin(this.reelA, reelA);
        bool bMatched = WillReelGiveWin(this.reelB, reelB);
        bool cMatched = WillReelGiveWin(this.reelC, reelC);

        return aMatched && bMatched && cMatched;
    }

    private bool WillReelGiveWin(int reelWinPos, int reelPos)
    {
        if (reelWinPos < 0)
            return true;

        return reelWinPos == reelPos;
    }
}
