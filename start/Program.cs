// The host's part: creates the objects that the game's scripts expect at boot and runs the frame loop of
// the Unity stand-in, in real time, until Application.Quit or for the seconds given on the command line.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
		Boot.CreateBootObjects();
		Stopwatch clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds && !Host.QuitRequested)
		{
			Host.Frame(FrameTime);
			int ahead = (int)((Time.realtimeSinceStartup - clock.Elapsed.TotalSeconds) * 1000);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		Application.Quit();
		UnityEngine.Debug.Log("Start: ran " + Time.frameCount + " frames, " + Time.realtimeSinceStartup.ToString("0.0", CultureInfo.InvariantCulture) + " s");
		return 0;
	}
}
