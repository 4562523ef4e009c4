using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The match side of "Main_MG012", built after the menu side: the "GamePlay" object with its
/// managers, cameras and the holders of the match's objects; GameStartManager (the menu screen it
/// hides is the menu side's "Main_UI", the model "Main_Panel") and GameClearManager; the match UI;
/// and the pause, result, rating and nickname panels that Main keeps, under the menu's "Main".
/// </summary>
public static class MainPlay
{
	static GamePlay play;

	public static void Build ()
	{
		GameObject main = GameObject.Find ("Main");
		play = Kit.Node ("GamePlay").AddComponent<GamePlay> ();
		Transform g = play.transform;
		play.PlayerPos = Kit.Node ("PlayerPos", g).transform;
		play.OtherPlayerPos = Kit.Node ("OtherPlayerPos", g).transform;
		play.AIPlayerPos = Kit.Node ("AIPlayerPos", g).transform;
		play.ZombiePos = Kit.Node ("ZombiePos", g).transform;
		play.HealkitPos = Kit.Node ("HealkitPos", g).transform;
		play.StarPointPos = Kit.Node ("StarPointPos", g).transform;
		play.DestroyBufferPos = Kit.Node ("DestroyBufferPos", g).transform;
		play.Transform_3D = Kit.Node ("Transform_3D", g).transform;
		play.characterManager = Kit.Add<CharacterManager> ("CharacterManager", g);
		play.characterMover = Kit.Add<CharacterMover> ("CharacterMover", g);
		play.gameController = Kit.Add<GameController> ("GameController", g);
		play.gameEffectManager = Kit.Add<GameEffectManager> ("GameEffectManager", g);
		play.gameFSMManager = Kit.Add<GameFSMManager> ("GameFSMManager", g);
		play.masterClientManager = Kit.Add<MasterClientManager> ("MasterClientManager", g);
		play.mobManager = Kit.Add<MobManager> ("MobManager", g);
		play.weaponManager = Kit.Add<WeaponManager> ("WeaponManager", g);
		play.gamePauseManager = Kit.Add<GamePauseManager> ("GamePauseManager", g);
		play.tordalio_NetworkManager = Kit.Add<TORDALIO_NetworkManager> ("TORDALIO_NetworkManager", g);
		play.gamePlayManager = Kit.Add<GamePlayManager> ("GamePlayManager", g);
		play.touchManager = Kit.Add<TouchManager> ("TouchManager", g);
		play.aiManager = Kit.Add<PhotonView> ("AIManager", g).gameObject.AddComponent<AIManager> ();
		play.spawnPointManager = Kit.Add<SpawnPointManager> ("SpawnPointManager", g);
		play.starPointManager = Kit.Add<StarPointManager> ("StarPointManager", g);
		play.stageManager = Kit.Add<StageManager> ("StageManager", g);
		play.battleRoomManager = Kit.Add<BattleRoomManager> ("BattleRoomManager", g);
		play.flagManager = Kit.Add<FlagManager> ("FlagManager", g);
		play.gameCameraEffectManager = Kit.Add<GameCameraEffectManager> ("GameCameraEffectManager", g);
		MatchAssets.Pool (g);

		// Cameras: Camera_0 shows the menu; Camera_1 and Camera_2 follow the player's character.
		play.Camera_0_FSM = Kit.Add<Camera> ("Camera_0", g).gameObject.AddComponent<PlayMakerFSM> ();
		play.cameraFollow = Kit.Add<CameraFollow> ("CameraFollow", g);
		GameObject camera1 = Kit.Add<Camera> ("Camera_1", play.Transform_3D).gameObject;
		camera1.AddComponent<LCSocialShareCamera> ();
		GameObject camera2 = Kit.Add<Camera> ("Camera_2", play.Transform_3D).gameObject;
		play.gamePlayManager.Camera_1_Effect = camera1.AddComponent<AmplifyColorEffect> ();
		play.gamePlayManager.FiltterTextures = new Texture [] { new Texture2D (1, 1), new Texture2D (1, 1) };
		play.gameCameraEffectManager.amplifyColorEffect = play.gamePlayManager.Camera_1_Effect;

		// The match UI, shown while a match runs.
		Transform ui = Kit.Ui ("GamePlay_UI", null, false).transform;
		play.gamePlayManager.TimeText = Tmp ("TimeText", ui);
		play.gamePlayManager.ResponText = Tmp ("ResponText", ui);
		play.gamePlayManager.BattleText = Tmp ("BattleText", ui);
		play.gamePlayManager.BattleText.gameObject.AddComponent<Animator> ();
		play.masterClientManager.WaitGuideText = Kit.Ui ("WaitGuideText", ui, false);
		play.masterClientManager.WaitText = Tmp ("WaitText", ui);
		play.masterClientManager.GameInPlayerText = Tmp ("GameInPlayerText", ui);
		AttackButton attack = Kit.Press<AttackButton> ("AttackButton", ui, b => b.ClickButton);
		attack.circleImg = Kit.Add<Image> ("Circle", attack.transform);
		play.dashButton = Kit.Press<DashButton> ("DashButton", ui, b => b.ClickButton);
		play.dashButton.circleImg = Kit.Add<Image> ("Circle", play.dashButton.transform);
		Kit.Press<ExitButton> ("ExitButton", ui, b => b.ClickButton);
		Kit.Press<ButtonPause> ("ButtonPause", ui, b => b.ClickButton);
		play.gamePlayRank = RankBoard (ui);
		play.inGameLvUp = LvUp (ui);
		GameScoreManager score = Kit.Add<GameScoreManager> ("GameScoreManager", g);
		// Texts of an earlier layout that this match leaves hidden: its score is on the rank board.
		score.gameScore = Kit.Ui ("GameScore", ui, false).AddComponent<EasyFontTextMesh> ();
		score.gameDiamond = Kit.Ui ("GameDiamond", ui, false).AddComponent<EasyFontTextMesh> ();

		// The start of a match and its end.
		GameStartManager start = Kit.Add<GameStartManager> ("GameStartManager", null);
		start.main = GameObject.Find ("Main_UI");
		start.main_Panel = GameObject.Find ("Main_Panel");
		start.gamePlay_UI = ui.gameObject;
		start.PlayerPos = play.PlayerPos;
		start.gamePlay_3D = play.Transform_3D;
		start.Camera_1 = camera1;
		start.Camera_2 = camera2;
		start.WaitPlayerText = Tmp ("WaitPlayerText", ui);
		start.WaitGuideText = play.masterClientManager.WaitGuideText;
		start.MapPos = Kit.Node ("MapPos", g).transform;
		play.stageManager.MapPos = start.MapPos;
		// The field that GetRandomPosition reads the bounds of; it takes no part in physics.
		start.GamePanCube = Kit.Node ("GamePanCube", start.MapPos).AddComponent<BoxCollider> ();
		start.GamePanCube.size = new Vector3 (70f, 1f, 70f);
		start.GamePanCube.enabled = false;
		GameClearManager clear = Kit.Add<GameClearManager> ("GameClearManager", null);
		clear.main = start.main;
		clear.main_Panel = start.main_Panel;

		// The panels Main keeps for the match: pause, results, rating and nickname.
		Transform panels = main != null ? main.transform : null;
		Game_Pause gamePause = Kit.Ui ("Game_Pause", panels, false).AddComponent<Game_Pause> ();
		Kit.Button ("Button_Resume", gamePause.transform, gamePause.Click_Resume);
		Kit.Button ("Button_Home", gamePause.transform, gamePause.Click_Home);
		clear.result_Panel = ResultPanel (panels);
		RateFirst (panels);
		Result_Comment_2_Panel rate2 = Kit.Ui ("Result_Comment_2_Panel", panels, false).AddComponent<Result_Comment_2_Panel> ();
		Kit.Button ("Button_RateLater", rate2.transform, rate2.ClickButton_2);
		Kit.Button ("Button_RateNever", rate2.transform, rate2.ClickButton_1);
		Kit.Button ("Button_RateStore", rate2.transform, rate2.ClickButton_3);
		Result_SetNickName_Panel nick = Kit.Ui ("Result_SetNickName_Panel", panels, false).AddComponent<Result_SetNickName_Panel> ();
		nick.inputField_SetNickName = Kit.Add<InputField> ("InputField_ResultNickName", nick.transform);
		Kit.Button ("Button_NickNameOK", nick.transform, nick.Click_OK);
		Kit.Button ("Button_NickNameCancel", nick.transform, nick.Click_Cancel);
		SceneManager.sceneLoaded += Unfill;
	}

	/// <summary>
	/// Once the scene is filled: the references the editor left empty, since the match sets them
	/// (the player's character, the camera's target) or finds them by name (the loaded map), are
	/// emptied again, and what Fill made for them goes.
	/// </summary>
	static void Unfill (Scene scene, LoadSceneMode mode)
	{
		SceneManager.sceneLoaded -= Unfill;
		Object.DestroyImmediate (play.gameController.gameCharacter.gameObject);
		Object.DestroyImmediate (play.spawnPointManager.LoadedMap.gameObject);
		Object.DestroyImmediate (play.cameraFollow.target.gameObject);
		play.gameController.gameCharacter = null;
		play.spawnPointManager.LoadedMap = null;
		play.cameraFollow.target = null;
	}

	/// <summary>A text that the match shows only at times (hidden to begin with).</summary>
	static TextMeshProUGUI Tmp (string name, Transform parent)
	{
		return Kit.Ui (name, parent, false).AddComponent<TextMeshProUGUI> ();
	}

	/// <summary>The in-game rank board (five rows and the player's own), with the kill message.</summary>
	static GamePlayRank RankBoard (Transform ui)
	{
		GamePlayRank rank = Kit.Add<PhotonView> ("GamePlayRank", ui).gameObject.AddComponent<GamePlayRank> ();
		Transform r = rank.transform;
		rank.Names = new Text [5];
		rank.Ranks = new Text [5];
		rank.Score = new Text [5];
		for (int i = 0; i < 5; i++) {
			Transform row = Kit.Ui ("Row_" + (i + 1), r).transform;
			rank.Ranks [i] = Kit.Label ("Rank", row, (i + 1).ToString ());
			rank.Names [i] = Kit.Label ("Name", row, "Blank");
			rank.Score [i] = Kit.Label ("Score", row, "0");
		}
		Transform mine = Kit.Ui ("Row_Mine", r).transform;
		rank.MyRank = Kit.Label ("Rank", mine);
		rank.MyName = Kit.Label ("Name", mine);
		rank.MyScore = Kit.Label ("Score", mine);
		rank.KillMessage = Kit.Label ("KillMessage", r);
		rank.KillMessage.gameObject.AddComponent<LocalizationItem> ().key = "Text_KillMessage";
		rank.KillMessage.gameObject.SetActive (false);
		return rank;
	}

	/// <summary>The experience gauge and level, and the skill buttons a level-up offers.</summary>
	static InGameLvUp LvUp (Transform ui)
	{
		InGameLvUp lv = Kit.Ui ("InGameLvUp", ui).AddComponent<InGameLvUp> ();
		lv.Exp = Kit.Ui ("Exp", lv.transform);
		lv.ExpBarGauge = Kit.Add<Image> ("ExpBarGauge", lv.Exp.transform);
		lv.Lv_Value = Kit.Label ("Lv_Value", lv.Exp.transform).gameObject.AddComponent<LocalizationItem> ();
		lv.Lv_Value.key = "Text_Lv";
		lv.LvMax_Value = Kit.Label ("LvMax_Value", lv.Exp.transform, "MAX").gameObject;
		lv.LvMax_Value.SetActive (false);
		lv.LvUp = Kit.Ui ("LvUp", lv.transform, false);
		Transform up = lv.LvUp.transform;
		lv.SkillPoint = Kit.Label ("SkillPoint", up).gameObject.AddComponent<LocalizationItem> ();
		lv.SkillPoint.key = "Text_SkillPoint";
		lv.AtkPoint = Kit.Label ("AtkPoint", Kit.Button ("Button_SkillAttack", up, lv.Click_Attack).transform);
		lv.HPPoint = Kit.Label ("HPPoint", Kit.Button ("Button_SkillHP", up, lv.Click_HP).transform);
		lv.DashGaugePoint = Kit.Label ("DashGaugePoint", Kit.Button ("Button_SkillDashGauge", up, lv.Click_DashGauge).transform);
		lv.AttackDelayPoint = Kit.Label ("AttackDelayPoint", Kit.Button ("Button_SkillAttackDelay", up, lv.Click_AttackDelay).transform);
		return lv;
	}

	static Result_Panel ResultPanel (Transform parent)
	{
		Result_Panel result = Kit.Ui ("Result_Panel", parent, false).AddComponent<Result_Panel> ();
		Transform r = result.transform;
		result.Text_Score = Kit.Label ("Text_Score", r);
		result.Text_Kill = Kit.Label ("Text_Kill", r);
		result.Text_RewardGold = Kit.Label ("Text_RewardGold", r);
		result.OnNetwork_ForMulti = Kit.Ui ("OnNetwork_ForMulti", r, false);
		result.Button_Retry = Kit.Button ("Button_Retry", r, result.Click_Retry, false).gameObject;
		Kit.Button ("Button_Main", r, result.Click_Main);
		Kit.Button ("Button_ResultRate", r, result.Click_Rate);
		Kit.Button ("Button_EditNickName", r, result.Click_EditNickName);
		Kit.Button ("Button_DiamondAds", result.OnNetwork_ForMulti.transform, result.Click_ButtonDiamondAds);
		Kit.Button ("Button_DiamondBonus", result.OnNetwork_ForMulti.transform, result.Click_ButtonDiamondBonus);
		return result;
	}

	/// <summary>The rating prompt: five stars (one radio image each) and OK.</summary>
	static void RateFirst (Transform parent)
	{
		Result_Comment_1_Panel rate = Kit.Ui ("Result_Comment_1_Panel", parent, false).AddComponent<Result_Comment_1_Panel> ();
		Transform r = rate.transform;
		rate.radioImgs = new GameObject [5];
		var clicks = new UnityAction [] { rate.Click_Rate_1, rate.Click_Rate_2, rate.Click_Rate_3, rate.Click_Rate_4, rate.Click_Rate_5 };
		for (int i = 0; i < 5; i++) {
			Button star = Kit.Button ("Button_Rate_" + (i + 1), r, clicks [i]);
			rate.radioImgs [i] = Kit.Add<Image> ("Radio", star.transform).gameObject;
		}
		Kit.Button ("Button_RateOK", r, rate.Click_OK);
	}
}
