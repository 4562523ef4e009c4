/*
 * Keeps a persistent first-in, first-out queue of network records in an Easy Save file, one record
 * per integer tag. Two PlayerPrefs counters track where the next record is written and where the
 * next one is read. Get reads without consuming, so callers call Next after handling a record.
 */
using UnityEngine;


public class NetworkDataQueue : Singleton<NetworkDataQueue> {
	protected NetworkDataQueue () {}

	private const string securityKeyWord = "&encrypt=true&password=YOUR_QUEUE_PASSWORD";

	public void Put ( NetworkData item )
	{
		ES2.Save ( item, "x12iG.es?tag=" + GetSavePoint () + securityKeyWord );
		AddSavePoint ();
	}

	public NetworkData Get ()
	{
		NetworkData nd = null;

		if ( ES2.Exists ( "x12iG.es?tag=" + GetLoadPoint () ) ) {
			nd = ES2.Load <NetworkData> ( "x12iG.es?tag=" + GetLoadPoint () + securityKeyWord );
		}

		return nd;
	}

	/// <summary>
	/// Overwrites the current slot with empty strings rather than deleting it, then advances the
	/// read counter.
	/// </summary>
	public void Next ()
	{
		NetworkData nd = new NetworkData ();
		nd.ProtocolName = string.Empty;
		nd.JSONString = string.Empty;

		ES2.Save ( nd, "x12iG.es?tag=" + GetLoadPoint () + securityKeyWord );
		AddLoadPoint ();

	}

	/// <summary>
	/// Scans forward from the read counter until it finds the name, an empty slot or a missing tag.
	/// With slots 2="A" and 3="B" and nothing at 4, searching for "B" returns true, while "C" stops
	/// at 4 and returns false.
	/// </summary>
	public bool Exsist ( string protocolName )
	{
		bool isExsist = false;

		NetworkData nd = null;

		int index = GetLoadPoint ();
		do {

			nd = null;

			if ( ES2.Exists ( "x12iG.es?tag=" + index ) ) {
				nd = ES2.Load <NetworkData> ( "x12iG.es?tag=" + index + securityKeyWord );

				if ( nd.ProtocolName.Equals ( protocolName ) ) {
					isExsist = true;
					break;
				} else if ( nd.ProtocolName.Equals ( string.Empty ) ) {

					nd = null;
					break;
				}
			}

			index++;

		} while ( nd != null );

		return isExsist;
	}

	int GetSavePoint ()
	{
		int point = PlayerPrefs.GetInt ( "NDQ_SavePoint", 0 );

		return point;
	}

	void AddSavePoint ()
	{
		PlayerPrefs.SetInt ( "NDQ_SavePoint", GetSavePoint () + 1 );
	}

	int GetLoadPoint ()
	{
		int point = PlayerPrefs.GetInt ( "NDQ_LoadPoint", 0 );
		
		return point;
	}

	void AddLoadPoint ()
	{
		PlayerPrefs.SetInt ( "NDQ_LoadPoint", GetLoadPoint () + 1 );
	}

}
