/*
 * Uploads a ghost play data string together with the score and StaticSet's GhostPlayDataVersion.
 * Like the other protocol classes, Request keeps the callback in a static slot and serializes the
 * request into the JSON field of a Protocol_Request_Root. It then marks NetworkManager as sending
 * and either restarts a queued request of the same name or submits a new one. Response relays the
 * result to the stored callback.
 */
using System;
using UnityEngine;

namespace MiniGame
{
    #region <<UpdateGhostPlay>>
    //------------------------------------------
    // UpdateGhostPlay
    // - Method  : Request
    //------------------------------------------

	public class Protocol_UpdateGhostPlay : MonoBehaviour {

        //--------------------------------
        // UpdateGhostPlay - 프로토콜 리스톤 정의
        public static System.Action<DefineType.ResponseCode, string> Callback = null;

		public static void Request(System.Action<DefineType.ResponseCode, string> callback, int score, string ghostPlayData)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_UpdateGhostPlay";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.UpdateGhostPlay_v1;

			REQ_UpdateGhostPlay req = new REQ_UpdateGhostPlay();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
            req.Score = score;
            req.GhostPlayData = ghostPlayData;
            // The version comes from StaticSet at send time, not from the caller.
            req.GhostPlayDataVersion = (int)StaticSet.Instance.GhostPlayDataVersion;

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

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
    public class REQ_UpdateGhostPlay {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;

        public int Score;
        public string GhostPlayData;
        public int GhostPlayDataVersion;

    }

    /// <summary>
    /// The reply has no fields, so callers get only the response code and the raw string.
    /// </summary>
    [UnityEngine.SerializeField]
    public class RES_UpdateGhostPlay {

    }
    #endregion

}
