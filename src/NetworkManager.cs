using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;


/// <summary>
/// Sends the queued protocol requests to the game server over HTTP, one at a time and in queue
/// order. A reply goes to the static Response of the class named by the request's ProtocolName,
/// then the queue moves on. When the server can't be reached the request stays at the head of the
/// queue and NetworkLost is shown until Start_HTTPRequest sends it again.
/// </summary>
public class NetworkManager : Singleton<NetworkManager> {
	protected NetworkManager () {}

	/// <summary>
	/// The game server's address, which every request is posted to. Set by whoever starts the game
	/// (the host reads it from its settings). Static, because the instance is made on first use
	/// and may be replaced when a scene loads.
	/// </summary>
	public static string ServerURL = string.Empty;

	/// <summary>
	/// Shown when the server can't be reached; the scene gives it (Main_NetworkError_Panel hides
	/// it again when its button sends once more).
	/// </summary>
	public GameObject NetworkLost;

	/// <summary>
	/// Set by the protocols when they ask for a send; cleared once the queue is empty.
	/// </summary>
	public bool IsSendProtocol = false;

	private bool isSending = false;
	private bool isLoadingViewKept = false;

	/// <summary>
	/// True while a request is under way. MGSceneManager asks this when a scene has loaded and
	/// keeps its loading view up while it is true; that is remembered here, so the loading view is
	/// let go once the queue is empty.
	/// </summary>
	public bool IsNetwork
	{
		get {
			if ( isSending ) {
				isLoadingViewKept = true;
			}
			return isSending;
		}
	}

	void Start ()
	{
		// Requests left in the queue (by an earlier run, or by an instance a scene load destroyed)
		// go out now.
		Start_HTTPRequest ();
	}

	public void Request ( NetworkData nd )
	{
		NetworkDataQueue.Instance.Put ( nd );

		Start_HTTPRequest ();
	}

	/// <summary>
	/// Sends the head of the queue, unless a request is already under way or nothing is queued.
	/// </summary>
	public void Start_HTTPRequest ()
	{
		if ( isSending ) {
			return;
		}

		NetworkData nd = NetworkDataQueue.Instance.Get ();

		if ( nd == null || string.IsNullOrEmpty ( nd.ProtocolName ) ) {
			QueueEmpty ();
			return;
		}

		isSending = true;
		StartCoroutine ( HTTPRequest ( nd ) );
	}

	IEnumerator HTTPRequest ( NetworkData nd )
	{
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers [ "Content-Type" ] = "application/json";

		WWW www = new WWW ( ServerURL, Encoding.UTF8.GetBytes ( nd.JSONString ), headers );

		yield return www;

		Protocol_Response_Root root = null;
		string error = www.error;

		if ( string.IsNullOrEmpty ( error ) ) {
			try {
				root = JsonUtility.FromJson<Protocol_Response_Root> ( www.text );
			} catch ( Exception e ) {
				error = "unreadable reply: " + e.Message;
			}

			if ( root == null && string.IsNullOrEmpty ( error ) ) {
				error = "empty reply";
			}
		}

		www.Dispose ();

		if ( ! string.IsNullOrEmpty ( error ) ) {
			// The request stays at the head of the queue until Start_HTTPRequest sends it again.
			Debug.LogWarning ( "NetworkManager: " + nd.ProtocolName + " not delivered (" + error + ")" );

			isSending = false;

			if ( NetworkLost != null ) {
				NetworkLost.SetActive ( true );
			}

			yield break;
		}

		Deliver ( nd.ProtocolName, root.rCode, root.JSONProtocol );

		NetworkDataQueue.Instance.Next ();
		isSending = false;

		// Requests that came in meanwhile (also from the Response just called) go out next.
		Start_HTTPRequest ();
	}

	/// <summary>
	/// Calls the static Response(rCode, json) of the protocol class of that name, looked up in the
	/// game's own code (global namespace or MiniGame).
	/// </summary>
	void Deliver ( string protocolName, DefineType.ResponseCode rCode, string json )
	{
		Assembly game = typeof ( NetworkManager ).Assembly;
		Type protocol = game.GetType ( protocolName ) ?? game.GetType ( "MiniGame." + protocolName );

		MethodInfo response = null;
		if ( protocol != null ) {
			response = protocol.GetMethod ( "Response", BindingFlags.Public | BindingFlags.Static, null,
			                                new Type[] { typeof ( DefineType.ResponseCode ), typeof ( string ) }, null );
		}

		if ( response == null ) {
			Debug.LogError ( "NetworkManager: no protocol class with a Response for " + protocolName );
			return;
		}

		// A failing callback is logged and the queue still moves on, so one bad reply can't hold
		// back the requests behind it.
		try {
			response.Invoke ( null, new object[] { rCode, json } );
		} catch ( TargetInvocationException e ) {
			Debug.LogException ( e.InnerException ?? e );
		}
	}

	void QueueEmpty ()
	{
		IsSendProtocol = false;

		if ( isLoadingViewKept ) {
			isLoadingViewKept = false;

			MGSceneManager sceneManager = (MGSceneManager) FindObjectOfType ( typeof ( MGSceneManager ) );
			if ( sceneManager != null ) {
				sceneManager.SetLoadingView ( false );
			}
		}
	}
}
