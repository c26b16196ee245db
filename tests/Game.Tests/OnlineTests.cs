using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class OnlineTests : ServerTest
{
	public OnlineTests(GameServerFixture server) : base(server) { }

	// The Facebook stand-in answers from this file, as start/ sets it.
	static void SignInFile(string json)
	{
		string path = Path.Combine(Path.GetTempPath(), "fb-standin-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(path, json);
		Environment.SetEnvironmentVariable("FACEBOOK_STANDIN_FILE", path);
		FB.Logout();
	}

	const string User = "{\"userId\":\"100\",\"accessToken\":\"t\",\"graph\":{\"/me/permissions\":{\"data\":[{\"publish_actions\":1}]},"
		+ "\"/me?fields=name\":{\"name\":\"Me\"},\"/me?fields=gender\":{\"gender\":\"female\"},"
		+ "\"/me/friends?fields=id,name,installed\":{\"data\":[{\"id\":\"2\",\"name\":\"Ann\",\"installed\":true},{\"id\":\"3\",\"name\":\"Bob\"}]},"
		+ "\"/2/picture\":{\"width\":50,\"height\":50}},"
		+ "\"dialogs\":{\"apprequests\":{\"request\":\"9\",\"to\":[\"2\"]},\"publish_install\":{\"ok\":true}}}";

	[Fact]
	public void SignInRunsTheLoginJobAndRecordsTheFirstLogin()
	{
		SignInFile(User);
		PlayerFacebookStateContainer history = new GameObject("FacebookState").AddComponent<PlayerFacebookStateContainer>();
		FrontendFacebookSignInButton button = new GameObject("SignIn").AddComponent<FrontendFacebookSignInButton>();
		button.SignIn();
		Assert.True(Host.RunUntil(() => history.HasLoggedIntoFacebook, 2f));
		Assert.Equal("100", FacebookProxy.Instance.UserId);
		Assert.True(button.HasEverLoggedInToFacebook);
		Assert.Contains("\"HasEverLoggedInToFacebook\":\"True\"", PlayerPrefs.GetString("FacebookHistory"));
	}

	[Fact]
	public void LoginHistorySavedInEnglishLoadsInGerman()
	{
		CultureInfo was = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			DateTime first = new DateTime(2025, 5, 25, 15, 30, 0);
			new FacebookLoginHistory { HasFacebookHistoryBeenUpgraded = true, HasEverLoggedInToFacebook = true, FirstFacebookLogin = first, MostRecentFacebookLogin = first }.Save();

			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			FacebookLoginHistory loaded = new FacebookLoginHistory();
			loaded.Load();
			Assert.True(loaded.HasEverLoggedInToFacebook);
			Assert.Equal(first, loaded.FirstFacebookLogin);
		}
		finally { CultureInfo.CurrentCulture = was; }
	}

	static FriendTrackerProxy LoadFriendsSignedInAs(string user)
	{
		SignInFile(user);
		FB.Login("basic_info", null);
		FriendTrackerProxy tracker = new GameObject("FriendTracker").AddComponent<FriendTrackerProxy>();
		tracker.friendLoaderFactory = ScriptableObject.CreateInstance<FriendLoaderFacebookFactory>();
		tracker.avatarLoaderFactory = ScriptableObject.CreateInstance<FriendAvatarLoaderFacebookFactory>();
		Host.Frame();
		tracker.StartBackgroundLoading();
		return tracker;
	}

	[Fact]
	public void FriendListHoldsTheInstalledFriends()
	{
		FriendTrackerProxy tracker = LoadFriendsSignedInAs(User);
		Assert.True(Host.RunUntil(() => tracker.AreAllFriendsLoaded() && tracker.GetLocalUser().Name == "Me"
			&& tracker.FriendListCount > 0 && tracker.FriendList()[0].ProfileImage != null, 2f));

		FriendProgressItem ann = Assert.Single(tracker.FriendList());
		Assert.Equal("fb:2", ann.PlayerIDWithNetwork);
		Assert.Equal("Ann", ann.Name);
		Assert.Equal(50, ann.ProfileImage.width);
	}

	[Fact]
	public void AFailedFriendListRequestStillEndsTheLoading()
	{
		// Signed in, but Facebook has no friend list to answer with.
		FriendTrackerProxy tracker = LoadFriendsSignedInAs(Sender("5"));
		Assert.True(Host.RunUntil(() => tracker.AreAllFriendsLoaded(), 2f));
		Assert.Equal(0, tracker.FriendListCount);
	}

	[Fact]
	public void ShareWithFriendsReportsSuccess()
	{
		SignInFile(User);
		bool? shared = null;
		FacebookProxy.Instance.StartShareWithFriends("Title", "Play with me", (ok, error) => shared = ok);
		Assert.True(Host.RunUntil(() => shared.HasValue, 2f));
		Assert.True(shared.Value);
	}

	[Fact]
	public void FailedCriticalJobDropsTheJobsBehindIt()
	{
		SignInFile("{\"loginError\":\"User cancelled\"}");
		List<bool> results = new List<bool>();
		FacebookProxy.Instance.StartShareWithFriends("Title", "Play with me", (ok, error) => results.Add(ok));
		Host.Frames(10);
		Assert.Equal(new[] { false }, results);
		Assert.False(FacebookProxy.Instance.IsLoggedIn);
	}

	[Fact]
	public void ABatchStartedWhenACriticalJobFailsStillRuns()
	{
		SignInFile("{\"loginError\":\"User cancelled\"}");
		List<bool> results = new List<bool>();
		Action<bool, string> onShared = null;
		onShared = (ok, error) =>
		{
			results.Add(ok);
			// The player tries again after the failed login, and signs in this time.
			if (results.Count == 1) { SignInFile(User); FacebookProxy.Instance.StartShareWithFriends("Title", "Play with me", onShared); }
		};
		FacebookProxy.Instance.StartShareWithFriends("Title", "Play with me", onShared);
		Host.Frames(10);
		Assert.Equal(new[] { false, true, true }, results);
	}

	const string Ann = "{\"userId\":\"2\",\"accessToken\":\"a\",\"graph\":{\"/me?fields=name\":{\"name\":\"Ann\"},"
		+ "\"/me/friends?fields=id,name,installed\":{\"data\":[{\"id\":\"100\",\"name\":\"Me\",\"installed\":true}]},\"/100/picture\":{\"width\":50,\"height\":50}}}";

	static void SignInAs(string user, FriendTrackerProxy tracker)
	{
		if (tracker != null) tracker.Logout();
		SignInFile(user);
		FB.Login("basic_info", null);
	}

	JsonNode Cloud(string id)
	{
		try { return JsonNode.Parse(File.ReadAllText(server.Server.DataFile))["cloud"]?[id]; }
		catch (Exception e) when (e is IOException || e is System.Text.Json.JsonException) { return null; }
	}

	[Fact]
	public void SavedProgressLoadsBackInAFriendsList()
	{
		FriendTrackerProxy tracker = BootSignedInAs(User, "user");
		tracker.SaveProgress(0, 1, 2, 3, true);
		tracker.SaveWeeklyEndlessProgress(12, 40, 1);
		Assert.True(RunUntil(() => Cloud("fb:100")?["life"] != null && Cloud("fb:100")["weekly"] != null));

		SignInAs(Ann, tracker);
		tracker.StartBackgroundLoading();
		Assert.True(RunUntil(() => tracker.FriendListCount == 1 && tracker.FriendList()[0].maxFloor == 3));
		FriendProgressItem me = tracker.FriendList()[0];
		Assert.Equal(new[] { 1, 2, 3, 12, 40 }, new[] { me.maxDistrict, me.maxTower, me.maxFloor, me.weeklyEndless, me.weeklyEndlessEnemiesKilled });
	}

	// A device booted from the start's objects with its own game-server id, signed in as the user.
	static FriendTrackerProxy BootSignedInAs(string user, string playerId)
	{
		Host.Reset();
		ForgetFirstInstances();
		PlayerPrefs.SetString("fightbackuserid", playerId);
		Boot.CreateBootObjects();
		SignInAs(user, null);
		Host.Frame();
		return FriendTrackerProxy.Instance;
	}

	[Fact]
	public void ProgressThatCouldNotLoadOfflineLoadsOnceTheServerAnswers()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		FriendTrackerProxy tracker = BootSignedInAs(User, "offline");
		tracker.LoadLocalPlayerProgress();
		Assert.True(RunUntil(() => !tracker.IsRequestingLocalPlayerProgress));

		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
		tracker.LoadLocalPlayerProgress();
		Assert.True(RunUntil(() => tracker.GetLocalUser().serverTimestamp != default(DateTime)));
	}

	static string Sender(string id)
	{
		return "{\"userId\":\"" + id + "\",\"accessToken\":\"t" + id + "\"}";
	}

	[Fact]
	public void GiftSentToAFriendReachesTheirSlotAndASecondThatPeriodIsRefused()
	{
		// A gift to the friend yesterday doesn't block one today.
		string yesterday = DateTime.UtcNow.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture);
		PlayerPrefs.SetString("GiftTrackerData", "Version|1|GiftedFriend|fb:100|LastGiftSentTime|" + yesterday);
		FriendTrackerProxy tracker = BootSignedInAs(Ann, "ann");
		Assert.True(tracker.SendGift("fb:100"));
		Assert.True(RunUntil(() => PlayerPrefs.GetString("GiftTrackerData").Contains("GiftedFriend|fb:100")
			&& !PlayerPrefs.GetString("GiftTrackerData").Contains(yesterday)));
		Assert.Equal("fb:2", (string)Cloud("fb:100")["gifts"]["1"]);

		Assert.False(tracker.SendGift("fb:100"));
	}

	[Fact]
	public void EachOfTheThreeGiftsIsClaimedOnceAndPays()
	{
		foreach (string friend in new[] { "2", "3", "4" })
		{
			PlayerPrefs.DeleteAll();
			Assert.True(BootSignedInAs(Sender(friend), "sender" + friend).SendGift("fb:100"));
			Assert.True(RunUntil(() => PlayerPrefs.GetString("GiftTrackerData").Contains("GiftedFriend|fb:100")));
		}

		PlayerPrefs.DeleteAll();
		FriendTrackerProxy tracker = BootSignedInAs(User, "gifted");
		List<int> claimed = new List<int>();
		tracker.OnGiftClaimSuccess += claimed.Add;
		tracker.StartBackgroundLoading();
		Assert.True(RunUntil(() => tracker.Gift1Available && tracker.Gift2Available && tracker.Gift3Available));
		for (int i = 0; i < 3; i++)
			tracker.RequestGiftCollect(i);
		Assert.True(RunUntil(() => claimed.Count == 3 && (int?)server.Player("gifted")?["coin"] == 750 && (int?)server.Player("gifted")?["gold"] == 2));

		// A reload that fails (no connection) leaves the claimed gifts claimed.
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		tracker.LoadLocalPlayerProgress();
		Assert.True(RunUntil(() => !tracker.IsRequestingLocalPlayerProgress));
		Assert.False(tracker.Gift1Available || tracker.Gift2Available || tracker.Gift3Available);
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);

		tracker.LoadLocalPlayerProgress();
		Assert.True(RunUntil(() => !tracker.IsRequestingLocalPlayerProgress));
		Assert.False(tracker.Gift1Available || tracker.Gift2Available || tracker.Gift3Available);
		Assert.Equal(new[] { 0, 1, 2 }, claimed);
	}
}
