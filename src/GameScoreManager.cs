/*
 * Tracks the local round score, kill count and coin display, and turns kills into a gold reward.
 * Score and kills are obscured ints, and the code reads them through int casts.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameScoreManager : Singleton<GameScoreManager>
{
    public ObscuredInt currentScore = 0;

    public EasyFontTextMesh gameScore;

    public ObscuredInt KillCount = 0;

    public EasyFontTextMesh gameDiamond;

    private ObscuredFloat goldCalc_1;

    private ObscuredFloat goldCalc_2;

    private ObscuredFloat goldCalc_3;

    private bool isHighScore;

    protected GameScoreManager()
    {
    }

    public void SetTextDiamond()
    {
        gameDiamond.Text = GamePlay.Instance.gamePlayManager.GetCoinCount.ToString();
    }

    public void SetText()
    {
        gameScore.Text = currentScore.ToString();
    }

    public void AddScore(ObscuredInt num)
    {
        currentScore = (int) currentScore + (int) num;
        gameScore.Text = currentScore.ToString();
    }

    public void AddKill()
    {
        //인게임 씬일 때만 기록.
        if (Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay)
        {
            KillCount++;
            if (Singleton<StaticSet>.Instance.IsLog) print("AddKill = " + KillCount);
        }
    }

    public int CalcGold()
    {
        // Gold grows with the square of kills as goldCalc_1 + K·goldCalc_2·(K·goldCalc_3).
        // Example: with values 100, 2 and 0.5 and 3 kills, 100 + 3·2·1.5 = 109, which is cut to
        // maxRewardGold if it is above that.
        var gold = (int) ((float) goldCalc_1 + (int) KillCount * (float) goldCalc_2 *
                         ((int) KillCount * (float) goldCalc_3));
        var maxGold = int.Parse(Singleton<BalanceDataManager>.Instance.GetData("maxRewardGold"));
        if (gold > maxGold) gold = maxGold;

        // No kills means no gold, even when goldCalc_1 alone is positive.
        if (KillCount == 0)
            gold = 0;

        return gold;
    }

    public void AddScore()
    {
        currentScore = (int) currentScore + 1;
        gameScore.Text = currentScore.ToString();
    }

    public void ResetScore()
    {
        isHighScore = false;
        currentScore = 0;
        KillCount = 0;
    }

    private class DataGoldScore
    {
        public string[] count;
    }
}
