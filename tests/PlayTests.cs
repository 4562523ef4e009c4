using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A match played through the typed commands, its results and the rating
/// prompt; and the rules they rest on, on the characters and mobs of a running match.
/// </summary>
public class PlayTests : GameTest
{
	static GameCharacter [] AIs { get { return Play.AIPlayerPos.GetComponentsInChildren<GameCharacter> (); } }

	/// <summary>A start button, the two seconds the match takes to begin, then SitOut.</summary>
	void StartMatch (string button)
	{
		Do ("click " + button);
		Do ("wait 2");
		SitOut ();
	}

	/// <summary>
	/// So that what follows does not hang on chance, the AI players stop and stand aside in a corner,
	/// and nothing is topped up.
	/// </summary>
	static void SitOut ()
	{
		Play.masterClientManager.CheckObjects_Stop ();
		foreach (GameCharacter ai in AIs) {
			ai.user_AIAgent.StopAI ();
			ai.gameCharacter_AttackManager.SetTarget (null);
			ai.transform.position = new Vector3 (-45f, 1f, -45f);
		}
	}

	/// <summary>The player, holding that many stars, leaves through the exit button once its guard is over.</summary>
	void Leave (int stars)
	{
		for (int i = 0; i < stars; i++) Player.gameCharacterStatusInfo.AddStarPoint ();
		Do ("wait 3");
		Do ("click ExitButton");
	}

	/// <summary>An online match that ends with that many stars; returns the screen of its results.</summary>
	string Online (int stars)
	{
		StartMatch ("Button_Start_Online");
		Leave (stars);
		Do ("wait 3.5");
		return Do ("screen");
	}

	/// <summary>
	/// Puts the player that far from one of the things, where it is farthest out of sight of the
	/// other mobs; returns that thing.
	/// </summary>
	static T Beside<T> (float distance, params T [] things) where T : Component
	{
		Func<T, Vector3, float> room = (thing, p) => Play.ZombiePos.GetComponentsInChildren<Mob> ()
			.Where (m => m.transform != thing.transform).Min (m => Vector3.Distance (m.transform.position, p) - 2.5f * m.View_Range);
		var best = things.SelectMany (t => Enumerable.Range (0, 8).Select (a => (t, p: t.transform.position + Quaternion.Euler (0f, a * 45f, 0f) * Vector3.forward * distance)))
			.OrderBy (c => -room (c.t, c.p)).First ();
		Player.transform.position = new Vector3 (best.p.x, 1f, best.p.z);
		return best.t;
	}

	/// <summary>Beside one of the mobs of that kind, with attack held.</summary>
	Mob Fight (int id, float distance)
	{
		Mob mob = Beside (distance, Play.ZombiePos.GetComponentsInChildren<Mob> ().Where (m => m.MobID == id).ToArray ());
		Do ("attack on");
		return mob;
	}

	/// <summary>Steers the player into a thing two steps away.</summary>
	void WalkInto (Transform thing)
	{
		Beside (2f, thing);
		Vector3 d = (thing.position - Player.transform.position).normalized;
		Do (FormattableString.Invariant ($"move {d.x:0.###} {d.z:0.###}"));
		Do ("wait 1");
	}

	[Fact]
	public void PlayMovesDashesShootsMobsAndLevelsUp ()
	{
		Game.Start ();
		Do ("click Button_Start_Offline");
		Do ("wait 2");
		Assert.All (AIs, ai => Assert.Equal (User_AIAgent.ActionState.Patrol, ai.user_AIAgent.CurrentActionState));
		SitOut ();

		// The character walked north from its start and stands at the north wall (its face at 49.5).
		Do ("move 0 1");
		Do ("wait 1");
		Vector3 at = Player.transform.position;
		Assert.InRange (at.z, 48f, 49.5f);
		Do ("move 0 -1");
		Do ("wait 1");
		Assert.InRange (Player.transform.position.z, at.z - 5.5f, at.z - 4f);

		// A dash runs at 9 a second on 60 stamina a second; out of stamina it over-hits for 1.5 s and
		// walks, the held button refilling 30 a second; let go, it refills to 100 and no further.
		// It dashes along the wall, away from the mobs, toward the farther side.
		float side = Player.transform.position.x > 0f ? -1f : 1f;
		Do ("move " + side + " 0");
		Do ("wait 0.5");
		DashController dash = Player.dashController;
		at = Player.transform.position;
		Do ("dash on");
		Do ("wait 1");
		Assert.InRange ((Player.transform.position.x - at.x) * side, 8.5f, 9.5f);
		Assert.InRange (dash.CurrentST, 38f, 42f);
		Do ("wait 0.7");
		Assert.Equal (DashController.DashState.OverHit, dash.CurrentDashState);
		Assert.Equal (GameCharacter.MoveState.Walk, Player.CurrentMoveState);
		float low = dash.CurrentST;
		Do ("wait 1");
		Assert.Equal (DashController.DashState.OverHit, dash.CurrentDashState);
		Assert.InRange (dash.CurrentST - low, 28f, 32f);
		Do ("dash off");
		Do ("wait 0.5");
		Assert.Equal (DashController.DashState.None, dash.CurrentDashState);
		Do ("wait 3");
		Assert.Equal (100f, dash.CurrentST);

		// Held, attack takes the mob in range as its target and shoots it down, 20 a shot; the mob turned
		// on the player and hit back, 18 less the defence of 2. Its 18 experience goes to the player.
		Do ("move 0 0");
		Mob mob = Fight (20300, 3f);
		Assert.Same (mob.gameObject, Player.TargetGO);
		Assert.True (mob.targetController.TargetIcon.activeSelf);
		Do ("wait 5.5");
		Do ("attack off");
		Assert.Equal (Mob_AIAgent.ActionState.Death, mob.mobAIAgent.CurrentActionState);
		int hp = Player.energyController.CurrentHP;
		Assert.True (hp < 100 && (100 - hp) % 16 == 0, "HP " + hp);
		Assert.Equal (18, Player.characterBalanceController.Exp);

		// A heal kit gives back 30 HP; a star point adds a star, shown over the character and on the
		// rank board.
		WalkInto (Play.HealkitPos.GetChild (0));
		Assert.Equal (Math.Min (hp + 30, 100), Player.energyController.CurrentHP);
		WalkInto (Play.StarPointPos.GetChild (0));
		string screen = Do ("screen");
		Assert.Contains ("/StatusInfo/Level \"1\"", screen);
		Assert.Contains ("GamePlayRank/Row_1/Name \"Guest1006\"", screen);
		Assert.Contains ("GamePlayRank/Row_Mine/Score \"1\"", screen);

		// Another kill passes the 22 experience of level 1: level 2, full HP and a skill point to spend.
		Fight (20000, 3f);
		Do ("wait 2");
		Do ("attack off");
		Assert.Equal (2, Player.characterBalanceController.Lv);
		Assert.Equal (100, Player.energyController.CurrentHP);
		screen = Do ("screen");
		Assert.Contains ("InGameLvUp/LvUp/SkillPoint \"SKILL POINT 1\"", screen);
		Assert.Contains ("Button_SkillAttack/AtkPoint \"0/5\"", screen);
		Do ("click Button_SkillAttack");
		Assert.Equal (24, Player.characterBalanceController.ATK_Base);
		Assert.Contains ("InGameLvUp/Exp/Lv_Value \"LV 2\"", Do ("screen"));
		Assert.DoesNotContain ("Exception", string.Join ("\n", Game.Log));
	}

	[Fact]
	public void AnAIPlayerFightsAndShotDownCountsOneKillAndDropsItsStars ()
	{
		Game.Start ();
		StartMatch ("Button_Start_Offline");
		GameCharacter ai = AIs [0];
		EnergyController energy = ai.energyController;
		string name = ai.gameCharacterStatusInfo.Name.text;
		for (int i = 0; i < 4; i++) ai.gameCharacterStatusInfo.AddStarPoint ();
		Assert.Contains ("GamePlayRank/Row_1/Name \"" + name + "\"", Do ("screen"));

		// A hit no stronger than the defence takes nothing; a mob's hit leaves the AI player 19 HP,
		// which the player's next shot of 20 does not take at once against its defence.
		Mob [] mobs = Play.ZombiePos.GetComponentsInChildren<Mob> ();
		mobs [0].Attack (ai.name, energy.DEF_Base);
		Assert.Equal (energy.MaxHP, energy.CurrentHP);
		mobs [0].Attack (ai.name, energy.MaxHP - 19 + energy.DEF_Base);
		Assert.Equal (19, energy.CurrentHP);

		// Shot down by the player (HP at 0, not below): one kill, the kill message, half its 4 stars
		// dropped, its row gone from the rank board, and 5 s later the AI player itself.
		int stars = Play.StarPointPos.childCount;
		Do ("move 0 -1");
		Do ("wait 0.5");
		Do ("move 0 0");
		ai.transform.position = Player.transform.position + Player.RotationPos.forward * 3f;
		Do ("attack on");
		Do ("wait 2");
		Do ("attack off");
		Do ("move 0 1");
		Assert.Equal (GameCharacter.State.Death, ai.CurrentState);
		Assert.Equal (0, energy.CurrentHP);
		Assert.Equal (1, (int)Player.gameCharacterStatusInfo.KillCount);
		string screen = Do ("screen");
		Assert.Contains ("GamePlayRank/KillMessage \"Guest1006 defeated " + name + "\"", screen);
		Assert.DoesNotContain ("Name \"" + name + "\"", screen);
		Assert.Equal (stars + 2, Play.StarPointPos.childCount);
		Do ("wait 5");
		Assert.True (ai == null);

		// Put by a mob, away from the player gone back to the north wall, and let go, another AI
		// player fights it.
		ai = AIs [0];
		ai.transform.position = mobs.First (m => m.MobID == 20300).transform.position + new Vector3 (2f, 0f, 0f);
		ai.user_AIAgent.StartAI ();
		Assert.True (EngineHost.RunUntil (() => mobs.Any (m => m.energyController.CurrentHP < m.energyController.MaxHP), 10f));

		// A character that goes while effects still play on it hands them back to the pool first.
		ai.gameCharacterStatusInfo.AddStarPoint ();
		ai.gameCharacterStatusInfo.AddStarPoint ();
		PhotonNetwork.Destroy (ai.gameObject);
		Assert.DoesNotContain ("Exception", Do ("wait 0.1"));
	}

	[Fact]
	public void ExperienceLevelsUpToTheLastLevelAndSkillsStopAtTheirMaximum ()
	{
		Game.Start ();
		StartMatch ("Button_Start_Offline");
		CharacterBalanceController balance = Player.characterBalanceController;
		Play.ZombiePos.GetComponentInChildren<Mob> ().Attack (Player.name, 52);

		// A level takes more than 20 + 2 x level squared experience (22, 28, 38, 52, ... 220); what
		// passes one is carried to the next, and a level-up fills HP.
		Player.gameCharacterPhotonController.AddExp (22);
		Assert.Equal (1, balance.Lv);
		Player.gameCharacterPhotonController.AddExp (40);
		Assert.Equal (new [] { 3, 12, 38, 2 }, new [] { balance.Lv, balance.Exp, balance.NextExp, balance.SkillPoint });
		Assert.Equal (100, Player.energyController.CurrentHP);
		Assert.Contains ("InGameLvUp/LvUp/SkillPoint \"SKILL POINT 2\"", Do ("screen"));

		// Level 10 is the last: no level and no point beyond it.
		Player.gameCharacterPhotonController.AddExp (2000);
		Assert.Equal (new [] { 10, 9 }, new [] { balance.Lv, balance.SkillPoint });

		// Each point raises its stat by the balance's step, up to the stat's own maximum.
		for (int i = 0; i < 6; i++) Do ("click Button_SkillHP");
		for (int i = 0; i < 2; i++) Do ("click Button_SkillDashGauge");
		Do ("click Button_SkillAttackDelay");
		string screen = Do ("screen");
		Assert.Contains ("Button_SkillHP/HPPoint \"5/5\"", screen);
		Assert.Contains ("InGameLvUp/LvUp/SkillPoint \"SKILL POINT 1\"", screen);
		Assert.Equal (200, Player.energyController.MaxHP);
		Assert.Equal (140f, Player.dashController.MaxST);
		Assert.Equal (0.7f, balance.Attack_Delay_Base, 3);
		Do ("click Button_SkillAttackDelay");
		screen = Do ("screen");
		Assert.Contains ("InGameLvUp/Exp/LvMax_Value \"MAX\"", screen);
		Assert.DoesNotContain ("Lv_Value", screen);
	}

	[Fact]
	public void AttackTargetsPlayersFirstThenTheWeakestMob ()
	{
		Game.Start ();
		StartMatch ("Button_Start_Offline");
		// Once the shield of its first 3 s is over, the player can shoot.
		Do ("wait 1.5");
		Vector3 at = new Vector3 (-40f, 1f, 40f);
		Player.transform.position = at;
		Mob [] mobs = Play.ZombiePos.GetComponentsInChildren<Mob> ();
		Mob strong = mobs.First (m => m.MobID == 20100), weak = mobs.First (m => m.MobID == 20000);
		strong.transform.position = at + new Vector3 (2f, 0f, 0f);
		weak.transform.position = at + new Vector3 (0f, 0f, -4f);

		// Of two mobs in range the one with less HP is the target, though farther, with the icon over it.
		Do ("attack on");
		Assert.Same (weak.gameObject, Player.TargetGO);
		Assert.True (weak.targetController.TargetIcon.activeSelf);
		Assert.False (strong.targetController.TargetIcon.activeSelf);

		// A player in range comes before any mob, at the next shot.
		GameCharacter ai = AIs [0];
		ai.transform.position = at + new Vector3 (-4.5f, 0f, 0f);
		Do ("wait 1");
		Assert.Same (ai.gameObject, Player.TargetGO);
		Assert.True (ai.targetController.TargetIcon.activeSelf);
		Assert.False (weak.targetController.TargetIcon.activeSelf);
	}

	[Fact]
	public void AnOnlineMatchEndsInResultsThenRetryAndMainAndOfflineTheMenu ()
	{
		Game.Start ();
		StartMatch ("Button_Start_Online");
		// Before its end the player reached level 2 and took the attack skill.
		Player.gameCharacterPhotonController.AddExp (23);
		Do ("click Button_SkillAttack");
		int stars = Play.StarPointPos.childCount;
		Leave (100);
		// Dead, it drops half its stars; 3 s later the results: 10 + 100 x 0.5 x (100 x 0.1) gold,
		// capped at 300.
		Assert.Equal (stars + 50, Play.StarPointPos.childCount);
		Do ("wait 3.5");
		string screen = Do ("screen");
		Assert.Contains ("Main/Result_Panel/Text_Score \"100\"", screen);
		Assert.Contains ("Main/Result_Panel/Text_Kill \"0\"", screen);
		Assert.Contains ("Main/Result_Panel/Text_RewardGold \"300\"", screen);
		Assert.Contains ("Main/Result_Panel/Button_Retry [button]", screen);
		Assert.Equal (1300, LocalDataManager.Instance.GetCoin ());

		// The bonus buttons: 10 gold, and a video for 200.
		Do ("click Button_DiamondBonus");
		Assert.Contains ("Advertisement.Show: rewardedVideo -> Finished", Do ("click Button_DiamondAds"));
		Assert.Contains ("Main/Main_RewardGold/Text_RewardGold \"<b>200</b>\"", Do ("screen"));
		Do ("click Button_RewardGold_OK");
		Assert.Equal (1510, LocalDataManager.Instance.GetCoin ());
		Assert.Contains ("Application.OpenURL: market://details?id=com.dorteria106.mg012", Do ("click Button_ResultRate"));

		// Edit nickname: a bad name is refused and the panel stays; a good one is registered.
		Do ("click Button_EditNickName");
		Do ("type InputField_ResultNickName bad name!");
		Do ("click Button_NickNameOK");
		Assert.Contains ("Main/Result_SetNickName_Panel/Button_NickNameOK [button]", Do ("screen"));
		Do ("type InputField_ResultNickName Hero7");
		Do ("click Button_NickNameOK");
		Assert.DoesNotContain ("Result_SetNickName_Panel", Do ("screen"));

		// Retry plays a video and starts an online match again, with the level and skills restored,
		// under the new name. Its results: 10 + 20 x 0.5 x (20 x 0.1) gold; no second retry.
		Assert.Contains ("Advertisement.Show: rewardedVideo -> Finished", Do ("click Button_Retry"));
		Do ("wait 2");
		SitOut ();
		screen = Do ("screen");
		Assert.Contains ("/StatusInfo/Name \"Hero7\"", screen);
		Assert.Contains ("InGameLvUp/Exp/Lv_Value \"LV 2\"", screen);
		Assert.Equal (24, Player.characterBalanceController.ATK_Base);
		Leave (20);
		Do ("wait 3.5");
		screen = Do ("screen");
		Assert.Contains ("Main/Result_Panel/Text_RewardGold \"30\"", screen);
		Assert.DoesNotContain ("Button_Retry", screen);

		// Main: the menu with the gold and the best score kept; the server ranks it behind three users.
		Do ("click Button_Main");
		screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Gold \"1540\"", screen);
		Assert.Contains ("Main/Main_UI/Text_Best \"BEST 100\"", screen);
		Do ("click Button_Rank");
		screen = Do ("screen");
		Assert.Contains ("ItemRank/Text_MyRank \"4\"", screen);
		Assert.Contains ("ItemRank/Text_MyScore \"100\"", screen);
		Do ("click Button_Rank_Close");

		// Offline, the match ends back in the menu, its gold and best score shown as they were.
		StartMatch ("Button_Start_Offline");
		Leave (5);
		Do ("wait 3.5");
		screen = Do ("screen");
		Assert.Contains ("Main/Main_UI/Text_Gold \"1540\"", screen);
		Assert.Contains ("Main/Main_UI/Text_Best \"BEST 100\"", screen);
		Assert.DoesNotContain ("Result_Panel", screen);
		Assert.DoesNotContain ("Exception", string.Join ("\n", Game.Log));
	}

	[Fact]
	public void TheRatingPromptFollowsANewBestOrTheTenthMatchUntilAnswered ()
	{
		Game.Start ();
		Result_Comment_1_Panel rate = Main.Instance.result_Comment_1_Panel;
		// A first best asks nothing; the next match beats it and asks, the fifth star chosen.
		Assert.DoesNotContain ("Result_Comment", Online (1));
		Do ("click Button_Main");
		string screen = Online (2);
		Assert.Contains ("Main/Result_Comment_1_Panel/Button_RateOK [button]", screen);
		Assert.Equal (new [] { false, false, false, false, true }, rate.radioImgs.Select (r => r.activeSelf));

		// A star picks its rating alone; OK keeps it, and a 4 asks for the store, which can wait.
		Do ("click Button_Rate_2");
		Do ("click Button_Rate_4");
		Assert.Equal (new [] { false, false, false, true, false }, rate.radioImgs.Select (r => r.activeSelf));
		Do ("click Button_RateOK");
		screen = Do ("screen");
		Assert.DoesNotContain ("Result_Comment_1_Panel", screen);
		Assert.Contains ("Main/Result_Comment_2_Panel/Button_RateStore [button]", screen);
		Do ("click Button_RateLater");
		Assert.DoesNotContain ("Result_Comment", Do ("screen"));

		// Rated, later bests ask nothing; the tenth match (an offline one counts too) asks for the
		// store again, which opens it.
		Do ("click Button_Main");
		StartMatch ("Button_Start_Offline");
		Leave (0);
		Do ("wait 3.5");
		for (int i = 4; i < 10; i++) {
			Assert.DoesNotContain ("Result_Comment", Online (i));
			Do ("click Button_Main");
		}
		Assert.Contains ("Main/Result_Comment_2_Panel/Button_RateStore [button]", Online (0));
		Assert.Contains ("Application.OpenURL: market://details?id=com.dorteria106.mg012", Do ("click Button_RateStore"));
		Assert.DoesNotContain ("Result_Comment", Do ("screen"));
		Assert.DoesNotContain ("Exception", string.Join ("\n", Game.Log));
	}
}
