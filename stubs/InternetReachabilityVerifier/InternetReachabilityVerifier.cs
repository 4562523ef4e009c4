// Stand-in for the Internet Reachability Verifier plug-in: a component that checks whether the
// game server answers. Each check is a real HTTP GET of ServerUrl (set by the host); any HTTP
// answer counts as reached (NetVerified), no answer as Error. The check runs again every
// recheckSeconds of game time; its result is applied, and the change reported, on the frame loop.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status { PendingVerification, Error, NetVerified }

	public delegate void StatusChangedDelegate (Status newStatus);

	/// <summary>Raised on the frame loop when the status changes.</summary>
	public event StatusChangedDelegate statusChangedDelegate;

	/// <summary>The game server's address, which the host sets.</summary>
	public static string ServerUrl;

	static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (5) };

	/// <summary>Game time between two checks.</summary>
	public float recheckSeconds = 5f;

	[NonSerialized] Status current = Status.PendingVerification;
	[NonSerialized] string error = "";
	[NonSerialized] Task<string> check;
	[NonSerialized] float nextCheck;

	public Status status { get { return current; } }

	/// <summary>Why the last check failed; empty after one that reached the server.</summary>
	public string lastError { get { return error; } }

	void OnEnable ()
	{
		Verify ();
	}

	void Update ()
	{
		if (check != null && check.IsCompleted) Apply ();
		if (check == null && Time.time >= nextCheck) Verify ();
	}

	/// <summary>Starts a check now unless one is under way; the frame loop waits for it.</summary>
	public void Verify ()
	{
		if (check != null) return;
		nextCheck = Time.time + recheckSeconds;
		string url = ServerUrl;
		check = string.IsNullOrEmpty (url) ? Task.FromResult ("no server URL set") : Probe (url);
		EngineHost.Track (check);
	}

	/// <summary>Null when the server answered, else the reason it did not.</summary>
	static async Task<string> Probe (string url)
	{
		try {
			using (HttpResponseMessage reply = await client.GetAsync (url, HttpCompletionOption.ResponseHeadersRead))
				return null;
		} catch (Exception e) {
			return e.Message;
		}
	}

	void Apply ()
	{
		string failure = check.Result;
		check = null;
		error = failure ?? "";
		Status next = failure == null ? Status.NetVerified : Status.Error;
		if (next == current) return;
		current = next;
		Debug.Log ("InternetReachabilityVerifier: " + current + (failure == null ? " (" + ServerUrl + " answered)" : " (" + failure + ")"));
		statusChangedDelegate?.Invoke (current);
	}
}
