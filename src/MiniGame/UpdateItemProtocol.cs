/*
 * Pushes the locally stored item list and the coin and jewel counts to the server. The caller
 * supplies only the callback. Request reads every value from LocalDataManager, wraps it as nested
 * JSON in a Protocol_Request_Root, and then either restarts a queued request with the same
 * protocol name or submits this one. Response forwards the reply to the callback stored by the
 * latest Request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame
{
    #region <<UpdateItem>>
    //------------------------------------------
    // UpdateItem
    // - Method  : Request
    //------------------------------------------

	public class Protocol_UpdateItem : MonoBehaviour {

        //--------------------------------
        // UpdateItem - 프로토콜 리스톤 정의
        public static System.Action<DefineType.ResponseCode, string> Callback = null;

		public static void Request(System.Action<DefineType.ResponseCode, string> callback)
        {
			Callback = callback;

			NetworkData nd = new NetworkData();
			nd.ProtocolName = "Protocol_UpdateItem";

			Protocol_Request_Root tpr = new Protocol_Request_Root();
			tpr.ProtocolType = DefineType.Protocol.UpdateItem_v1;

			REQ_UpdateItem req = new REQ_UpdateItem();

			req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();

            req.Platform = Application.platform.ToString();
			req.AppID = (int)StaticSet.Instance.AppID;
			req.UniqueID = Singleton<InstantDeviceID>.Instance.GetUniqueID();
			// These values are serialized to JSON a few lines below, so changes made after Request
			// returns are not sent.
			req.ItemList = Singleton<LocalDataManager>.Instance.GetItemList();

           req.gameMoney = new PData_GameMoney();
           req.gameMoney.Coin = Singleton<LocalDataManager>.Instance.GetCoin();
           req.gameMoney.Jewel = Singleton<LocalDataManager>.Instance.GetJewel();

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
    public class REQ_UpdateItem {

        public int AppID;
        public string DeviceID;
        public string Platform;
        public int UniqueID;
        public List<PData_Item> ItemList;

        public PData_GameMoney gameMoney;

        

    }

    /// <summary>
    /// Empty reply type: only the response code and the raw string reach the callback.
    /// </summary>
    [UnityEngine.SerializeField]
    public class RES_UpdateItem {

    }
    #endregion

}
