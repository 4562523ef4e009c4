using System.Linq;

/// <summary>
/// A test that plays the game as a user does: the game server stand-in in this process on a free
/// port, and the host's session with its scenes and typed commands.
/// </summary>
public abstract class GameTest : EngineTest
{
	protected GameServer.Server Server = new GameServer.Server ();
	protected readonly Session Game;

	protected GameTest ()
	{
		Server.Start (0);
		Game = new Session (Server.Url, SaveDir);
	}

	protected static GamePlay Play { get { return GamePlay.Instance; } }

	protected static GameCharacter Player { get { return Play.gameController.gameCharacter; } }

	/// <summary>Runs a command; returns what was logged meanwhile.</summary>
	protected string Do (string command)
	{
		int before = Game.Log.Count;
		Game.Execute (command);
		return string.Join ("\n", Game.Log.Skip (before));
	}

	public override void Dispose ()
	{
		Server.Stop ();
		base.Dispose ();
	}
}
