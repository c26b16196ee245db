/// <summary>
/// At the end of an endless run, reports the perks bought during it and the coins and gold they
/// cost (as AutoCtrol tallies them).
/// </summary>
public class EndlessPurchaseAnalyticsContainer
{
	public static readonly EndlessPurchaseAnalyticsContainer Instance = new EndlessPurchaseAnalyticsContainer();

	public void Submit()
	{
		AutoCtrol tally = SingletonBehaviour<AutoCtrol>.Instance;
		if (tally == null || string.IsNullOrEmpty(tally.EndLessPerks) || AnalyticsSubmitter.Instance == null)
		{
			return;
		}
		AnalyticsSubmitter.Instance.Submit(new AnalyticsEvent("Endless.Purchases", AnalyticsAttributes.SessionID.CurrentID,
			new AnalyticsAttributes.ItemPurchased(tally.EndLessPerks, 1),
			new AnalyticsAttributes.CurrencySpent(true, tally.CoinUseInEndless),
			new AnalyticsAttributes.CurrencySpent(false, tally.GoldUseInEndless)));
	}
}
