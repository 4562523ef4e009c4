using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame
{
    #region <<Login>>
    //------------------------------------------
    // Login
    // - Method  : Request
    //------------------------------------------

	public class Protocol_Login : MonoBehaviour {

        //--------------------------------
        // Login - protocol listener
		public static System.Action<DefineType.ResponseCode, string> Callback = null;

		/// <summary>
		/// Asks for this device's user; the reply also carries the server's balance, localization
		/// and cross-promotion tables. NotFindUser when the server has no user for the device.
		/// </summary>
		public static void Request(System.Action<DefineType.ResponseCode, string> callback)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_Login";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.Login_v1;

			REQ_Login req = new REQ_Login();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();

			tpr.JSONProtocol = JsonUtility.ToJson (req);
			nd.JSONString = JsonUtility.ToJson (tpr);

			NetworkManager.Instance.IsSendProtocol = true;

            // A login already waiting in the queue is sent again instead of queueing a second one.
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
	public class REQ_Login {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;
    }

	[UnityEngine.SerializeField]
	public class RES_Login {

        /// <summary>
        /// The user's id and nickname, the server's tables, and the coins and items the server
        /// keeps for the user.
        /// </summary>
        public PData_UserInfo UserInfoData;

        public PData_Balance BalanceData;
        public PData_Crosspromotion CrosspromotionData;
        public PData_Localization LocalizationData;

        public PData_GameMoney GameMoneyData;
        public List<PData_Item> ItemDataList;
    }
    #endregion

}
