// Stand-in for Photon PUN's PhotonNetwork: one loopback room inside this process, of which this
// client is the only player and the master. Connecting (or offline mode) succeeds a frame later; a
// random join fails online while no room is open (the only room would be this client's own) and
// joins an offline room in offline mode; CreateRoom opens and joins a room; leaving or disconnecting
// removes the networked objects. Instantiate clones a prefab from Resources and gives its views fresh
// ids. Callbacks go by name to every behaviour (UnityEngine.EngineHost.SendToAll) on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	enum State { Disconnected, Connecting, OnMaster, Joining, Joined }

	static State state;
	static bool offline;
	static Room current;
	static int lastViewId;
	static readonly PhotonPlayer local = new PhotonPlayer ();
	static readonly NetworkingPeer peer = new NetworkingPeer ();
	static readonly List<Action> pending = new List<Action> ();
	static readonly List<GameObject> instantiated = new List<GameObject> ();

	static PhotonNetwork ()
	{
		EngineHost.OnFrame += RunPending;
		EngineHost.OnReset += ResetLoopback;
	}

	public static bool autoJoinLobby { get; set; } = true;

	public static bool autoCleanUpPlayerObjects { get; set; } = true;

	public static int sendRate { get; set; } = 20;

	public static int sendRateOnSerialize { get; set; } = 10;

	public static NetworkingPeer networkingPeer { get { return peer; } }

	public static bool connected { get { return offline || state >= State.OnMaster; } }

	public static bool inRoom { get { return current != null; } }

	public static Room room { get { return current; } }

	public static PhotonPlayer player { get { return local; } }

	public static PhotonPlayer [] playerList { get { return current != null ? new [] { local } : new PhotonPlayer [0]; } }

	/// <summary>This client is alone in its room, so it is the master there and in offline mode.</summary>
	public static bool isMasterClient { get { return offline || current != null; } }

	public static bool offlineMode
	{
		get { return offline; }
		set {
			if (value == offline) return;
			if (value) {
				if (state != State.Disconnected) {
					Debug.LogError ("PhotonNetwork: can't start offline mode while connected.");
					return;
				}
				offline = true;
				state = State.Connecting;
				Later (() => {
					if (!offline || state != State.Connecting) return;
					state = State.OnMaster;
					Send ("OnConnectedToMaster");
				});
			} else {
				bool wasInRoom = current != null;
				LeaveNow ();
				offline = false;
				state = State.Disconnected;
				if (wasInRoom) Later (() => Send ("OnLeftRoom"));
			}
		}
	}

	public static bool ConnectUsingSettings (string gameVersion)
	{
		if (offline) {
			Debug.LogWarning ("PhotonNetwork.ConnectUsingSettings: offline mode is on; not connecting.");
			return false;
		}
		if (state != State.Disconnected) {
			Debug.LogWarning ("PhotonNetwork.ConnectUsingSettings: can only connect while disconnected.");
			return false;
		}
		state = State.Connecting;
		Later (() => {
			if (offline || state != State.Connecting) return;
			state = State.OnMaster;
			Send (autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
		});
		return true;
	}

	public static bool JoinRandomRoom ()
	{
		if (state != State.OnMaster) {
			Debug.LogError ("PhotonNetwork.JoinRandomRoom: not connected to the master server, or in or joining a room.");
			return false;
		}
		state = State.Joining;
		Later (() => {
			if (state != State.Joining) return;
			if (offline) {
				Enter ("offline room", 0);
				return;
			}
			// The process holds no room but the one this client is in, so none is open to join.
			state = State.OnMaster;
			object [] codeAndMsg = { (short)32760, "No match found" };
			Send ("OnPhotonRandomJoinFailed", new object [] { codeAndMsg });
		});
		return true;
	}

	public static bool CreateRoom (string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (state != State.OnMaster) {
			Debug.LogError ("PhotonNetwork.CreateRoom: not connected to the master server, or in or joining a room.");
			return false;
		}
		state = State.Joining;
		string name = roomName ?? Guid.NewGuid ().ToString ();
		byte maxPlayers = roomOptions != null ? roomOptions.MaxPlayers : (byte)0;
		Later (() => {
			if (state == State.Joining) Enter (name, maxPlayers);
		});
		return true;
	}

	static void Enter (string name, byte maxPlayers)
	{
		current = new Room (name, maxPlayers);
		local.ID = 1;
		state = State.Joined;
		Send ("OnCreatedRoom");
		Send ("OnJoinedRoom");
	}

	public static bool LeaveRoom ()
	{
		if (current == null) {
			Debug.LogWarning ("PhotonNetwork.LeaveRoom: not in a room.");
			return false;
		}
		LeaveNow ();
		state = State.OnMaster;
		Later (() => Send ("OnLeftRoom"));
		return true;
	}

	public static void Disconnect ()
	{
		if (!offline && state == State.Disconnected) return;
		bool wasInRoom = current != null;
		LeaveNow ();
		offline = false;
		state = State.Disconnected;
		Later (() => {
			if (wasInRoom) Send ("OnLeftRoom");
			Send ("OnDisconnectedFromPhoton");
		});
	}

	static void LeaveNow ()
	{
		if (current == null) return;
		if (autoCleanUpPlayerObjects) DestroyInstantiated ();
		current = null;
		local.ID = -1;
	}

	/// <summary>The only player is this client, which is already the master.</summary>
	public static bool SetMasterClient (PhotonPlayer masterClientPlayer)
	{
		return current != null && masterClientPlayer == local;
	}

	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, byte group, object [] data)
	{
		if (current == null) {
			Debug.LogError ("PhotonNetwork.Instantiate " + prefabName + ": the client should be in a room.");
			return null;
		}
		return Spawn (prefabName, position, rotation, data, local.ID);
	}

	public static GameObject InstantiateSceneObject (string prefabName, Vector3 position, Quaternion rotation, byte group, object [] data)
	{
		if (current == null || !isMasterClient) {
			Debug.LogError ("PhotonNetwork.InstantiateSceneObject " + prefabName + ": only the master client in a room may do that.");
			return null;
		}
		return Spawn (prefabName, position, rotation, data, 0);
	}

	/// <summary>Clones the prefab with its views' ids, owner and data already set, as Awake would see them,
	/// then calls OnPhotonInstantiate on the clone's behaviours.</summary>
	static GameObject Spawn (string prefabName, Vector3 position, Quaternion rotation, object [] data, int owner)
	{
		var prefab = Resources.Load (prefabName) as GameObject;
		if (prefab == null) {
			Debug.LogError ("PhotonNetwork: failed to instantiate prefab " + prefabName + ": no such prefab in Resources.");
			return null;
		}
		PhotonView [] views = prefab.GetComponentsInChildren<PhotonView> (true);
		if (views.Length == 0) {
			Debug.LogError ("PhotonNetwork: failed to instantiate prefab " + prefabName + ": it has no PhotonView.");
			return null;
		}
		var saved = new PhotonView.Fields [views.Length];
		GameObject go;
		try {
			int first = 0;
			for (int i = 0; i < views.Length; i++) {
				saved [i] = views [i].Save ();
				int id = AllocateViewId ();
				if (i == 0) first = id;
				views [i].Restore (new PhotonView.Fields { viewId = id, ownerId = owner, instantiationId = first, data = data });
			}
			go = UnityEngine.Object.Instantiate (prefab, position, rotation);
		} finally {
			for (int i = 0; i < views.Length; i++) views [i].Restore (saved [i]);
		}
		instantiated.RemoveAll (g => g == null);
		instantiated.Add (go);
		var info = new PhotonMessageInfo (local, Time.time, go.GetComponent<PhotonView> ());
		foreach (UnityEngine.MonoBehaviour m in go.GetComponents<UnityEngine.MonoBehaviour> ())
			EngineHost.Call (m, "OnPhotonInstantiate", info);
		return go;
	}

	internal static int AllocateViewId () { return ++lastViewId; }

	/// <summary>This client is master of the only room, so it may remove any networked object.</summary>
	public static void Destroy (GameObject targetGo)
	{
		if (targetGo == null) return;
		PhotonView view = targetGo.GetComponent<PhotonView> ();
		if (view == null || view.instantiationId <= 0) {
			Debug.LogError ("PhotonNetwork.Destroy " + targetGo.name + ": it was not made by PhotonNetwork.Instantiate.");
			return;
		}
		instantiated.Remove (targetGo);
		UnityEngine.Object.Destroy (targetGo);
	}

	public static void DestroyAll ()
	{
		if (!isMasterClient) {
			Debug.LogError ("PhotonNetwork.DestroyAll: only the master client may call this.");
			return;
		}
		DestroyInstantiated ();
	}

	static void DestroyInstantiated ()
	{
		foreach (GameObject go in instantiated.ToArray ()) if (go != null) UnityEngine.Object.Destroy (go);
		instantiated.Clear ();
	}

	static void Send (string callback, params object [] args) { EngineHost.SendToAll (callback, args); }

	static void Later (Action action) { pending.Add (action); }

	static void RunPending ()
	{
		Action [] due = pending.ToArray ();
		pending.Clear ();
		foreach (Action a in due) a ();
	}

	/// <summary>When the engine resets: disconnected, no room, nothing pending.</summary>
	static void ResetLoopback ()
	{
		pending.Clear ();
		instantiated.Clear ();
		current = null;
		state = State.Disconnected;
		offline = false;
		local.ID = -1;
		lastViewId = 0;
		autoJoinLobby = true;
		autoCleanUpPlayerObjects = true;
		sendRate = 20;
		sendRateOnSerialize = 10;
	}
}
