/*
 * Stores per-app identity values in the encrypted ES2 local file: a nickname that defaults to
 * Guest, a server-assigned unique id that defaults to 0, and a device id. GetDeviceID builds the
 * id once from the first four characters of the device's unique identifier plus the current UTC
 * tick count, saves it, and returns the saved value on later calls until Reset deletes it.
 */
using UnityEngine;

public class InstantDeviceID : Singleton<InstantDeviceID>
{
	protected InstantDeviceID(){}

    // 유저 닉네임 리턴
    public string GetNickName()
    {
        string ID = "Guest";
        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=NickName")) ID = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=NickName&encrypt=true");
        return ID;
    }

    // 유저 닉네임 Set
    public void SetNickName(string id)
    {
        ES2.Save(id, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=NickName&encrypt=true");
    }

    // 유저 Unique ID 리턴
    public int GetUniqueID()
    {
        int ID = 0;
        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=UniqueID")) ID = ES2.Load<int>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=UniqueID&encrypt=true");
        return ID;
    }

    // 유저 Unique ID Set
    public void SetUniqueID(int id)
    {
        ES2.Save(id, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=UniqueID&encrypt=true");
    }

    public string GetDeviceID()
    {
        System.DateTime d = System.DateTime.UtcNow;
        // Computed on every call but kept only when nothing is stored yet.
        string instantID = SystemInfo.deviceUniqueIdentifier.Substring(0, 4) + d.Ticks.ToString();

        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=InstantDeviceID"))
        {
            instantID = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=InstantDeviceID&encrypt=true");
        }
        else
        {
            ES2.Save(instantID, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=InstantDeviceID&encrypt=true");
        }
        return instantID;
    }

    private int getPOSIXTime()
    {
        // Seconds since the Unix epoch, truncated to int.
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }

    public void Reset()
    {
        // Only the device id is removed; the nickname and unique id stay.
        ES2.Delete("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=InstantDeviceID");
    }
}
