using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Joins the online parts made by the factory assets set on it: the friend list and avatar loaders, the
/// progress authenticator, loader and savers, and the daily gifts. Facebook friends who play are loaded in the
/// background with their progress; the local player's progress (with the gifts waiting and the server time)
/// is loaded once their Facebook name is known. The parts are made in Start, after the owner has set them.
/// The daily gifts are in FriendTrackerProxy.Gifts.cs.
/// </summary>
public partial class FriendTrackerProxy : SingletonBehaviour<FriendTrackerProxy>
{
	public FriendLoaderFactoryInterface friendLoaderFactory;
	public FriendAvatarLoaderFactoryInterface avatarLoaderFactory;
	public ProgressAuthenticatorFactoryInterface authenticatorFactory;
	public ProgressLoaderFactoryInterface progressLoaderFactory;
	public ProgressSaverFactoryInterface progressSaverFactory;
	public ProgressSaverFactoryInterface weeklyProgressSaverFactory;

	public bool friendProgressListEnabled = true;
	/// <summary>UTC start of the first daily-gift and weekly periods, invariant format.</summary>
	public string periodsStartDate = "2014-01-06 00:00:00";
	public int DailyGiftEntitlementResetPeriod = 24;
	public int WeeklyResetPeriod = 168;

	FriendLoaderInterface friendLoader;
	FriendAvatarLoaderInterface avatarLoader;
	ProgressAuthenticatorInterface authenticator;
	ProgressLoaderInterface progressLoader;
	ProgressSaverInterface progressSaver;
	ProgressSaverInterface weeklyProgressSaver;

	FriendProgressItem localUser = new FriendProgressItem(null, SocialUserIdentifier.SocialNetworkPrefix, null);
	SocialUserIdentifier localPlayer;
	List<FriendProgressItem> friends = new List<FriendProgressItem>();
	bool friendsLoaded;
	bool loading;
	TimeSpan serverClockOffset;

	public static bool UseFriendProgressList()
	{
		return Instance.friendProgressListEnabled;
	}

	public DateTime serverNow
	{
		get { return DateTime.UtcNow + serverClockOffset; }
	}

	public DateTime DailyGiftEntitlementStartDate
	{
		get { return DateTime.SpecifyKind(DateTime.Parse(periodsStartDate, CultureInfo.InvariantCulture), DateTimeKind.Utc); }
	}

	public TimeSpan GetTimeUntilNextReset()
	{
		double hours = (serverNow - DailyGiftEntitlementStartDate).TotalHours;
		return TimeSpan.FromHours(WeeklyResetPeriod - hours % WeeklyResetPeriod);
	}

	public bool IsRequestingLocalPlayerProgress { get; private set; }

	void Start()
	{
		if (friendLoaderFactory != null) friendLoader = friendLoaderFactory.ConstructFriendLoader(this, gameObject);
		if (avatarLoaderFactory != null) avatarLoader = avatarLoaderFactory.CreateLoader(gameObject);
		if (authenticatorFactory != null) authenticator = authenticatorFactory.ConstructProgressAuthenticator(gameObject);
		if (progressLoaderFactory != null) progressLoader = progressLoaderFactory.ConstructProgressLoader(gameObject);
		if (progressSaverFactory != null) progressSaver = progressSaverFactory.ConstructProgressSaver(gameObject);
		if (weeklyProgressSaverFactory != null) weeklyProgressSaver = weeklyProgressSaverFactory.ConstructProgressSaver(gameObject);
		StartGifts();
	}

	partial void StartGifts();
	partial void RefreshGifts(FriendProgressItem local);

	void Update()
	{
		if (authenticator != null) authenticator.Updates();
	}

	SocialUserIdentifier LocalPlayer
	{
		get { return localPlayer ?? (localPlayer = new SocialUserIdentifier(localUser)); }
	}

	public FriendProgressItem GetLocalUser() { return localUser; }
	public List<FriendProgressItem> FriendList() { return friends; }
	public int FriendListCount { get { return friends.Count; } }
	public bool AreAllFriendsLoaded() { return friendsLoaded; }

	public List<FriendProgressItem> FriendsInFloor(int district, int tower, int floor)
	{
		return friends.FindAll(f => f.maxDistrict == district && f.maxTower == tower && f.maxFloor == floor);
	}

	/// <summary>1 for the best weekly endless wave among the player and their friends.</summary>
	public int LocalPlayerRank
	{
		get { return 1 + friends.FindAll(f => f.weeklyEndless > localUser.weeklyEndless).Count; }
	}

	public void StartBackgroundLoading()
	{
		if (loading || !FacebookProxy.Instance.IsLoggedIn) return;
		loading = true;
		LocalPlayer.RequestCurrentPlayerName();
		if (friendLoader != null) friendLoader.StartBackgroundLoading(OnFriendLoaded, () => friendsLoaded = true);
	}

	public void StopBackgroundLoading()
	{
		loading = false;
		if (friendLoader != null) friendLoader.StopBackgroundLoading();
	}

	void OnFriendLoaded(FriendProgressItem friend)
	{
		if (friends.Exists(f => f.PlayerIDWithNetwork == friend.PlayerIDWithNetwork)) return;
		friends.Add(friend);
		if (avatarLoader != null) avatarLoader.LoadAvatarImage(friend);
		if (progressLoader != null) progressLoader.LoadProgress(authenticator, LocalPlayer, friend, OnProgressLoaded);
	}

	public void OnLocalUserIDLoaded(FriendProgressItem item)
	{
		LoadLocalPlayerProgress();
	}

	public void LoadLocalPlayerProgress()
	{
		if (progressLoader == null || IsRequestingLocalPlayerProgress || !FacebookProxy.Instance.IsLoggedIn) return;
		IsRequestingLocalPlayerProgress = true;
		progressLoader.LoadProgress(authenticator, LocalPlayer, localUser, OnProgressLoaded);
	}

	/// <summary>
	/// One handler for every load, as the loader may report any request to the latest callback.
	/// </summary>
	void OnProgressLoaded(FriendProgressItem item, bool success)
	{
		if (item != localUser) return;
		IsRequestingLocalPlayerProgress = false;
		if (!success) return;
		if (item.serverTimestamp != default(DateTime)) serverClockOffset = item.serverTimestamp.ToUniversalTime() - DateTime.UtcNow;
		RefreshGifts(item);
	}

	/// <summary>Records a floor reached (zero-based) and, for a first completion while signed in, posts it.</summary>
	public void SaveProgress(int city, int district, int tower, int floor, bool isNewCompletion)
	{
		if (!isNewCompletion) return;
		if (district * 10000 + tower * 100 + floor > localUser.maxDistrict * 10000 + localUser.maxTower * 100 + localUser.maxFloor)
		{
			localUser.maxDistrict = district;
			localUser.maxTower = tower;
			localUser.maxFloor = floor;
		}
		Post(progressSaver);
	}

	public void SaveEndlessProgress(int wave)
	{
		localUser.maxEndless = Math.Max(localUser.maxEndless, wave);
		Post(progressSaver);
	}

	public void SaveWeeklyEndlessProgress(int wave, int enemiesKilled, int perksUsed)
	{
		if (wave < localUser.weeklyEndless || (wave == localUser.weeklyEndless && enemiesKilled <= localUser.weeklyEndlessEnemiesKilled)) return;
		localUser.weeklyEndless = wave;
		localUser.weeklyEndlessEnemiesKilled = enemiesKilled;
		localUser.weeklyEndlessPerksUsed = perksUsed;
		localUser.weeklyEndlessSubmitTimestamp = serverNow;
		Post(weeklyProgressSaver);
	}

	void Post(ProgressSaverInterface saver)
	{
		if (saver != null && FacebookProxy.Instance.IsLoggedIn) saver.SaveProgress(authenticator, LocalPlayer);
	}

	/// <summary>Forgets the signed-out player's friends, progress and credentials.</summary>
	public void Logout()
	{
		StopBackgroundLoading();
		friends.Clear();
		friendsLoaded = false;
		localUser = new FriendProgressItem(null, SocialUserIdentifier.SocialNetworkPrefix, null);
		localPlayer = null;
		IsRequestingLocalPlayerProgress = false;
		if (authenticator != null) authenticator.ClearCredentials();
	}
}
