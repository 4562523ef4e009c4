// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): banners and interstitials that
// log what they were asked. An ad that is asked to load reports loaded a frame later on the engine
// stand-in's frame loop; nothing is drawn. The scripts only request these on Android or iOS.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ("SmartBanner");

		readonly string label;

		AdSize (string label) { this.label = label; }

		public override string ToString () { return label; }
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	static class AdFrames
	{
		/// <summary>Runs the action once, on the next frame of the engine stand-in.</summary>
		internal static void NextFrame (Action action)
		{
			Action once = null;
			once = () => {
				EngineHost.OnFrame -= once;
				action ();
			};
			EngineHost.OnFrame += once;
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Debug.Log ("GoogleMobileAds: BannerView " + adUnitId + " " + adSize + " at " + position);
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("GoogleMobileAds: BannerView.LoadAd " + adUnitId);
			AdFrames.NextFrame (() => {
				if (!destroyed) OnAdLoaded?.Invoke (this, EventArgs.Empty);
			});
		}

		public void Show () { Debug.Log ("GoogleMobileAds: BannerView.Show " + adUnitId); }

		public void Hide () { Debug.Log ("GoogleMobileAds: BannerView.Hide " + adUnitId); }

		public void Destroy ()
		{
			destroyed = true;
			Debug.Log ("GoogleMobileAds: BannerView.Destroy " + adUnitId);
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
			Debug.Log ("GoogleMobileAds: InterstitialAd " + adUnitId);
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("GoogleMobileAds: InterstitialAd.LoadAd " + adUnitId);
			AdFrames.NextFrame (() => {
				if (destroyed) return;
				loaded = true;
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			});
		}

		public bool IsLoaded () { return loaded; }

		/// <summary>Shows a loaded interstitial once: it opens and is closed at once.</summary>
		public void Show ()
		{
			if (!loaded) {
				Debug.Log ("GoogleMobileAds: InterstitialAd.Show " + adUnitId + " (not loaded)");
				return;
			}
			loaded = false;
			Debug.Log ("GoogleMobileAds: InterstitialAd.Show " + adUnitId);
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}

		public void Destroy ()
		{
			destroyed = true;
			loaded = false;
			Debug.Log ("GoogleMobileAds: InterstitialAd.Destroy " + adUnitId);
		}
	}
}
