using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The game server stand-in, started in this process for one test class; GAME_SERVER points at it.</summary>
public sealed class GameServerFixture : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	public readonly string Address;

	public GameServerFixture()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Server.Start(port, Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N")));
		Address = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("GAME_SERVER", Address);
	}

	public JsonNode Player(string id)
	{
		return JsonNode.Parse(File.ReadAllText(Server.DataFile))["players"][id];
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Server.Stop();
	}
}

public class ProgressTests : HostTest, IClassFixture<GameServerFixture>
{
	readonly GameServerFixture server;

	public ProgressTests(GameServerFixture server)
	{
		this.server = server;
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
		// A fresh process: the once-per-run guards of the persistent objects start unset.
		typeof(CustomisationMgr).GetField("ifone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(CustomisationPlayer).GetField("OnlyOne", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	// Frames with real time between them, as the host runs them, so requests polled against
	// Time.realtimeSinceStartup get their answer before the code's timeouts.
	static bool RunUntil(Func<bool> done)
	{
		return Host.RunUntil(() => { if (done()) return true; Thread.Sleep(33); return false; }, 8f);
	}

	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	static void Run(MonoBehaviour owner, IEnumerator routine)
	{
		bool finished = false;
		owner.StartCoroutine(Then(routine, () => finished = true));
		Assert.True(RunUntil(() => finished));
	}

	static CustomisationMgr MakeCatalogue()
	{
		return new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>();
	}

	static CustomisationPlayer MakePlayer(string id)
	{
		PlayerPrefs.SetString("fightbackuserid", id);
		CustomisationPlayer player = new GameObject("CustomisationPlayerState").AddComponent<CustomisationPlayer>();
		Host.Frame();
		return player;
	}

	[Fact]
	public void EarnedMoneyIsAddedOnlyWhenTheServerAccepts()
	{
		MakeCatalogue();
		CustomisationPlayer player = MakePlayer("earner");
		int coins = player.GetCurrentCoin;

		Run(player, player.AddCoinEarned(120));
		Assert.False(player.IFHaveErrorOnNet);
		Assert.Equal(coins + 120, player.GetCurrentCoin);
		Assert.Equal(120, (int)server.Player("earner")["coin"]);

		// Server refusal (nothing to add) and no server at all: nothing is added.
		Run(player, player.AddCoinEarned(0));
		Assert.True(player.IFHaveErrorOnNet);
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Run(player, player.AddCoinEarned(50));
		Assert.True(player.IFHaveErrorOnNet);
		Assert.Equal(coins + 120, player.GetCurrentCoin);
	}

	[Fact]
	public void AchievementCompletesFromEventsAndIsSaved()
	{
		CustomisationMgr catalogue = MakeCatalogue();
		catalogue.AddAchievementItem("Killer", "ACH_KILL_3", "ACH_KILL_3_DESC", true, 0, "", 3, 0, "Kill", "", "", "", "", 0, 500, 0, "", 0);
		AchievementManager achievements = new GameObject("AchievementManager").AddComponent<AchievementManager>();
		achievements.factory = ScriptableObject.CreateInstance<ChallengeFactory>();
		Host.Frame();

		for (int i = 0; i < 3; i++)
			EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));
		EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));
		Host.Broadcast("OnApplicationPause", true);
		Assert.EndsWith("|Achievement|ACH_KILL_3|SuccessesLeft|0", PlayerPrefs.GetString("AchievementState"));
	}

	[Fact]
	public void DailyGiftBecomesDueInANewPeriodAndIsClaimedOnce()
	{
		MakeCatalogue();
		CustomisationPlayer player = MakePlayer("gifter");
		// Saved yesterday: a friend was gifted, gift 1 was collectable.
		string yesterday = DateTime.UtcNow.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture);
		PlayerPrefs.SetString("GiftTrackerData", "Version|1|GiftStatus|0|0|GiftStatus|1|0|GiftStatus|2|0|GiftedFriend|friend7|LastGiftSentTime|" + yesterday);
		DailyGiftTracker tracker = ScriptableObject.CreateInstance<DailyGiftTrackerFactory>().ConstructGiftTracker(player.gameObject);

		Assert.False(tracker.HasFriendBeenGiftedToday("friend7"));
		tracker.SendGiftToFriend("friend7");
		Assert.True(tracker.HasFriendBeenGiftedToday("friend7"));

		Assert.False(tracker.CanGiftBeCollected(1));
		tracker.MarkGiftEligible(1);
		Assert.True(tracker.CanGiftBeCollected(1));
		tracker.StartClaimGift(1);
		tracker.FinishClaimGift(1);
		Assert.False(tracker.CanGiftBeCollected(1));
		Assert.Contains("GiftStatus|1|" + (int)GiftClaimStatus.Unavailable, PlayerPrefs.GetString("GiftTrackerData"));
	}
}
