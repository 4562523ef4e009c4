/*
 * A queued record pairing a protocol name with its JSON payload. Empty strings mark a consumed
 * slot.
 */
using UnityEngine;



public class NetworkData {
	public string ProtocolName;
	public string JSONString;
}
