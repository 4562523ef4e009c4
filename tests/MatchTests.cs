using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A match begins from the menu's start buttons and ends.</summary>
public class MatchTests : GameTest
{
	/// <summary>The program's start, then a start button and the two seconds the match takes to begin.</summary>
	void StartMatch (string button)
	{
		Game.Start ();
		Do ("click " + button);
		Do ("wait 2");
	}

	/// <summary>How many mobs, star points, heal kits and AI players the match has.</summary>
	static string Counts ()
	{
		return Play.ZombiePos.childCount + " " + Play.StarPointPos.childCount + " " + Play.HealkitPos.childCount + " " + Play.AIPlayerPos.childCount;
	}

	/// <summary>The same counts in the server's balance table.</summary>
	static string BalanceCounts ()
	{
		return BalanceMobs () + " " + BalanceItems ("MapItem_40000") + " " + BalanceItems ("MapItem_40001") + " " + CharacterBalanceDataManager.Instance.GetPlayerCount ().AI;
	}

	static int BalanceMobs () { return CharacterBalanceDataManager.Instance.GetData_MobSpawn ().MobSpawn.Sum (m => m.Count); }

	static int BalanceItems (string key) { return CharacterBalanceDataManager.Instance.GetData_MapItemSpawn ().MapItemSpawn.First (i => i.MapItem_Key == key).Count; }

	[Fact]
	public void StartOfflineSpawnsThePlayerAndTheMatch ()
	{
		StartMatch ("Button_Start_Offline");

		string screen = Do ("screen");
		Assert.True (SceneManager.GetSceneByName ("Map_0").isLoaded);
		Assert.Contains ("GamePlay_UI/ButtonPause [button]", screen);
		Assert.DoesNotContain ("Main_UI", screen);
		Assert.Contains ("GamePlay/PlayerPos/" + Player.name + "/StatusInfo/Name \"" + InstantDeviceID.Instance.GetNickName () + "\"", screen);
		Assert.Contains ("GamePlay/AIPlayerPos/", screen);
		Assert.Contains ("\"AI_0\"", screen);
		// It started at one of the map's user points and walks north from there.
		Map_X map = GameObject.Find ("LoadedMap").GetComponent<Map_X> ();
		Assert.Contains (map.ListUser.Cast<Transform> (), p => p.position.x == Player.transform.position.x && p.position.z < Player.transform.position.z);
		Assert.Same (Player.transform, Play.cameraFollow.target);
		Assert.Same (Play.cameraFollow.transform, Singleton<GameStartManager>.Instance.Camera_1.transform.parent);
		Assert.True (AudioController.IsPlaying ("MG_012_BGM_InGame"));
		Assert.Equal (BalanceCounts (), Counts ());

		// Every 10 seconds what is gone is made again.
		PhotonNetwork.Destroy (Play.ZombiePos.GetChild (0).gameObject);
		PhotonNetwork.Destroy (Play.StarPointPos.GetChild (0).gameObject);
		Do ("wait 1");
		Assert.NotEqual (BalanceCounts (), Counts ());
		// AI players fight on meanwhile: a mob they kill may still be sinking, so the counts are met or passed.
		Assert.True (EngineHost.RunUntil (() => Play.ZombiePos.childCount >= BalanceMobs () && Play.StarPointPos.childCount >= BalanceItems ("MapItem_40000"), 12f));
	}

	[Fact]
	public void StartOnlineNamesTheAIPlayersAfterGhostPlayers ()
	{
		StartMatch ("Button_Start_Online");

		string screen = Do ("screen");
		Assert.True (PhotonNetwork.inRoom && !PhotonNetwork.offlineMode);
		Assert.Equal (CharacterBalanceDataManager.Instance.GetPlayerCount ().User, PhotonNetwork.room.MaxPlayers);
		Assert.Contains ("GamePlay/PlayerPos/" + Player.name + "/StatusInfo/Name \"Guest1006\"", screen);
		foreach (string ghost in new [] { "Kestrel", "Nomad", "Rook" })
			Assert.Contains ("/StatusInfo/Name \"" + ghost + "\"", screen);
		Assert.DoesNotContain ("\"AI_0\"", screen);
		Assert.Equal (BalanceCounts (), Counts ());
	}

	[Fact]
	public void BalanceDecimalsReadAlikeWhereACommaIsTheDecimalSeparator ()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			StartMatch ("Button_Start_Offline");
			Assert.Equal (0.8f, Player.characterBalanceController.Attack_Delay_Base);
			Assert.Equal (1.5f, Player.dashController.OverHitTime);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void PauseResumesOrGoesHome ()
	{
		StartMatch ("Button_Start_Offline");

		Do ("click ButtonPause");
		Assert.Contains ("Main/Game_Pause/Button_Resume [button]", Do ("screen"));
		Do ("click Button_Resume");
		string screen = Do ("screen");
		Assert.DoesNotContain ("Game_Pause", screen);
		Assert.Contains ("GamePlay_UI/ButtonPause [button]", screen);

		// Gold changed meanwhile (as a reward would): the menu shows it once back.
		LocalDataManager.Instance.SetCoin (1234);
		Do ("click ButtonPause");
		Do ("click Button_Home");
		screen = Do ("screen");
		Assert.False (SceneManager.GetSceneByName ("Map_0").isLoaded);
		Assert.DoesNotContain ("GamePlay", screen);
		Assert.Contains ("Main/Main_UI/Text_Gold \"1234\"", screen);

		// The room is left, so the next start begins a match.
		Do ("click Button_Start_Offline");
		Do ("wait 2");
		screen = Do ("screen");
		Assert.DoesNotContain ("Loading", screen);
		Assert.Contains ("GamePlay/PlayerPos/", screen);
	}

	[Fact]
	public void ExitButtonEndsTheMatchAfterItsGuard ()
	{
		StartMatch ("Button_Start_Offline");

		// For 5 seconds after the match UI shows, the button does nothing.
		Do ("click ExitButton");
		Assert.NotEqual (GameCharacter.State.Death, Player.CurrentState);

		Do ("wait 3");
		Do ("click ExitButton");
		Assert.Equal (GameCharacter.State.Death, Player.CurrentState);
		Do ("wait 3.5");
		string screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Button_Rank [button]", screen);
		Assert.DoesNotContain ("GamePlay", screen);
		Assert.False (SceneManager.GetSceneByName ("Map_0").isLoaded);
		Assert.False (PhotonNetwork.inRoom);
	}

	[Fact]
	public void PausedByTheSystemTheMasterAloneClosesTheRoom ()
	{
		StartMatch ("Button_Start_Online");
		Assert.True (PhotonNetwork.room.IsOpen && PhotonNetwork.room.IsVisible);

		Do ("pause on");

		Assert.False (PhotonNetwork.room.IsOpen);
		Assert.False (PhotonNetwork.room.IsVisible);
	}

	[Fact]
	public void DebugOptionsSpawnAndShowAKillMessage ()
	{
		StartMatch ("Button_Start_Offline");
		int [] n = BalanceCounts ().Split (' ').Select (int.Parse).ToArray ();
		PhotonNetwork.Destroy (Play.StarPointPos.GetChild (0).gameObject);
		Do ("wait 0.1");

		Do ("options MakeMobs");
		Do ("options MakeHealKit");
		Do ("options MakeStarPoints");
		Do ("options ShowKillMessage");

		Assert.Equal ((n [0] + 1) + " " + n [1] + " " + (n [2] + 1) + " " + n [3], Counts ());
		Assert.Contains ("GamePlay_UI/GamePlayRank/KillMessage \"a defeated b\"", Do ("screen"));
	}
}
