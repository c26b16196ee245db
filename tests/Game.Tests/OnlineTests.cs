using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class OnlineTests : HostTest
{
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
	public void FriendListHoldsTheInstalledFriends()
	{
		SignInFile(User);
		FB.Login("basic_info", null);
		FriendTrackerProxy tracker = new GameObject("FriendTracker").AddComponent<FriendTrackerProxy>();
		tracker.friendLoaderFactory = ScriptableObject.CreateInstance<FriendLoaderFacebookFactory>();
		tracker.avatarLoaderFactory = ScriptableObject.CreateInstance<FriendAvatarLoaderFacebookFactory>();
		Host.Frame();
		tracker.StartBackgroundLoading();
		Assert.True(Host.RunUntil(() => tracker.AreAllFriendsLoaded() && tracker.GetLocalUser().Name == "Me"
			&& tracker.FriendListCount > 0 && tracker.FriendList()[0].ProfileImage != null, 2f));

		FriendProgressItem ann = Assert.Single(tracker.FriendList());
		Assert.Equal("fb:2", ann.PlayerIDWithNetwork);
		Assert.Equal("Ann", ann.Name);
		Assert.Equal(50, ann.ProfileImage.width);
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
}
