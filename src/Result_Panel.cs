/*
 * Drives the end-of-game result screen for online play: records the score, credits gold, reports
 * the rank and offers one ad-paid retry. Show is the entry point. It updates the retry state,
 * turns on the result panel inside Main and calls SetInfo to fill the texts and credit gold, then
 * sends the score and kills to the server. Click_Retry shows a rewarded video and
 * Click_Retry_Complete restarts an online game, with IsRetry tracking progress between them.
 */
using UnityEngine;
using UnityEngine.UI;

using JsonFx.Json;
using MiniGame;

using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;

public class Result_Panel : MonoBehaviour
{
    public Text Text_Score;
    public Text Text_Kill;
    public Text Text_RewardGold;
    public GameObject OnNetwork_ForMulti;

    public GameObject Button_Retry;

    public ObscuredInt IsRetry = 0;       // 0 : Possible, 1 : Requested, 2 : Completed, 3 : Possible - Just played once more, 4: Impossible

    public ObscuredInt Lv = 0;
    public ObscuredInt LvMax = 0;
    public ObscuredInt Exp = 0;
    public ObscuredInt NextExp = 0;

    public ObscuredInt SkillPoint = 0;

    public ObscuredInt ATKPoint = 0;
    public ObscuredInt HPPoint = 0;
    public ObscuredInt DashGaugePoint = 0;
    public ObscuredInt AttackDelayPoint = 0;

    public ObscuredInt ATK_Base = 0;
    public ObscuredInt MaxHP = 0;
    public ObscuredFloat Attack_Delay_Base = 0;
    public ObscuredFloat MaxST = 0;
    
    /// <summary>
    /// Does nothing when no rewarded video is available.
    /// </summary>
    public void Click_ButtonDiamondAds ()
    {
        Singleton<GameSoundManager>.Instance.PlayClick ();

        if (Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo ()) {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent ("ShowRewardedVideo");
            Singleton<AdsMediation>.Instance.ShowRewardedVideo ();
        }
    }

    public void Click_ButtonDiamondBonus ()
    {
        Singleton<GameSoundManager>.Instance.PlayClick ();
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent ("DiamondBonus_10");
        Singleton<LocalDataManager>.Instance.SetCoin (Singleton<LocalDataManager>.Instance.GetCoin () + 10);
    }

    public void SetInfo ()
    {
        Text_Score.text = GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint.ToString ();
        Text_Kill.text = GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.KillCount.ToString ();

        BalanceData_InGameRewardGold tBalanceData_InGameRewardGold = Singleton<CharacterBalanceDataManager>.Instance.GetinGameRewardGold ();

        // Gold is count[0] + star * count[1] * (star * count[2]), that is count[0] + count[1] *
        // count[2] * star², truncated to int. With counts 10, 0.5 and 0.2 and 20 stars: 10 + 20 *
        // 0.5 * 4 = 50. InvariantCulture keeps '.' as the decimal mark whatever the device locale.
        int tRewardGold = (int)(float.Parse (tBalanceData_InGameRewardGold.count [0], CultureInfo.InvariantCulture) + (int)GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint * float.Parse (tBalanceData_InGameRewardGold.count [1], CultureInfo.InvariantCulture) * ((int)GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint * float.Parse (tBalanceData_InGameRewardGold.count [2], CultureInfo.InvariantCulture)));

        int tMaxRewardGold = int.Parse (Singleton<BalanceDataManager>.Instance.GetData ("maxRewardGold"));

        // Capped by maxRewardGold: with a cap of 40, the 50 above becomes 40.
        if (tRewardGold > tMaxRewardGold) {
            tRewardGold = tMaxRewardGold;
        }

        Text_RewardGold.text = tRewardGold.ToString ();

        // The coin total grows on every call, so each Show credits the reward again.
        Singleton<LocalDataManager>.Instance.SetCoin (Singleton<LocalDataManager>.Instance.GetCoin () + tRewardGold);
    }

    public void Show ()
    {
        Singleton<GameSoundManager>.Instance.SoundStopAll ();
        Singleton<GameSoundManager>.Instance.PlayBGM ();

        if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online) {
            // Nothing here sets 3. Show turns 3 into 4 and hides the retry button, and turns 4
            // back into 0, which the block below then checks in the same call. States 1 and 2 pass
            // through and leave the button as it was.
            if (IsRetry == 3) {
                IsRetry = 4;
                Button_Retry.SetActive (false);
            } else if (IsRetry == 4) {
                IsRetry = 0;
            }

            if (IsRetry == 0) {
                // The retry button appears only when both the ads tick limit and the mediation
                // layer allow a rewarded video.
                if (Main.Instance.adsTickManager.IsShowAds () && Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo ()) {
                    Button_Retry.SetActive (true);
                } else {
                    Button_Retry.SetActive (false);
                }
            }

            Singleton<GameScoreManager>.Instance.currentScore = GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint;
            Singleton<LocalDataManager>.Instance.SetBestScore ((int)GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint);
            Singleton<AdmobManager>.Instance.ShowBanner ();

            Singleton<GameStartManager>.Instance.gamePlay_UI.SetActive (false);

            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_GamePlay_Score ((int)GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.StarPoint);

            Main.Instance.gameObject.SetActive (true);

            Main.Instance.BackPanel.SetActive (false);
            Main.Instance.Main_Panel.gameObject.SetActive (false);
            Main.Instance.result_Panel.gameObject.SetActive (true);

            OnNetwork_ForMulti.SetActive (true);

            // SetInfo must run before the request, because the request parses the score and kill
            // counts back from the texts SetInfo just filled.
            SetInfo ();
            if (Singleton<IRVManager>.Instance.IsConnected ()) {
                Protocol_UpdateRank.Request (Protocol_UpdateRank_Complete, int.Parse (Text_Score.text), int.Parse (Text_Kill.text));
            }
        } else if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline) {
        }
    }

    private void SetButton_NickName ()
    {
    }

    public void Protocol_UpdateRank_Complete (DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success) {
            // A malformed response is logged and swallowed.
            try {
                RES_UpdateRank rTempJsonObject = JsonReader.Deserialize<RES_UpdateRank> (rDataStr);

                if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online) {
                } else if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline) {
                }
            } catch (System.Exception e) {
                Debug.Log ("Exception = " + e.ToString ());
            }

        } else if (rCode == DefineType.ResponseCode.Fail) {
        }
    }

    public void Hide ()
    {
        this.gameObject.SetActive (false);
    }

    public void Click_Rate ()
    {
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI ("Button", "Rate");
        
        Application.OpenURL (Singleton<StaticSet>.Instance.OpenURLStore);
    }

    public void Click_Main ()
    {
        Singleton<GameSoundManager>.Instance.PlayClick ();
        // The game is reset before the interstitial, and an exception from the ad call is only
        // logged, so returning to the main screen does not depend on the ad.
        Singleton<GameStartManager>.Instance.ResetGame ();
        GamePlay.Instance.Camera_0_FSM.SetState ("Set_Camera");

        try {
            Singleton<AdmobManager>.Instance.ShowInterstitial ();
        } catch (System.Exception e) {
            Debug.Log ("Exception = " + e.ToString ());
        }
    }

    public void ReplayGame()
    {
    }

    public void Click_EditNickName ()
    {
        Singleton<GameSoundManager>.Instance.PlayClick ();

        Main.Instance.result_SetNickName_Panel.Show ();
    }

    public void Click_Retry ()
    {
        // Rechecked on click because ad availability may have changed since Show. IsRetry must
        // still be 0, so a second click while the video is pending (state 1) only hides the
        // button.
        if (Main.Instance.adsTickManager.IsShowAds () && Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo () && IsRetry == 0) {
            IsRetry = 1;
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI ("Button", "Retry");
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent ("ShowRewardedVideo");
            Singleton<AdsMediation>.Instance.ShowRewardedVideo ();
        } else {
            Button_Retry.gameObject.SetActive (false);
        }
    }

    public void Click_Retry_Complete ()
    {
        if (StaticSet.Instance.IsLog) {
            print ("Click_Retry_Complete ()");
        }

        // Show keeps state 2 unchanged and Click_Retry requires 0, so while the state stays 2 this
        // panel offers no second retry.
        IsRetry = 2;

        Button_Retry.gameObject.SetActive (false);

        Singleton<GameStartManager>.Instance.ResetGame ();
        Singleton<GameStartManager>.Instance.GameStart (GameStartManager.GameStartType.Online);
    }
}
