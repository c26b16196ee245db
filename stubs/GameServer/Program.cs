// Console start of the game server stand-in: GameServer [port] [dataDir]; port also from GAME_SERVER_PORT
// (default 8085), data folder from GAME_SERVER_DATA (default ./gameserver-data). Runs until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = string.IsNullOrEmpty(p) ? 8085 : int.Parse(p);
			string dir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? "gameserver-data";
			Server server = new Server();
			server.Start(port, dir);
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (data " + server.DataFile + ")");
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
