/*
 * Holds per-app build settings as anti-cheat obscured values, shared through the singleton. The
 * field initializers are defaults. Awake replaces them when AppSwitch reports either the Android
 * or the iOS ID of MiniGame_12; any other ID keeps the defaults. OpenURLStore is what the update
 * panels and the rate button open.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class StaticSet : Singleton<StaticSet>
{
    protected StaticSet ()
    {
    }
    
    public ObscuredBool IsLog = false;
    public ObscuredBool IsTest = false;

    public ObscuredString AppVersion = "0.0.1";
    public ObscuredInt AppVersionCode = 1;
    public ObscuredInt AppID = 1;

    public ObscuredInt PhotonServerVersion = 1;

    public ObscuredInt GhostPlayDataVersion = 1;

    public ObscuredString SceneName = "_MG002";
    public ObscuredString AppName = "Road Fighter 30";
    public ObscuredString GATrackingID = "UA-XXXXXXXX-1";
    public ObscuredString OpenURLStore = "itms-apps://itunes.apple.com/app/idYOUR_ID";
    public ObscuredString OpenURLStoreForShare = "itms-apps://itunes.apple.com/app/idYOUR_ID";

    public ObscuredInt BalanceDataVersion = 1;

    public ObscuredInt LocalizationDataVersion = 1;

    public ObscuredInt NoticeDataVersion = 1;

    public ObscuredInt CrossPromotionDataVersion = 1;

    public ObscuredInt RewardedCrosspromotionDataVersion = 1;

    void Awake ()
    {
        // The two branches set the same version 1.0.3 with code 103, the same scene, name,
        // tracking ID and data versions; they differ only in the store links.
        if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_Android) {
            AppVersion = "1.0.3";
            AppVersionCode = 103;
            AppID = Singleton<AppSwitch>.Instance.AppID;
            PhotonServerVersion = 1;

            SceneName = "_MG012";
            AppName = "Survival.io";
            GATrackingID = "UA-XXXXXXXX-13";
            // The Android store link uses the market scheme so the Play Store app opens; the share
            // link is a web page that any browser can show.
            OpenURLStore = "market://details?id=com.dorteria106.mg012";
            OpenURLStoreForShare = "https://play.google.com/store/apps/details?id=com.dorteria106.mg012";

            BalanceDataVersion = 1;
            LocalizationDataVersion = 1;
            NoticeDataVersion = 1;

            CrossPromotionDataVersion = 1;

            RewardedCrosspromotionDataVersion = 1;
        } else if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_iOS) {
            AppVersion = "1.0.3";
            AppVersionCode = 103;
            AppID = Singleton<AppSwitch>.Instance.AppID;
            PhotonServerVersion = 1;

            SceneName = "_MG012";
            AppName = "Survival.io";
            GATrackingID = "UA-XXXXXXXX-13";
            // On iOS the itms-apps scheme opens the App Store app directly.
            OpenURLStore = "itms-apps://itunes.apple.com/app/id1222448888";
            OpenURLStoreForShare = "https://itunes.apple.com/app/survival-io-zombie-hunter/id1222448888";

            BalanceDataVersion = 1;
            LocalizationDataVersion = 1;
            NoticeDataVersion = 1;

            CrossPromotionDataVersion = 1;

            RewardedCrosspromotionDataVersion = 1;
        }
    }
}
