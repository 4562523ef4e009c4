using System;
using UnityEngine;

namespace MiniGame
{
    #region <<SocialLogin>>
    //------------------------------------------
    // SocialLogin
    // - Method  : Request
    //------------------------------------------

	public class Protocol_SocialLogin : MonoBehaviour {

        //--------------------------------
        // SocialLogin - protocol listener
		public static System.Action<DefineType.ResponseCode, string> Callback = null;

		/// <summary>
		/// Links the stored session (type and id) to this device's user. AlreadyUser means the
		/// server already had a user for that session.
		/// </summary>
		public static void Request(System.Action<DefineType.ResponseCode, string> callback)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_SocialLogin";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.SocialLogin_v1;

			REQ_SocialLogin req = new REQ_SocialLogin();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
            req.SessionType = Singleton<SessionManager>.Instance.GetSessionType();
            req.SessionID = Singleton<SessionManager>.Instance.GetSessionID();

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

            // A social login already waiting in the queue is sent again instead of queueing a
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
	public class REQ_SocialLogin {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;

        public string SessionType;
        public string SessionID;
    }

	[UnityEngine.SerializeField]
	public class RES_SocialLogin {

    }
    #endregion

}
