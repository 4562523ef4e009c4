/*
 * Drives ad loading on a fixed schedule and routes rewarded video calls to Unity Ads. Enabling
 * starts a check that runs at once and then every 10 seconds on Android and iOS players. Each
 * check requests a banner while IsRequestBanner is false, and an AdMob interstitial while
 * IsRequestInterstitial_Admob is false and none is loaded. Disabling stops the timer and clears
 * both flags.
 */
using UnityEngine;
using System;
using UniRx;

public class AdsMediation : Singleton<AdsMediation>
{
	protected AdsMediation (){}

	[HideInInspector]
	public bool IsRequestBanner = false;

	[HideInInspector]
	public bool IsRequestInterstitial_Admob = false;

	private System.IDisposable rxIntervalDisposable = Disposable.Empty;

	/** IsAvailable_RewardedVideo */
	public bool IsIsAvailable_RewardedVideo ()
	{
		if (UnityAdsManager.Instance.IsAvailable ()) {
			return true;
		}

		return false;
	}

	/** showRewardedVideo */
	public void ShowRewardedVideo ()
	{
		UnityAdsManager.Instance.ShowRewardedVideo ();
	}

	/** onCompleteRewardedVideo */
	public void OnCompleteRewardedVideo ()
	{
		Main.Instance.adsTickManager.AddTick ();

		// An IsRetry of 1 completes the result panel's retry; any other value completes the
		// free-gold video.
		if ((int)Main.Instance.result_Panel.IsRetry == 1) {
			Main.Instance.result_Panel.Click_Retry_Complete ();
		} else {
			Main.Instance.main_FreeGold.Complete_Video ();
		}
	}

	private void AdsCheckTimer ()
	{
		AdsCheckerTimer_Run ();

		rxIntervalDisposable = Observable.Interval (TimeSpan.FromSeconds (10)).Subscribe (_ => {
			AdsCheckerTimer_Run ();
		});
	}

	private void AdsCheckerTimer_Run ()
	{
		//Check Banner
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (IsRequestBanner == false && (bool)CustomGameBalanceData.Instance.Ads_Banner == true) {
				IsRequestBanner = true;
				AdmobManager.Instance.RequestBanner ();
			}

			if (IsRequestInterstitial_Admob == false && (bool)CustomGameBalanceData.Instance.Ads_Interstitial == true) {
				if (AdmobManager.Instance.interstitial == null ||
				    AdmobManager.Instance.interstitial.IsLoaded () == false) {
					IsRequestInterstitial_Admob = true;
					AdmobManager.Instance.RequestInterstitial ();
				}
			}
		}
	}

	private void OnEnable ()
	{
		AdsCheckTimer ();
	}

	private void OnDisable ()
	{
		// Resetting to Disposable.Empty makes a repeated OnDisable harmless, and the next OnEnable
		// subscribes a fresh interval.
		rxIntervalDisposable.Dispose ();
		rxIntervalDisposable = Disposable.Empty;

		IsRequestBanner = false;
		IsRequestInterstitial_Admob = false;
	}
}
