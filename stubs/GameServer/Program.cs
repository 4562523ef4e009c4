// Stand-in of the game's server: starts it on 127.0.0.1 at the port given as the first argument or
// in GAME_SERVER_PORT (a free port when neither is set) and serves until stopped.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			string portText = args.Length > 0 ? args [0] : Environment.GetEnvironmentVariable ("GAME_SERVER_PORT");
			int port = 0;
			if (!string.IsNullOrEmpty (portText) && (!int.TryParse (portText, out port) || port < 0 || port > 65535)) {
				Console.Error.WriteLine ("Usage: GameServer [PORT]   (or set GAME_SERVER_PORT)");
				return 2;
			}

			Server server = new Server ();
			server.Log = line => Console.WriteLine (line);
			server.Start (port);
			Console.WriteLine ("Game server stand-in listening on " + server.Url);

			ManualResetEventSlim stopped = new ManualResetEventSlim ();
			Console.CancelKeyPress += (sender, e) => {
				e.Cancel = true;
				stopped.Set ();
			};
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set ();
			stopped.Wait ();

			server.Stop ();
			return 0;
		}
	}
}
