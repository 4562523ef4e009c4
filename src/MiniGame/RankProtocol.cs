/*
 * Sends the player's score and kill count to the ranking server. Request keeps the callback in a
 * single static slot and nests the serialized request inside a Protocol_Request_Root whose JSON
 * becomes the network payload, then hands it to NetworkManager. Response, called when the reply
 * arrives, passes the code and the raw JSON to that callback.
 */
using System;
using UnityEngine;

namespace MiniGame
{
    #region <<UpdateRank>>
    //------------------------------------------
    // UpdateRank
    // - Method  : Request
    //------------------------------------------

	public class Protocol_UpdateRank : MonoBehaviour {

        //--------------------------------
        // UpdateRank - 프로토콜 리스톤 정의
		public static System.Action<DefineType.ResponseCode, string> Callback = null;

        public static void Request(System.Action<DefineType.ResponseCode, string> callback, int score, int kill)
        {
			// Only one callback is held, so a second Request made before the reply arrives
			// replaces the first caller's callback.
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_UpdateRank";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.UpdateRank_v2;

			REQ_UpdateRank req = new REQ_UpdateRank();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
            req.Score = score;
            req.Kill = kill;

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

            // If a request with this protocol name is already queued, the queue is restarted
            // instead of adding a duplicate.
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

	/// <summary>
	/// The fields are public, so JsonUtility.ToJson writes each of them.
	/// </summary>
	[UnityEngine.SerializeField]
	public class REQ_UpdateRank {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;

        public int Score;
        public int Kill;
    }


	[UnityEngine.SerializeField]
	public class RES_UpdateRank {

        public bool IsChange;
        public int BestScore;
        public int BestKill;

        public RES_GetRank_Item UpRank;
        public RES_GetRank_Item MeRank;
        public RES_GetRank_Item DownRank;
    }
    #endregion

}
