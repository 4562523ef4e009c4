/*
 * Reports a level value to the server and relays the reply to a stored callback. Unlike the rank,
 * item and ghost-play requests, Request neither sets NetworkManager.IsSendProtocol nor checks
 * NetworkDataQueue for a pending request of the same name. It always calls NetworkManager.Request.
 */
using System;
using UnityEngine;

namespace MiniGame
{
    #region <<UpdateLevel>>
    //------------------------------------------
    // UpdateLevel
    // - Method  : Request
    //------------------------------------------

    public class Protocol_UpdateLevel : MonoBehaviour {

        //--------------------------------
        // UpdateLevel - 프로토콜 리스톤 정의
        public static System.Action<DefineType.ResponseCode, string> Callback = null;

		public static void Request(System.Action<DefineType.ResponseCode, string> callback, int level) {

			// A later Request replaces this callback even if the earlier reply has not arrived.
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_UpdateLevel";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.UpdateLevel_v1;

			REQ_UpdateLevel req = new REQ_UpdateLevel();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
            req.Level = level;

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.Request(nd);
		}

		public static void Response(DefineType.ResponseCode rCode, string rDataStr) {

			if (Callback != null) {
				Callback (rCode, rDataStr);
			}
		}
	}

	[UnityEngine.SerializeField]
	public class REQ_UpdateLevel {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;

        public int Level;

	}

	/// <summary>
	/// The reply carries only a Level field.
	/// </summary>
	[UnityEngine.SerializeField]
	public class RES_UpdateLevel {

		public int Level;
	}
    #endregion

}
