// Stand-in for the Google Universal Analytics plug-in: one shared tracker whose event hits are
// logged instead of sent.
using UnityEngine;

public class GoogleUniversalAnalytics
{
	static GoogleUniversalAnalytics instance;

	public static GoogleUniversalAnalytics Instance
	{
		get { return instance ?? (instance = new GoogleUniversalAnalytics ()); }
	}

	/// <summary>An event hit; a null label and a negative value are left out, as the tracker does.</summary>
	public void sendEventHit (string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		string hit = "category=" + eventCategory + ", action=" + eventAction;
		if (eventLabel != null) hit += ", label=" + eventLabel;
		if (eventValue >= 0) hit += ", value=" + eventValue;
		Debug.Log ("GoogleUniversalAnalytics.sendEventHit: " + hit);
	}
}
