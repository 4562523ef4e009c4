/*
 * Asks the server about an app update. Request sends the app version code, app id, device id and
 * platform, without a unique id, nested as JSON inside a Protocol_Request_Root. If a request with
 * the same protocol name is already queued, nothing new is sent, but the callback is still
 * replaced, so Response reports to the newest caller. Response forwards the code and raw JSON to
 * that callback.
 */
using System;
using UnityEngine;

namespace MiniGame
{
    #region <<VersionCheck>>
    //------------------------------------------
    // VersionCheck
    // - Method : Request
    //------------------------------------------

    public class Protocol_VersionCheck : MonoBehaviour {

        //--------------------------------
        // VersionCheck - 프로토콜 리스톤 정의
        public static System.Action<DefineType.ResponseCode, string> Callback = null;

        public static void Request(System.Action<DefineType.ResponseCode, string> callback) {

            Callback = callback;

            NetworkData nd = new NetworkData();
            nd.ProtocolName = "Protocol_VersionCheck";

            Protocol_Request_Root tpr = new Protocol_Request_Root();
            tpr.ProtocolType = DefineType.Protocol.VersionCheck_v1;

            REQ_VersionCheck req = new REQ_VersionCheck();

            req.AppVersion = (int)StaticSet.Instance.AppVersionCode;
			req.AppID = (int)StaticSet.Instance.AppID;
            req.DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID();
            req.Platform = Application.platform.ToString();

            tpr.JSONProtocol = JsonUtility.ToJson(req);
            nd.JSONString = JsonUtility.ToJson(tpr);

            if (!NetworkDataQueue.Instance.Exsist(nd.ProtocolName))
            {
                NetworkManager.Instance.Request(nd);
            }
        }

        public static void Response(DefineType.ResponseCode rCode, string rDataStr) {

            if (Callback != null) {
                Callback(rCode, rDataStr);
            }
        }
    }

    [UnityEngine.SerializeField]
    public class REQ_VersionCheck {

        public int AppVersion;
        public int AppID;
        public string DeviceID;
        public string Platform;

    }

    /// <summary>
    /// The reply's fields are the IsUpdate flag, an AppVersion code and an UpdateType number.
    /// </summary>
    [UnityEngine.SerializeField]
    public class RES_VersionCheck {

        public bool IsUpdate;
        public int AppVersion;
        public int UpdateType;

    }
    #endregion

}
