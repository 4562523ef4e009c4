/*
 * Runs Unity Ads rewarded video for the app. Start initializes the SDK with test mode off, using a
 * game id chosen by AppID; an AppID not listed is never initialized. ShowRewardedVideo shows the
 * rewardedVideo placement when it is ready and returns false otherwise. Only a finished view calls
 * AdsMediation.OnCompleteRewardedVideo, which grants the reward.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : Singleton<UnityAdsManager>
{
	protected UnityAdsManager (){}

	public void Start ()
	{
		if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_02_Android) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_01", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_02_iOS) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_02", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_03_Android) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_03", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_04_Android) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_04", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_04_iOS) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_05", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_06_Android) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_06", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_08_Android) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_07", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_08_iOS) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_08", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_Android) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_09", false);
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_iOS) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID_09", false);
		}
	}

	/** is ready */
	/** RewardedVideo , APP_PLACEMENT_NAME */
	public bool IsAvailable ()
	{
		bool sReturn;

		// This placement name must match the one used in ShowRewardedVideo. AdsMediation uses this
		// check as its only rewarded video availability test.
		sReturn = Advertisement.IsReady ("rewardedVideo");

		return sReturn;
	}

	/** show */
	public bool ShowRewardedVideo ()
	{
		// Returns true as soon as the show starts; the outcome arrives later in HandleShowResult.
		bool sReturn = true;

		if (IsAvailable ()) {
			Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
		} else {
			sReturn = false;
		}

		return sReturn;
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			AdsMediation.Instance.OnCompleteRewardedVideo ();
			break;
		// Skipped and failed views give no reward and change no state.
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}
}
