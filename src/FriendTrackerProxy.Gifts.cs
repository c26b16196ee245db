using System;

/// <summary>
/// The daily gifts part of FriendTrackerProxy: the gifts waiting on the server mark the tracker's gifts
/// collectable, and a collect posts the claim. A gift sent to a friend posts the send; once the server
/// accepts it the friend is recorded, and is not gifted again in the same period.
/// </summary>
public partial class FriendTrackerProxy
{
	public GiftClaimRequestSaverAmazonFactory giftClaimSaverFactory;
	public GiftSendRequestSaverAmazonFactory giftSendSaverFactory;
	public DailyGiftTrackerFactory giftTrackerFactory;

	public event Action<int> OnGiftClaimSuccess;
	public event Action<int> OnGiftClaimFail;

	GiftClaimRequestSaverAmazon giftClaimSaver;
	GiftSendRequestSaverAmazon giftSendSaver;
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
		if (giftSendSaverFactory != null)
		{
			giftSendSaver = (GiftSendRequestSaverAmazon)giftSendSaverFactory.ConstructProgressSaver(gameObject);
			giftSendSaver.OnGiftSent = friendID => { if (giftTracker != null) giftTracker.SendGiftToFriend(friendID); };
		}
	}

	/// <summary>
	/// Sends a gift to a friend (their id with its network, e.g. "fb:2"); false, and nothing posted, when
	/// signed out or the friend has had a gift this period.
	/// </summary>
	public bool SendGift(string friendID)
	{
		if (giftSendSaver == null || giftTracker == null || !FacebookProxy.Instance.IsLoggedIn) return false;
		giftTracker.SanityCheckGiftedList();
		if (giftTracker.HasFriendBeenGiftedToday(friendID)) return false;
		giftSendSaver.SetCurrentFriendID(friendID);
		giftSendSaver.SaveProgress(authenticator, LocalPlayer);
		return true;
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
