using System;

/// <summary>
/// The daily gifts part of FriendTrackerProxy: the gifts waiting on the server mark the tracker's gifts
/// collectable, and a collect posts the claim.
/// </summary>
public partial class FriendTrackerProxy
{
	public GiftClaimRequestSaverAmazonFactory giftClaimSaverFactory;
	public DailyGiftTrackerFactory giftTrackerFactory;

	public event Action<int> OnGiftClaimSuccess;
	public event Action<int> OnGiftClaimFail;

	GiftClaimRequestSaverAmazon giftClaimSaver;
	DailyGiftTracker giftTracker;

	public bool Gift1Available { get { return giftTracker != null && giftTracker.CanGiftBeCollected(0); } }
	public bool Gift2Available { get { return giftTracker != null && giftTracker.CanGiftBeCollected(1); } }
	public bool Gift3Available { get { return giftTracker != null && giftTracker.CanGiftBeCollected(2); } }
	public bool Gift1Claiming { get { return giftTracker != null && giftTracker.IsGiftInClaimingStatus(0); } }
	public bool Gift2Claiming { get { return giftTracker != null && giftTracker.IsGiftInClaimingStatus(1); } }
	public bool Gift3Claiming { get { return giftTracker != null && giftTracker.IsGiftInClaimingStatus(2); } }

	partial void StartGifts()
	{
		if (giftClaimSaverFactory != null) giftClaimSaver = giftClaimSaverFactory.ConstructProgressSaver(gameObject);
		if (giftTrackerFactory != null) giftTracker = giftTrackerFactory.ConstructGiftTracker(gameObject);
	}

	partial void RefreshGifts(FriendProgressItem local)
	{
		if (giftTracker == null) return;
		bool[] waiting = { local.gift1Waiting, local.gift2Waiting, local.gift3Waiting };
		for (int i = 0; i < waiting.Length; i++)
		{
			if (waiting[i] && !giftTracker.IsGiftInClaimingStatus(i)) giftTracker.MarkGiftEligible(i);
			else if (!waiting[i] && giftTracker.CanGiftBeCollected(i)) giftTracker.CancelClaimGift(i);
		}
	}

	public void RequestGiftCollect(int whichGift)
	{
		if (giftTracker == null || giftClaimSaver == null || !giftTracker.CanGiftBeCollected(whichGift)) return;
		giftTracker.StartClaimGift(whichGift);
		giftClaimSaver.SaveProgress(authenticator, LocalPlayer, whichGift, i =>
		{
			giftTracker.FinishClaimGift(i);
			if (OnGiftClaimSuccess != null) OnGiftClaimSuccess(i);
		}, i =>
		{
			giftTracker.CancelClaimGift(i);
			if (OnGiftClaimFail != null) OnGiftClaimFail(i);
		});
	}
}
