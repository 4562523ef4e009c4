using System;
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

	static string Send (Action<Action<DefineType.ResponseCode, string>> request, out DefineType.ResponseCode code)
	{
		string reply = null;
		DefineType.ResponseCode got = DefineType.ResponseCode.Fail;
		bool done = false;
		request ((c, r) => { got = c; reply = r; done = true; });
		Assert.True (EngineHost.RunUntil (() => done, 20f));
		code = got;
		return reply;
	}

	[Fact]
	public void LoginKeepsTheUserAndTheServersTables ()
	{
		LoginManager.Instance.FirstCheck ();
		Assert.True (EngineHost.RunUntil (() => NetworkDataQueue.Instance.Get () == null, 20f));

		Assert.True (InstantDeviceID.Instance.GetUniqueID () > 0);
		Assert.StartsWith ("Guest", InstantDeviceID.Instance.GetNickName ());
		Assert.Equal ("1000", BalanceDataManager.Instance.GetData ("defaultGold"));
		Assert.NotNull (BalanceDataManager.Instance.GetData ("Character_10100"));
		Assert.Equal (1000, LocalDataManager.Instance.GetCoin ());
	}

	[Fact]
	public void ScoresComeBackAsRanksAndHallOfFame ()
	{
		Send (Protocol_Create.Request, out _);
		Send (cb => Protocol_UpdateRank.Request (cb, 50, 1), out _);
		InstantDeviceID.Instance.Reset ();
		Send (Protocol_Create.Request, out _);
		Send (cb => Protocol_UpdateRank.Request (cb, 80, 3), out _);

		RES_GetRank rank = JsonFx.Json.JsonReader.Deserialize<RES_GetRank> (Send (Protocol_GetRank.Request, out var code));
		Assert.Equal (DefineType.ResponseCode.Success, code);
		Assert.Equal (1, rank.MyRank.Rank);
		Assert.Equal (new [] { 80, 50 }, rank.TopRankList.ConvertAll (i => i.BestScore));

		RES_GetHallofFame fame = JsonFx.Json.JsonReader.Deserialize<RES_GetHallofFame> (Send (Protocol_GetHallofFame.Request, out _));
		Assert.Equal (80, fame.HallofFameList [0].BestScore);
		Assert.Equal (3, fame.HallofFameList [0].BestKill);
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
		new GameObject ("Panel").AddComponent<Main_NetworkError_Panel> ().Click_Button ();
		Assert.False (lost.activeSelf);
		Assert.True (EngineHost.RunUntil (() => answered, 20f));
		Assert.Null (NetworkDataQueue.Instance.Get ());
	}
}
