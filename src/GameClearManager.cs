/*
 * Ends a match at most once per Reset. The first GameOver switches the timeline to its game-over
 * state, logs an analytics event, copies the player's level, experience, stat points and derived
 * stats into the result panel, and stops the master client's object checks. It then leaves Photon,
 * destroying all networked objects first in offline play. Online games record the score and show
 * the result panels. Offline games stop all sound, restart the background music and go straight to
 * the main screen.
 */
using UnityEngine;

public class GameClearManager : Singleton<GameClearManager>
{
    protected GameClearManager() { }
    public GameObject main;
    public GameObject main_Panel;
    public Result_Panel result_Panel;

    /// <summary>
    /// Set by the first GameOver call, so later calls do nothing until Reset clears it.
    /// </summary>
    public bool onlyOneGameOver;
    
    public void Reset() {
        onlyOneGameOver = false;
    }

    public void GameOver()
    {
        if(!onlyOneGameOver)
        {
            onlyOneGameOver = true;
		    Singleton<GameTimelineManager>.Instance.SetState(GameTimelineManager.State.GameClear_GameOver);
			Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("GameOver");
            // Values are read from the local player's character through GamePlay and copied into
            // fields of the panel held by Main.
            Main.Instance.result_Panel.Lv = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.Lv;
            Main.Instance.result_Panel.LvMax = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.LvMax;
            Main.Instance.result_Panel.Exp = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.Exp;
            Main.Instance.result_Panel.NextExp = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.NextExp;
            Main.Instance.result_Panel.SkillPoint = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint;
            Main.Instance.result_Panel.ATKPoint = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.ATKPoint;
            Main.Instance.result_Panel.HPPoint = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.HPPoint;
            Main.Instance.result_Panel.DashGaugePoint = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.DashGaugePoint;
            Main.Instance.result_Panel.AttackDelayPoint = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AttackDelayPoint;
			Main.Instance.result_Panel.ATK_Base = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.ATK_Base;
			Main.Instance.result_Panel.MaxHP = GamePlay.Instance.gameController.gameCharacter.energyController.MaxHP;
			Main.Instance.result_Panel.Attack_Delay_Base = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.Attack_Delay_Base;
			Main.Instance.result_Panel.MaxST = GamePlay.Instance.gameController.gameCharacter.dashController.MaxST;
            GamePlay.Instance.masterClientManager.CheckObjects_Stop();

            // DestroyAll runs only offline; the Disconnect below runs in every mode.
            if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline)
            {
                PhotonNetwork.DestroyAll();
            }
            PhotonNetwork.Disconnect();

            if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online)
            {
                // The rating prompt compares this match's score with the best kept before it.
                Singleton<GameScoreManager>.Instance.currentScore = GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint;
                Main.Instance.result_Comment_1_Panel.Show();
                result_Panel.Show();
            }
            else if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline)
            {
                Singleton<GameSoundManager>.Instance.SoundStopAll();
                Singleton<GameSoundManager>.Instance.PlayBGM();
                // Offline play skips the result screens by calling the panel's main-menu handler
                // directly.
                result_Panel.Click_Main();
            }
        }
    }
}
