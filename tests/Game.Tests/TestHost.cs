using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The Unity stand-in is one static world: tests run one at a time, each on a fresh Host and its own prefs file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
	protected HostTest()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", dir);
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", dir);
		PlayerPrefs.Reload();
		Host.Reset();
		ForgetFirstInstances();
	}

	/// <summary>The game's once-per-process "first instance" flags: a fresh Host is a fresh process.</summary>
	protected static void ForgetFirstInstances()
	{
		foreach ((Type type, string flag) in new[] { (typeof(CustomisationMgr), "ifone"), (typeof(CustomisationMapData), "OnlyOne"),
			(typeof(CustomisationPlayer), "OnlyOne"), (typeof(IAPPurchaser), "ifonlyOne"), (typeof(IGMManager), "OnlyOne"), (typeof(MyNetCheck), "ifonleone"), (typeof(AndroidStaticMethod), "switchbool") })
			type.GetField(flag, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, false);
	}

	/// <summary>The player's profile on "CustomisationPlayerState", woken with the given default loadout.</summary>
	protected static CustomisationPlayer NewPlayer(CharacterNameContainer names)
	{
		GameObject go = new GameObject("CustomisationPlayerState");
		go.SetActive(false);
		CustomisationPlayer player = go.AddComponent<CustomisationPlayer>();
		player.characterNames = names;
		go.SetActive(true);
		Host.Frame(0.1f);
		return player;
	}

	protected static CharacterNameContainer Loadout(string weapon, int weaponLevel = 0, string pattern = null, string vest = null)
	{
		DefaultPlayerConfiguration config = ScriptableObject.CreateInstance<DefaultPlayerConfiguration>();
		config.WeaponTag = weapon;
		config.WeaponLevel = weaponLevel;
		config.WeaponPattern = pattern;
		config.Vest = vest;
		CharacterNameContainer names = ScriptableObject.CreateInstance<CharacterNameContainer>();
		names.defaultPlayerConfiguration = config;
		return names;
	}

	/// <summary>
	/// Frames with real time between them, as the host runs them, so the game server's answers arrive and
	/// requests polled against Time.realtimeSinceStartup get their answer before the code's timeouts.
	/// </summary>
	protected static bool RunUntil(Func<bool> done)
	{
		return Host.RunUntil(() => { if (done()) return true; Thread.Sleep(33); return false; }, 8f);
	}

	public void Dispose() { Host.Reset(); }
}

/// <summary>Tests on the game server stand-in: one server for the class, and GAME_SERVER points at it in each test.</summary>
public abstract class ServerTest : HostTest, IClassFixture<GameServerFixture>
{
	protected readonly GameServerFixture server;

	protected ServerTest(GameServerFixture server)
	{
		this.server = server;
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
	}

	/// <summary>The start's objects, with the player's ledger account set as the sign-in sets it.</summary>
	protected static CustomisationPlayer Start(string id)
	{
		PlayerPrefs.SetString("fightbackuserid", id);
		Boot.CreateBootObjects();
		Host.Frame(0.1f);
		return CustomisationPlayer.GetPersistentInstance();
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Coins or gold earned through the server's ledger.</summary>
	protected static void Earn(CustomisationPlayer player, int amount, bool gold = false)
	{
		int before = gold ? player.GetCurrentGold() : player.GetCurrentCoins();
		player.StartCoroutine(gold ? player.AddGoldEarned(amount) : player.AddCoinEarned(amount));
		Assert.True(RunUntil(() => (gold ? player.GetCurrentGold() : player.GetCurrentCoins()) == before + amount));
	}
}
