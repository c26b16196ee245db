using System;
using System.IO;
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
		PlayerPrefs.Reload();
		Host.Reset();
	}

	public void Dispose() { Host.Reset(); }
}
