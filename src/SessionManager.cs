/*
 * Stores the login session type and id in the app's encrypted ES2 local file. GetSessionType
 * returns Guest and GetSessionID an empty string when nothing is stored.
 * FirebaseGoogleLoginManager writes type Google with the Play Games user id. Reset removes only
 * the type and leaves the id.
 */
using UnityEngine;

public class SessionManager : Singleton<SessionManager>
{
	protected SessionManager() { }

	void Start()
	{

	}

	void Update()
	{

	}

    // Session Type Reset
    public void Reset()
    {
        ES2.Delete("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionType&encrypt=true");
    }

    // Session Type Set
    public void SetSessionType(string sType)
    {
        ES2.Save(sType, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionType&encrypt=true");
    }

    // Session ID Set ( GPGS or Facebook )
    public void SetSessionID(string sID)
    {
        ES2.Save(sID, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionID&encrypt=true");
    }

    // Session Type 가져오기
    public string GetSessionType()
    {
        string sType = "Guest";
        // Existence is checked on the plain tag, then the value is loaded with decryption.
        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionType"))
            sType = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionType&encrypt=true");
        return sType;
    }

    // Session ID 가져오기
    public string GetSessionID()
    {
        string sID = string.Empty;
        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionID"))
            sID = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=SessionID&encrypt=true");
        return sID;
    }
}
