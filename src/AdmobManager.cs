/*
 * Wraps the Google Mobile Ads banner and interstitial for the current app. AdsMediation's timer
 * calls RequestBanner and RequestInterstitial. Each request picks an ad unit id by
 * AppSwitch.AppID, destroys the previous ad object, subscribes the event handlers and starts a
 * load. The load callbacks feed shared flags: a banner failure clears
 * AdsMediation.IsRequestBanner, an interstitial load sets IsAvailable_Interstitial, and an
 * interstitial failure or display clears both interstitial flags so the timer asks again.
 * ShowInterstitial displays an ad only after a randomly chosen number of calls, with the range
 * read from balance data.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using JsonFx.Json;

public class AdmobManager : Singleton<AdmobManager>
{
	protected AdmobManager (){}

	[HideInInspector]
	public BannerView bannerView;

	[HideInInspector]
	public InterstitialAd interstitial;

	[HideInInspector]
	public bool IsAvailable_Interstitial = false;

	/// <summary>
	/// Shape of the "Interstitial" balance entry: the inclusive range from which the number of
	/// ShowInterstitial calls between displays is drawn.
	/// </summary>
	private class DataJson_Interstitial
	{
		public int min;
		public int max;
	}

	/// <summary>
	/// Calls to ShowInterstitial since the last display. It counts every call that passes the
	/// enable check, whether or not an ad is ready.
	/// </summary>
	private int showInterstitialCount = 0;
	/// <summary>
	/// Threshold drawn from the balance range; zero means it has not been drawn yet. Only
	/// showInterstitialCount is reset after a display, so once drawn this value is kept.
	/// </summary>
	private int showInterstitialSelectCount = 0;

	private void Start ()
	{
		
	}

	/** getSuperSonicUserID */
	public string GetOfferwallUserID ()
	{
		// Builds the string as session type, id and AppID joined by underscores. A Guest session
		// with device id abc and AppID 23 gives Guest_abc_23. A session type other than Guest,
		// FacebookID or GoogleID leaves the first part empty, giving just _23.
		string sReturn = string.Empty;
	
		string _SessionType = SessionManager.Instance.GetSessionType ();
		// A missing session type is treated as a guest, so the device id is used.
		if (_SessionType == null) {
			_SessionType = "Guest";
		}
			
		if (_SessionType.Equals ("Guest")) {
			sReturn = _SessionType + "_" + InstantDeviceID.Instance.GetDeviceID ();
		} else if (_SessionType.Equals ("FacebookID") || _SessionType.Equals ("GoogleID")) {
			sReturn = _SessionType + "_" + SessionManager.Instance.GetSessionID ();		
		}

		sReturn = sReturn + "_" + AppSwitch.Instance.AppID.ToString ();

		if (StaticSet.Instance.IsLog) {
			print ("GetSuperSonicUserID() / " + sReturn);
		}

		return sReturn;
	}

	private void OnEnable ()
	{
		
	}

	void OnDisable ()
	{
		// Both ad objects are destroyed and their fields nulled, so ShowBanner, HideBanner and
		// ShowInterstitial skip them. AdsMediation, which checks for a null interstitial, will
		// then request a new one.
		if (bannerView != null) {
			bannerView.Destroy ();
			bannerView = null;
		}

		if (interstitial != null) {
			interstitial.Destroy ();
			interstitial = null;
		}
	}

	private void Update ()
	{
		
	}

	public void ShowBanner ()
	{
		// Balance data can switch banners off, and then this call does nothing.
		if ((bool)CustomGameBalanceData.Instance.Ads_Banner == false) {
			return;
		}

		if (bannerView != null) {
			bannerView.Show ();
		}
	}

	public void HideBanner ()
	{
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	public void RequestBanner ()
	{
		if (StaticSet.Instance.IsLog) {
			print ("RequestBanner()");
		}

		// Picks the ad unit id for AppSwitch.AppID. An AppID not listed below keeps the empty
		// string, and the banner is still created with it.
		string _adUnitId = string.Empty;

		if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_01_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_01";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_02_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_02";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_02_iOS) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_03";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_03_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_04";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_04_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_05";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_04_iOS) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_06";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_05_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_07";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_06_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_08";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_08_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_09";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_08_iOS) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_10";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_Android) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_11";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_iOS) {
			_adUnitId = "YOUR_BANNER_AD_UNIT_ID_12";
		}

		// Destroys any earlier bannerView before replacing it; AdsMediation calls this only
		// while IsRequestBanner is false.
		if (bannerView != null) bannerView.Destroy ();
		// Smart-sized banner anchored to the bottom of the screen.
		bannerView = new BannerView (_adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		// Handlers are attached before LoadAd so the load result is not missed.
		// HandleAdFailedToLoad clears the request flag, so the mediation timer requests again on
		// its next tick.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdLoaded += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

		bannerView.LoadAd (createAdRequest ());
	}

	public void RequestInterstitial ()
	{
		if (StaticSet.Instance.IsLog) {
			print ("RequestInterstitial()");
		}

		// Same AppID-to-id mapping as RequestBanner, using interstitial ad unit ids.
		string _adUnitId = string.Empty;

		if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_01_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_01";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_02_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_02";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_02_iOS) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_03";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_03_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_04";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_04_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_05";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_04_iOS) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_06";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_05_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_07";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_06_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_08";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_08_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_09";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_08_iOS) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_10";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_Android) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_11";
		} else if ((int)AppSwitch.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_12_iOS) {
			_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID_12";
		}

		// Destroys and replaces the previous interstitial object; the mediation timer requests only
		// when none exists or it is not loaded.
		if (interstitial != null) interstitial.Destroy ();
		interstitial = new InterstitialAd (_adUnitId);

		// HandleInterstitialLoaded and HandleInterstitialFailedToLoad drive the availability
		// flags; the other handlers only log.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		interstitial.LoadAd (createAdRequest ());
	}

	private AdRequest createAdRequest ()
	{
		// A plain request with no targeting, shared by both ad types.
		return new AdRequest.Builder ().Build ();
	}

	public void ShowInterstitial ()
	{
		// While balance data disables interstitials, the call does nothing at all, not even
		// counting.
		if ((bool)CustomGameBalanceData.Instance.Ads_Interstitial == false) {
			return;
		}
		
		showInterstitialCount++;

		// The threshold is drawn once, on first use. Random.Range with ints excludes its upper
		// bound, hence max + 1: with min 3 and max 5 it picks 3, 4 or 5.
		if (showInterstitialSelectCount == 0) {
			string _str = BalanceDataManager.Instance.GetData ("Interstitial");
			DataJson_Interstitial _jsonData = JsonReader.Deserialize<DataJson_Interstitial> (_str);
			showInterstitialSelectCount = UnityEngine.Random.Range (_jsonData.min, _jsonData.max + 1);
		}

		if (StaticSet.Instance.IsLog) {
			print ("showInterstitialCount = " + showInterstitialCount);
			print ("showInterstitialSelectCount = " + showInterstitialSelectCount);
		}

		// Example with threshold 4: calls one to three only count. The fourth shows the ad if it
		// is loaded and resets the count to 0. If the ad is not loaded, the count keeps rising, so
		// the next call that finds a loaded ad shows it at once.
		if (showInterstitialSelectCount <= showInterstitialCount) {
			if (interstitial != null && interstitial.IsLoaded ()) {
				interstitial.Show ();
				// Clearing the flags right after Show lets the mediation timer request the next
				// interstitial once this one no longer reports loaded.
				ResetAvailable_Interstitial ();
				showInterstitialCount = 0;
				FirebaseAnalyticsManager.Instance.LogEvent ("Show_Interstitial");
			} else {
				if (StaticSet.Instance.IsLog) {
					UnityEngine.MonoBehaviour.print ("Interstitial is not ready yet.");
				}
			}
		}
	}

	#region Banner callback handlers

	public void HandleAdLoaded (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleAdLoaded event received.");
		}
	}

	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleFailedToReceiveAd event received with message: " + args.Message);
		}

		// Clearing this flag is what lets AdsMediation retry. A successful load leaves it true, so
		// the banner is not requested again while the manager stays enabled.
		AdsMediation.Instance.IsRequestBanner = false;
	}

	public void HandleAdOpened (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleAdOpened event received");
		}
	}

	void HandleAdClosing (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleAdClosing event received");
		}
	}

	public void HandleAdClosed (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleAdClosed event received");
		}
	}

	public void HandleAdLeftApplication (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleAdLeftApplication event received");
		}
	}

	#endregion



	/** inter ad */
	public void ResetAvailable_Interstitial ()
	{
		// Clearing IsRequestInterstitial_Admob re-arms the mediation timer's interstitial request.
		// This runs on load failure and after a display.
		AdsMediation.Instance.IsRequestInterstitial_Admob = false;
		IsAvailable_Interstitial = false;
	}

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleInterstitialLoaded event received.");
		}

		IsAvailable_Interstitial = true;
	}

	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		}

		ResetAvailable_Interstitial ();
	}

	public void HandleInterstitialOpened (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleInterstitialOpened event received");
		}
	}

	void HandleInterstitialClosing (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleInterstitialClosing event received");
		}
	}

	public void HandleInterstitialClosed (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleInterstitialClosed event received");
		}
	}

	public void HandleInterstitialLeftApplication (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleInterstitialLeftApplication event received");
		}
	}

	#endregion




	#region RewardedVideo callback handlers

	public void HandleRewardBasedVideoLoaded (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleRewardBasedVideoLoaded event received.");
		}
	}

	public void HandleRewardBasedVideoStarted (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleRewardBasedVideoStarted event received");
		}
	}

	public void HandleRewardBasedVideoClosed (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleRewardBasedVideoClosed event received");
		}
	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		if (StaticSet.Instance.IsLog) {
			print ("HandleRewardBasedVideoRewarded event received for " + amount.ToString () + " " + type);
		}
	}

	public void HandleRewardBasedVideoLeftApplication (object sender, System.EventArgs args)
	{
		if (StaticSet.Instance.IsLog) {
			print ("HandleRewardBasedVideoLeftApplication event received");
		}
	}

	#endregion
}
