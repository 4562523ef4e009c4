using System;
using System.Collections.Generic;
using UnityEngine;

// In the global namespace: Main_Rank_Panel names these types without a using of MiniGame.

#region <<GetHallofFame>>
//------------------------------------------
// GetHallofFame
// - Method  : Request
//------------------------------------------

public class Protocol_GetHallofFame : MonoBehaviour {

    //--------------------------------
    // GetHallofFame - protocol listener
	public static System.Action<DefineType.ResponseCode, string> Callback = null;

	/// <summary>
	/// Asks for the hall of fame: the best players of each week.
	/// </summary>
	public static void Request(System.Action<DefineType.ResponseCode, string> callback)
    {
		Callback = callback;

		NetworkData nd = new NetworkData();
		nd.ProtocolName = "Protocol_GetHallofFame";

		Protocol_Request_Root tpr = new Protocol_Request_Root();
		// The protocol's name is spelled "Frame" in DefineType.
		tpr.ProtocolType = DefineType.Protocol.GetHallofFrame_v2;

		REQ_GetHallofFame req = new REQ_GetHallofFame();

		req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

        req.Platform = Application.platform.ToString();
		req.AppID = (int)StaticSet.Instance.AppID;
		req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();

		tpr.JSONProtocol = JsonUtility.ToJson (req);
		nd.JSONString = JsonUtility.ToJson (tpr);

		NetworkManager.Instance.IsSendProtocol = true;

        // A hall of fame request already waiting in the queue is sent again instead of queueing
        // a second one.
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
public class REQ_GetHallofFame {

    public int AppID;
    public string DeviceID;
    public string Platform;
    public int UniqueID;
}

[UnityEngine.SerializeField]
public class RES_GetHallofFame {

    public List<RES_GetHallofFame_Item> HallofFameList;
}

[UnityEngine.SerializeField]
public class RES_GetHallofFame_Item {

    /// <summary>
    /// The day the record was made; the panel shows it as the record's week.
    /// </summary>
    public DateTime AchievementDate;
    public int Rank;
    public string NickName;
    public int BestScore;
    public int BestKill;
}
#endregion
