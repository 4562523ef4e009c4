/*
 * Sends the game's own protocol requests through NetworkManager to an in-process GameServer.Server
 * that is started with port 0 and stopped in Dispose. The test stops the server, waits for the
 * network-lost object to show while the request stays queued, then restarts the server on its Port
 * and retries, which resends the request and empties the queue.
 */
using MiniGame;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's requests through its own protocols and NetworkManager, against the game server
/// stand-in in this process.
/// </summary>
public class ServerTests : EngineTest
{
	readonly GameServer.Server server = new GameServer.Server ();

	public ServerTests ()
	{
		server.Start (0);
		NetworkManager.ServerURL = server.Url;
	}

	public override void Dispose ()
	{
		server.Stop ();
		base.Dispose ();
	}

	[Fact]
	public void ARequestWaitsOutALostServerAndIsSentAgain ()
	{
		var lost = new GameObject ("NetworkLost");
		lost.SetActive (false);
		NetworkManager.Instance.NetworkLost = lost;
		server.Stop ();

		bool answered = false;
		Protocol_Create.Request ((c, r) => answered = c == DefineType.ResponseCode.Success);
		Assert.True (EngineHost.RunUntil (() => lost.activeSelf, 20f));
		Assert.True (NetworkDataQueue.Instance.Exsist ("Protocol_Create"));

		server.Start (server.Port);
		// The retry button hides the lost indicator and resends the request still queued.
		new GameObject ("Panel").AddComponent<Main_NetworkError_Panel> ().Click_Button ();
		Assert.False (lost.activeSelf);
		Assert.True (EngineHost.RunUntil (() => answered, 20f));
		Assert.Null (NetworkDataQueue.Instance.Get ());
	}
}
