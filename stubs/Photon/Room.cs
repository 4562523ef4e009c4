// Stand-in for Photon PUN's room and player values: Room (open, visible, player count, custom
// properties and the turn kept in them), RoomOptions, TypedLobby, PhotonPlayer, PhotonMessageInfo,
// DisconnectCause and the peer's round trip time, which is nil on the loopback.
using System.Collections;
using UnityEngine;

public class Room
{
	readonly Hashtable properties = new Hashtable ();

	internal Room (string name, byte maxPlayers)
	{
		Name = name;
		MaxPlayers = maxPlayers;
	}

	public string Name { get; private set; }

	public byte MaxPlayers { get; private set; }

	/// <summary>This client is the room's only player.</summary>
	public int PlayerCount { get { return 1; } }

	public bool IsOpen { get; set; } = true;

	public bool IsVisible { get; set; } = true;

	public Hashtable CustomProperties { get { return properties; } }

	public void SetCustomProperties (Hashtable propertiesToSet)
	{
		foreach (DictionaryEntry e in propertiesToSet) {
			if (e.Value == null) properties.Remove (e.Key);
			else properties [e.Key] = e.Value;
		}
	}

	public override string ToString () { return "Room '" + Name + "' " + PlayerCount + "/" + MaxPlayers + (IsOpen ? " open" : " closed") + (IsVisible ? "" : " hidden"); }
}

/// <summary>The turn count kept in the room's custom properties.</summary>
public static class TurnExtensions
{
	const string TurnKey = "Turn", StartKey = "TurnStart";

	public static int GetTurn (this Room room)
	{
		object turn = room.CustomProperties [TurnKey];
		return turn is int t ? t : 0;
	}

	public static void SetTurn (this Room room, int turn, bool setStartTime)
	{
		var changed = new Hashtable { [TurnKey] = turn };
		if (setStartTime) changed [StartKey] = (double)Time.time;
		room.SetCustomProperties (changed);
	}
}

public class RoomOptions
{
	public byte MaxPlayers { get; set; }
}

public class TypedLobby { }

public class PhotonPlayer
{
	internal PhotonPlayer () { ID = -1; }

	/// <summary>-1 outside a room, the actor number (1) inside.</summary>
	public int ID { get; internal set; }

	public override string ToString () { return "#" + ID.ToString ("00") + " (local)"; }
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	internal PhotonMessageInfo (PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public enum DisconnectCause { ExceptionOnConnect, SecurityExceptionOnConnect, Exception, DisconnectByServerTimeout, DisconnectByClientTimeout, DisconnectByServerLogic, MaxCcuReached, InvalidAuthentication }

public class NetworkingPeer
{
	public int RoundTripTime { get { return 0; } }
}
