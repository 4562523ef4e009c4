using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame
{
    #region <<GetGhostPlay>>
    //------------------------------------------
    // GetGhostPlay
    // - Method  : Request
    //------------------------------------------

	public class Protocol_GetGhostPlay : MonoBehaviour {

        //--------------------------------
        // GetGhostPlay - protocol listener
		public static System.Action<DefineType.ResponseCode, string> Callback = null;

		/// <summary>
		/// Asks for up to count nicknames of other players whose best score lies from minScore to
		/// maxScore; a maxScore of 0 sets no upper bound.
		/// </summary>
		public static void Request(System.Action<DefineType.ResponseCode, string> callback, int minScore, int maxScore, int count)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_GetGhostPlay";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.GetGhostPlay_v1;

			REQ_GetGhostPlay req = new REQ_GetGhostPlay();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
            req.MinScore = minScore;
            req.MaxScore = maxScore;
            req.Count = count;

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

            // A request already waiting in the queue is sent again instead of queueing a second
            // one.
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
	public class REQ_GetGhostPlay {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;

        public int MinScore;
        public int MaxScore;
        public int Count;
    }

	[UnityEngine.SerializeField]
	public class RES_GetGhostPlay {

        /// <summary>
        /// Other players' nicknames, used as the names of the match's AI players.
        /// </summary>
        public List<string> NickNameList;
    }
    #endregion

}
