using System;
using UnityEngine;

namespace MiniGame
{
    #region <<RegistNickName>>
    //------------------------------------------
    // RegistNickName
    // - Method  : Request
    //------------------------------------------

	public class Protocol_RegistNickName : MonoBehaviour {

        //--------------------------------
        // RegistNickName - protocol listener
		public static System.Action<DefineType.ResponseCode, string> Callback = null;

		/// <summary>
		/// Registers the nickname for this device's user. The server answers Fail for a name it
		/// refuses, so callers store the name only on Success.
		/// </summary>
		public static void Request(System.Action<DefineType.ResponseCode, string> callback, string nickName)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_RegistNickName";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.RegistNickName_v1;

			REQ_RegistNickName req = new REQ_RegistNickName();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
            req.NickName = nickName;

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

			// Always queued, so a name typed while an earlier one waits is sent after it rather
			// than dropped.
			NetworkManager.Instance.Request(nd);
		}

		public static void Response(DefineType.ResponseCode rCode, string rDataStr)
        {
			if (Callback != null) {
				Callback (rCode, rDataStr);
			}
		}
	}

	[UnityEngine.SerializeField]
	public class REQ_RegistNickName {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;

        public string NickName;
    }

	[UnityEngine.SerializeField]
	public class RES_RegistNickName {

    }
    #endregion

}
