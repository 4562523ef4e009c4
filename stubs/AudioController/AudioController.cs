// Stand-in for the AudioController sound plug-in: plays nothing. It logs each request and remembers
// which audio items are playing: an item plays from Play until Stop.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	static readonly List<string> playing = new List<string> ();

	public static void Play (string audioID)
	{
		if (!playing.Contains (audioID)) playing.Add (audioID);
		Debug.Log ("AudioController.Play: " + audioID);
	}

	public static void Stop (string audioID)
	{
		if (playing.Remove (audioID)) Debug.Log ("AudioController.Stop: " + audioID);
	}

	public static bool IsPlaying (string audioID) { return playing.Contains (audioID); }
}
