/*
 * Drives the game's start and main menu through typed commands (Do) against the in-process
 * GameServer, asserting on the dumped screen, on locally saved data and on the lines the server
 * logs for each request it serves. The constructor routes Server.Log into served so that tests can
 * check which protocols the game sent and how they ended. Post plays another client, or this
 * device, using the same envelope the game uses, so tests can seed or read server data directly.
 * Several assertions expect a fresh device that the server numbers 1006, with 1000 starting gold
 * and character 10000 selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using MiniGame;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The start and the main menu, played through the host's commands.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// One line per request the server handled, matched by prefix, for example "VersionCheck_v1
	/// &lt;device&gt; -&gt; Success".
	/// </summary>
	readonly List<string> served = new List<string> ();

	/// <summary>
	/// Only the Server that exists at construction logs here; a test that replaces Server must set
	/// Log again, as the first test does after its first restart.
	/// </summary>
	public MenuTests () { Server.Log = served.Add; }

	/// <summary>What the server answers another client (or this device) for a protocol.</summary>
	JObject Post (string protocol, object request)
	{
		// The request is serialized and then nested as a string value, so the body is JSON
		// carrying escaped JSON under JSONProtocol.
		var root = new JObject { ["ProtocolType"] = protocol, ["JSONProtocol"] = JObject.FromObject (request).ToString () };
		using (var client = new HttpClient ()) {
			// Blocks on Result so the test stays synchronous.
			string reply = client.PostAsync (Server.Url, new StringContent (root.ToString ())).Result.Content.ReadAsStringAsync ().Result;
			// The reply uses the same envelope, so its JSONProtocol string is parsed a second time
			// to reach the answer's fields.
			return JObject.Parse ((string)JObject.Parse (reply) ["JSONProtocol"]);
		}
	}

	/// <summary>
	/// Read on each use, so it reflects whatever ID the game holds at that moment.
	/// </summary>
	static string Device { get { return InstantDeviceID.Instance.GetDeviceID (); } }

	[Fact]
	public void ANewDeviceReachesTheMenuWithTheStartingGoldOnce ()
	{
		// A first start with no server stops before Title, so the next one still grants the gold.
		int port = Server.Port;
		// With no server the start fails before the title screen, so FirstCoin stays unset and the
		// next start still grants the gold.
		Server.Stop ();
		Assert.False (Game.Start ());
		Assert.Null (LocalDataManager.Instance.GetData ("FirstCoin"));
		// A fresh Server on the same port keeps Server.Url valid for the game.
		Server = new GameServer.Server ();
		Server.Log = served.Add;
		Server.Start (port);
		Assert.True (Game.Start ());
		string screen = Do ("screen");
		// Both the starting 1000 gold and the default character 10000 come from the game's first
		// start.
		Assert.Contains ("Main/Main_UI/Text_Gold \"1000\"", screen);
		Assert.Contains ("Main/Main_Panel/Character_10000 ", screen);
		// Granted by the game's own start: the server gives a new user no gold.
		Assert.Equal ("Get", LocalDataManager.Instance.GetData ("FirstCoin"));
		Assert.Equal ("10000", LocalDataManager.Instance.GetData ("SelectCharacterItem"));
		// A passed version check leaves no trace on screen.
		Assert.DoesNotContain ("VersionCheck", screen);
		Assert.Contains (served, l => l.StartsWith ("VersionCheck_v1 " + Device + " -> Success"));
		Assert.Equal (1006, InstantDeviceID.Instance.GetUniqueID ());
		// A click's own output is joined with a screen dump, so the text can be found in either
		// one.
		Assert.Contains ("Text_Id \"ID : Guest1006\"", Do ("click Button_Settings") + Do ("screen"));
		Assert.Contains ("UpgradeButton [button]", Do ("click Button_Shop") + Do ("screen"));

		// Spent down to 0, the next start grants nothing again.
		LocalDataManager.Instance.SetCoin (800);
		// Character 10100 costs 800, so buying it spends the gold down to exactly 0.
		Do ("click CharacterItem_10100");
		Do ("click BuyButton");
		// Because FirstCoin is already "Get", starting with 0 gold grants nothing.
		Game.Start ();
		Assert.Contains ("Main/Main_UI/Text_Gold \"0\"", Do ("screen"));

		// A server that no longer knows the device makes it again and signs it in.
		Server.Stop ();
		// This server does not know the device and its Log is not attached, so served gets no
		// further lines.
		Server = new GameServer.Server ();
		Server.Start (port);
		// The other device is created first and takes the next ID, so the game's re-created
		// account shows as Guest1007.
		Post ("Create_v1", new { DeviceID = "rival" });
		Game.Start ();
		Assert.Contains ("Text_Id \"ID : Guest1007\"", Do ("click Button_Settings") + Do ("screen"));
	}

	[Fact]
	public void TheMenuShowsBestScoreRankModelAndTheCrossPromotion ()
	{
		Game.Start ();
		// The score is set on the server and the best score locally, and the restart that follows
		// shows both on the menu.
		Post ("UpdateRank_v2", new { DeviceID = Device, Score = 250, Kill = 4 });
		LocalDataManager.Instance.SetBestScore (250);
		Game.Start ();
		string screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Best \"BEST 250\"", screen);
		Assert.Contains ("Main/Main_Panel/Character_10000 \"Character 10000 model\"", screen);
		Assert.Contains ("PopUp_CrossPromotion_Normal/Text_Title \"Try our other game\"", screen);
		Assert.Contains ("PopUp_CrossPromotion_Normal/Text_Detail \"Another small game", screen);

		// Download opens the store path under the server's URL and closes the popup.
		Assert.Contains ("Application.OpenURL: " + Server.Url + "store/othergame", Do ("click Button_Download"));
		Assert.DoesNotContain ("PopUp_CrossPromotion_Normal", Do ("screen"));
		Do ("click Button_Rank");
		Do ("click Button_Rank_Close");
		// The rank label updates only once the rank panel has been opened; with the only score on
		// the server, this device is first.
		Assert.Contains ("Button_Rank/Text_Rank \"RANK 1\"", Do ("screen"));

		// After a restart the rank label is still shown, and Cancel dismisses the popup.
		Game.Start ();
		Assert.Contains ("Button_Rank/Text_Rank \"RANK 1\"", Do ("screen"));
		Do ("click Button_Cancel");
		Assert.DoesNotContain ("PopUp_CrossPromotion_Normal", Do ("screen"));
	}

	[Fact]
	public void SettingsSwitchSoundMusicAndGoogleSignIn ()
	{
		Game.Start ();
		Assert.Contains ("Main_Settings_Panel/Text_Id \"ID : Guest1006\"", Do ("click Button_Settings") + Do ("screen"));
		Do ("click Button_Sound_On");
		// With BGM turned off, the lobby music is stopped at once.
		Assert.Contains ("AudioController.Stop: MG_012_BGM_Lobby", Do ("click Button_BGM_On"));
		Do ("click Button_GoogleSignIn");
		Assert.Contains (served, l => l.StartsWith ("SocialLogin_v1 " + Device + " -> Success"));
		Assert.Contains ("Button_GoogleLogin/Button_GoogleSignOut [button]", Do ("screen"));
		Do ("click Button_GoogleSignOut");
		Assert.Contains ("Button_GoogleLogin/Button_GoogleSignIn [button]", Do ("screen"));
		Do ("click Button_Settings_Close");
		Assert.DoesNotContain ("Main_Settings_Panel", Do ("screen"));

		// Marks where the restart's log starts, so that the check below covers only that start.
		int restart = Game.Log.Count;
		Game.Start ();
		Do ("click Button_Settings");
		string screen = Do ("screen");
		Assert.Contains ("Button_Sound/Button_Sound_Off [button]", screen);
		Assert.Contains ("Button_BGM/Button_BGM_Off [button]", screen);
		// The saved settings carry over, so the lobby music does not play after the restart.
		Assert.DoesNotContain ("Play: MG_012_BGM_Lobby", string.Join ("\n", Game.Log.Skip (restart)));
		Do ("click Button_Sound_Off");
		Assert.Contains ("AudioController.Play: MG_012_BGM_Lobby", Do ("click Button_BGM_Off"));
		Assert.Contains ("Button_Sound/Button_Sound_On [button]", Do ("screen"));
	}

	[Fact]
	public void ANicknameIsRegisteredAndBadOnesAreNotSent ()
	{
		Game.Start ();
		Do ("click Button_Settings");
		Do ("type InputField_SetNickName Hero7");
		// Typing into the field registers the name on the server, as the Login reply shows.
		Assert.Equal ("Hero7", (string)Post ("Login_v1", new { DeviceID = Device }) ["UserInfoData"] ["NickName"]);
		// Counting RegistNickName requests before and after shows that the bad name was never
		// sent.
		int sent = served.Count (l => l.StartsWith ("RegistNickName_v1"));
		Do ("type InputField_SetNickName bad name!");
		Assert.Equal (sent, served.Count (l => l.StartsWith ("RegistNickName_v1")));
		// The field goes back to the last accepted name.
		Assert.Contains ("InputField_SetNickName [field \"Hero7\"]", Do ("screen"));

		// The field holds 9 characters at most: a longer name is cut as it is typed.
		Do ("type InputField_SetNickName Abcdefghijkl");
		// Twelve letters typed, the first nine are kept: "Abcdefghi".
		Assert.Equal ("Abcdefghi", (string)Post ("Login_v1", new { DeviceID = Device }) ["UserInfoData"] ["NickName"]);
		Do ("click Button_Settings_Close");
		Assert.Contains ("Text_Id \"ID : Abcdefghi\"", Do ("click Button_Settings") + Do ("screen"));
	}

	[Fact]
	public void TheRankPanelListsRanksAndFameAndTheCacheOffline ()
	{
		Game.Start ();
		// The other device is created after this one, so it becomes Guest1007; its score of 500
		// beats 300, which puts this device second.
		Post ("Create_v1", new { DeviceID = "rival" });
		Post ("UpdateRank_v2", new { DeviceID = "rival", Score = 500, Kill = 7 });
		Post ("UpdateRank_v2", new { DeviceID = Device, Score = 300, Kill = 3 });
		Do ("click Button_Rank");
		string online = Do ("screen");
		Assert.Contains ("ScrollView_Rank/Container/Cell 0/Rank/Text_nickName \"Guest1007\"", online);
		Assert.Contains ("ScrollView_Rank/Container/Cell 1/Rank/Text_score \"300\"", online);
		Assert.Contains ("ItemRank/Text_MyRank \"2\"", online);
		// The fame list is led by the 7 kills of the other device.
		Assert.Contains ("ScrollView_Fame/Container/Cell 0/Frame/Var_Kill \"7\"", online);

		Server.Stop ();
		Game.Start ();
		Assert.Contains ("Main_NetworkError_Panel/Button_NetworkRetry [button]", Do ("screen"));
		Do ("click Button_Rank");
		// Keeps only the rank panel's lines, so the offline panel, which is built from the cached
		// lists, can be compared line for line.
		string lines (string s) => string.Join ("\n", s.Split ('\n').Where (l => l.Contains ("Main_Rank_Panel")));
		Assert.Equal (lines (online), lines (Do ("screen")));
	}

	[Fact]
	public void CharactersShowStatsAndAreBoughtWithEnoughGold ()
	{
		Game.Start ();
		string screen = Do ("click Button_Shop") + Do ("screen");
		Assert.Contains ("Main_Character_Panel/Var_Attack \"20\"", screen);
		Assert.Contains ("Main_Character_Panel/Text_Comment \"A steady all-rounder.", screen);
		// 10200 costs 3000 against 1000 gold, so buying fails and nothing changes.
		Do ("click CharacterItem_10200");
		Do ("click BuyButton");
		screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Gold \"1000\"", screen);
		Assert.Contains ("BuyButton/Var_Gold \"3000\"", screen);
		Assert.Contains ("Main/Main_Panel/Character_10000 ", screen);

		// 1000 less 800 leaves 200, and 10100 becomes the character shown.
		Do ("click CharacterItem_10100");
		Do ("click BuyButton");
		screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Gold \"200\"", screen);
		Assert.Contains ("Main_Character_Panel/UpgradeButton [button]", screen);
		Assert.Contains ("Main/Main_Panel/Character_10100 ", screen);
		Assert.DoesNotContain ("Main/Main_Panel/Character_10000 ", screen);
		JObject user = Post ("Login_v1", new { DeviceID = Device });
		Assert.Equal (200, (int)user ["GameMoneyData"] ["Coin"]);
		Assert.Contains (user ["ItemDataList"], i => (int)i ["ItemID"] == 10100);
	}

	[Fact]
	public void FreeGoldWaitsItsCooldownAndVideosKeepToTheQuota ()
	{
		Game.Start ();
		// The free reward is 100 gold, followed by a cooldown of about an hour while Button_Free
		// is hidden.
		Assert.Contains ("Main_FreeGold/Button_Free/Text_Reward \"+100\"", Do ("click Button_FreeGold") + Do ("screen"));
		Do ("click Button_Free");
		string screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Gold \"1100\"", screen);
		Assert.Contains ("Main_FreeGold/Button_Free_CoolTime/Text_CoolTime \"00:59:", screen);
		Assert.Contains ("No button Button_Free", Do ("click Button_Free"));
		Do ("click Button_RewardGold_OK");

		// movieAds allows 3 videos a round, then 30 minutes of cooldown.
		for (int i = 0; i < 3; i++) Assert.Contains ("Advertisement.Show: rewardedVideo -> Finished", Do ("click Button_Video"));
		// After three videos the button is gone: 1100 plus 3 times 200 gives 1700.
		Assert.Contains ("No button Button_Video", Do ("click Button_Video"));
		screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Gold \"1700\"", screen);
		Assert.Contains ("Main_FreeGold/Button_Video_CoolTime/Text_CoolTime \"00:29:", screen);
	}

	[Fact]
	public void LinksOpenTheirAddresses ()
	{
		Game.Start ();
		Assert.Contains ("Application.OpenURL: https://help.example/", Do ("click Button_Help"));
		// More games opens a store only on Android and iOS; here it only clicks.
		string more = Do ("click Button_MoreGames");
		// Only the button sound plays.
		Assert.Contains ("AudioController.Play: Fx_BUTTON", more);
		Assert.DoesNotContain ("OpenURL", more);
		Assert.Contains ("Application.OpenURL: market://details?id=com.dorteria106.mg012", Do ("click Button_Rate"));
		Assert.Contains ("Application.OpenURL: https://twitter.com/intent/tweet?text=Survival.io", Do ("click Button_Share"));
		Do ("click Button_Settings");
		Assert.Contains ("AudioController.Play: Fx_BUTTON", Do ("click Button_Credits"));
		Assert.Contains ("AudioController.Play: Fx_BUTTON", Do ("click Button_Id"));
		Assert.Contains ("Main_Help_Panel/Text_Help", Do ("click Button_HowToPlay") + Do ("screen"));
	}

	[Fact]
	public void TheBackKeyClosesPanelsThenAsksToExit ()
	{
		Game.Start ();
		// The first escape closes the cross-promotion popup.
		Do ("key escape");
		Assert.DoesNotContain ("PopUp_CrossPromotion_Normal", Do ("screen"));
		Do ("click Button_Settings");
		// Escape closes an open panel without asking to exit.
		Do ("key escape");
		string screen = Do ("screen");
		Assert.DoesNotContain ("Main_Settings_Panel", screen);
		Assert.DoesNotContain ("Main_Exit_Panel", screen);
		// On the bare menu, escape opens the exit panel, and Exit quits the game.
		Do ("key escape");
		Assert.Contains ("Main_Exit_Panel/Button_Exit [button]", Do ("screen"));
		Assert.Contains ("Application.Quit", Do ("click Button_Exit"));
		Assert.True (Game.Quit);
	}
}
