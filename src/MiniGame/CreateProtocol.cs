using System;
using UnityEngine;

namespace MiniGame
{
    #region <<Create>>
    //------------------------------------------
    // Create
    // - Method  : Request
    //------------------------------------------

	public class Protocol_Create : MonoBehaviour {

        //--------------------------------
        // Create - protocol listener
		public static System.Action<DefineType.ResponseCode, string> Callback = null;

		/// <summary>
		/// Asks the server for a user for this device. The reply is Success for a new user and
		/// AlreadyUser when the device has one.
		/// </summary>
		public static void Request(System.Action<DefineType.ResponseCode, string> callback)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_Create";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.Create_v1;

			REQ_Create req = new REQ_Create();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

            // A create already waiting in the queue is sent again instead of queueing a second one.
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
	public class REQ_Create {

        public int AppID;
        public string DeviceID;
        public string Platform;
    }
    #endregion

}
