using System;
using System.IO;

/// <summary>
/// The start: plays the Unity player's part and reads typed commands from standard input.
/// Settings from the environment: GAME_SERVER_URL (the game server) and GAME_SAVE_DIR (the save folder).
/// </summary>
public static class Program
{
	public static int Main (string [] args)
	{
		string url = Environment.GetEnvironmentVariable ("GAME_SERVER_URL") ?? "http://127.0.0.1:5080/";
		string save = Environment.GetEnvironmentVariable ("GAME_SAVE_DIR") ?? Path.Combine (Environment.CurrentDirectory, "save");
		var session = new Session (url, save) { Echo = Console.WriteLine };
		if (!session.Start ()) return 1;
		Console.WriteLine ("Ready. Commands: screen, click NAME, type NAME TEXT, move X Y, attack on|off, dash on|off, key escape, pause on|off, options METHOD, wait SECONDS, quit");
		string line;
		while ((line = Console.ReadLine ()) != null)
			if (!session.Execute (line)) break;
		return 0;
	}
}
