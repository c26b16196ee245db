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

	public GameServerFixture() : this(null) { }

	/// <summary>A server of a test's own, started from the given data file ("gameserver.json").</summary>
	internal GameServerFixture(string data)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string dir = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N"));
		if (data != null)
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "gameserver.json"), data);
		}
		Server.Start(port, dir);
		Address = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("GAME_SERVER", Address);
	}

	public JsonNode Player(string id)
	{
		// The server rewrites its file after each request: a read that meets it half-written reads again.
		for (int i = 0; i < 50 && File.Exists(Server.DataFile); i++, Thread.Sleep(10))
		{
			try { return JsonNode.Parse(File.ReadAllText(Server.DataFile))["players"][id]; }
			catch (Exception e) when (e is IOException || e is System.Text.Json.JsonException) { }
		}
		return null;
	}

	public string Save(string id, string style)
	{
		JsonNode p = Player(id);
		return p != null && p["saves"][style] != null ? (string)p["saves"][style] : null;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Server.Stop();
	}
}

public class ProgressTests : ServerTest
{
	public ProgressTests(GameServerFixture server) : base(server) { }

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
	public void SaveCopyRoundTripsThroughTheServer()
	{
		MakeCatalogue();
		CustomisationPlayer player = MakePlayer("saver");
		Run(player, player.AddCoinEarned(75));
		player.ForceSave();
		player.DoSaveDate(PlayerPrefs.GetString("CustomisationState"), "GAME");
		Assert.True(RunUntil(() => server.Save("saver", "GAME") != null));

		// Another device: nothing saved locally, the server's copy is loaded.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		ForgetFirstInstances();
		MakeCatalogue();
		player = MakePlayer("saver");
		Assert.Equal(0, player.GetCurrentCoin);
		Run(player, player.NetLoad("saver", 0));
		Assert.Equal(75, player.GetCurrentCoin);
	}

	[Fact]
	public void VestReimbursementIsPaidOnce()
	{
		MakeCatalogue();
		// A version 11 save from before vests were reworked: the owned vest is paid back in gold.
		PlayerPrefs.SetString("CustomisationState", "Version|11|Coins|0|Gold|1|Clothes|VEST_LVL_2");
		CustomisationPlayer player = MakePlayer("refunded");
		Assert.True(RunUntil(() => player.GetCurrentGold() == 4));
		player.ForceSave();

		Host.Reset();
		ForgetFirstInstances();
		MakeCatalogue();
		player = MakePlayer("refunded");
		RunUntil(() => Time.realtimeSinceStartup > 0.5f);
		Assert.Equal(4, player.GetCurrentGold());
		Assert.Equal(3, (int)server.Player("refunded")["gold"]);
		ReimbursementContainer container = player.gameObject.AddComponent<ReimbursementContainer>();
		Assert.False(container.HasReimbursementsAvailable);
	}

	[Fact]
	public void WithdrawnItemsInAVersion13SaveAreRefundedOnceThroughTheReimbursementScreen()
	{
		// A permanent perk (3 gold, paid at once), a tattoo perk (3 gold), the third level of an endless perk (2000 and
		// 3000 coins for it and the level below) and an endless best of 45 waves with a shotgun and dojo attack at level 2 (10 + 2 gold).
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|0|Gold|0|Weapon|Shotgun|0:0|0|||PermanentBuff|SU_WPN_DUR" +
			"|Tattoo|Tattoo_Dragon|1|01/01/2030 00:00:00^60^TTO_BAG_RATE|TemporaryBuff|Waves|1|1|PRK_BAG_CONTENTS_3|EndlessHighestWave|45|DojoSkills|2^0^1^0");
		PlayerPrefs.SetString("fightbackuserid", "withdrawn");
		Boot.CreateBootObjects();
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		Assert.True(RunUntil(() => player.GetCurrentGold() == 3));
		ReimbursementContainer screen = new GameObject("Reimbursement").AddComponent<ReimbursementContainer>();
		Assert.Equal((5000, 15), (screen.OutstandingCash, screen.OutstandingGold));

		screen.AwardReimbursement();
		Assert.True(RunUntil(() => player.GetCurrentCoins() == 5000 && player.GetCurrentGold() == 18));
		Assert.False(screen.HasReimbursementsAvailable);
		player.ForceSave();

		Host.Reset();
		ForgetFirstInstances();
		Boot.CreateBootObjects();
		Host.RunSeconds(1f);
		player = CustomisationPlayer.GetPersistentInstance();
		Assert.Equal((5000, 18, 0, 0), (player.GetCurrentCoins(), player.GetCurrentGold(), player.ReimbursementOutstandingCoins, player.ReimbursementOutstandingGold));
	}
}
