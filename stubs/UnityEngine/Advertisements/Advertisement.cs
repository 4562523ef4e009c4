// Stand-in for Unity Ads (UnityEngine.Advertisements): logs what it was asked. Once initialised,
// every placement's video is ready, and showing one reports ShowResult.Finished to its callback at
// once (nothing plays). Before that nothing is ready and Show reports Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize (string gameId, bool testMode)
		{
			Debug.Log ("Advertisement.Initialize: " + gameId + (testMode ? " (test mode)" : ""));
			isInitialized = true;
		}

		public static bool IsReady (string placementId) { return isInitialized; }

		public static void Show (string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady (placementId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log ("Advertisement.Show: " + placementId + " -> " + result);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback (result);
		}
	}
}
