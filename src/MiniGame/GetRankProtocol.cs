using System;
using System.Collections.Generic;
using UnityEngine;

// In the global namespace: Main_Rank_Panel names these types without a using of MiniGame.

#region <<GetRank>>
//------------------------------------------
// GetRank
// - Method  : Request
//------------------------------------------

public class Protocol_GetRank : MonoBehaviour {

    //--------------------------------
    // GetRank - protocol listener
	public static System.Action<DefineType.ResponseCode, string> Callback = null;

	/// <summary>
	/// Asks for the top of the ranking and this player's own place in it.
	/// </summary>
	public static void Request(System.Action<DefineType.ResponseCode, string> callback)
    {
		Callback = callback;

		NetworkData nd = new NetworkData();
		nd.ProtocolName = "Protocol_GetRank";

		Protocol_Request_Root tpr = new Protocol_Request_Root();
		tpr.ProtocolType = DefineType.Protocol.GetRank_v2;

		REQ_GetRank req = new REQ_GetRank();

		req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

        req.Platform = Application.platform.ToString();
		req.AppID = (int)StaticSet.Instance.AppID;
		req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();

		tpr.JSONProtocol = JsonUtility.ToJson (req);
		nd.JSONString = JsonUtility.ToJson (tpr);

		NetworkManager.Instance.IsSendProtocol = true;

        // A rank request already waiting in the queue is sent again instead of queueing a
        // second one.
        if(NetworkDataQueue.Instance.Exsist(nd.ProtocolName)) {
			NetworkManager.Instance.Start_HTTPRequest ();
		} else {
			NetworkManager.Instance.Request(nd);
		}
	}

	public static void Response(DefineType.ResponseCode rCode, string rDataStr)
    {
		if (Callback != null) {
			Callback (rCode, rDataStr);
		}
	}
}

[UnityEngine.SerializeField]
public class REQ_GetRank {

    public int AppID;
    public string DeviceID;
    public string Platform;
    public int UniqueID;
}

[UnityEngine.SerializeField]
public class RES_GetRank {

    /// <summary>
    /// MyRank is null while this player has no score on the server.
    /// </summary>
    public RES_GetRank_Item MyRank;
    public List<RES_GetRank_Item> TopRankList;
}

[UnityEngine.SerializeField]
public class RES_GetRank_Item {

    public int Rank;
    public string NickName;
    public int BestScore;
}
#endregion
