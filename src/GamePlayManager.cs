/*
 * Runs the timed free-for-all round. It shows the start banner, counts down the round length read
 * from balance data on a once-per-second timer, and ends the game when time is up. It also swaps
 * the camera colour-grading texture and attaches bush effects to the local character.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;
using TMPro;
using UniRx;
using UnityEngine;
using System.Globalization;

public class GamePlayManager : MonoBehaviour
{
    public TextMeshProUGUI TimeText;

    public AmplifyColorEffect Camera_1_Effect;

    public Texture[] FiltterTextures;

    public TextMeshProUGUI ResponText;

    public TextMeshProUGUI BattleText;

    private float startSec;

    public ObscuredInt GetCoinCount = 0;

    private IDisposable Next120SecondTimer = Disposable.Empty;

    public void CameraEffect_Normal()
    {
        Camera_1_Effect.LutTexture = FiltterTextures[0];
    }

    public void CameraEffect_Dark()
    {
        Camera_1_Effect.LutTexture = FiltterTextures[1];
    }

    private void Start()
    {
        Reset();
    }

    public void Reset()
    {
    }

    public void SetCharacterEffect(int type)
    {
        // The prefab name is built from type, so 2 gives "fx_Bush_2". The effect follows the
        // character mover and is not scheduled for despawn here.
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Bush_" + type);
        effect.SetParent(GamePlay.Instance.characterMover.transform);
        effect.localPosition = Vector3.zero;
    }

    public void StartGame_120Second()
    {
        BattleText.gameObject.SetActive(true);
        BattleText.text = "대결 시작!!";
        BattleText.GetComponent<Animator>().Play("Play", -1, 0.0f);

        startSec = Time.realtimeSinceStartup;
        // The round length in seconds is parsed with the invariant culture, so a decimal point
        // reads the same under every device locale.
        var playTime = float.Parse(Singleton<BalanceDataManager>.Instance.GetData("playTimeFreeForAll"), CultureInfo.InvariantCulture);
        TimeText.text = FloatToTime(playTime);

        // Disposing the previous interval first means a restarted round never leaves two
        // countdowns running.
        Next120SecondTimer.Dispose();
        Next120SecondTimer = Disposable.Empty;
        Next120SecondTimer = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            // Elapsed time comes from realtimeSinceStartup, so it keeps counting when
            // Time.timeScale changes. Example: with playTime 120 and elapsed 3.7, the text shows
            // 120 - 3 = 117, which is "1:57".
            var elapsed = Time.realtimeSinceStartup - startSec;
            if (elapsed >= playTime)
            {
                Next120SecondTimer.Dispose();
                Next120SecondTimer = Disposable.Empty;
                Singleton<GameStartManager>.Instance.Camera_1.transform
                    .SetParent(Singleton<GameStartManager>.Instance.gamePlay_3D);
                Singleton<GameClearManager>.Instance.GameOver();
            }
            else
            {
                TimeText.text = FloatToTime(playTime - (int) elapsed);
            }
        });
    }

    public string FloatToTime(float time)
    {
        var result = string.Empty;
        // Fractions are dropped and seconds are zero-padded. Example: 125.7 becomes 125, which
        // gives "2:" plus "05", so "2:05".
        var totalSeconds = (int) time;
        result = totalSeconds / 60 + ":";
        var seconds = totalSeconds % 60;
        if (seconds > 9)
            result += seconds;
        else
            result = result + "0" + seconds;

        return result;
    }
}
