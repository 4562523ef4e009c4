/*
 * Keeps server-sent balance values as encrypted strings in the app's ES2 local file, one tag per
 * key prefixed DataBalance_, and returns null for keys never stored. SetDatas writes the version
 * under Balance_Version and then each key/value item. Awake reads that version back into
 * StaticSet. CheckDaily is separate and tracks, per type and app version, whether the UTC day has
 * changed since its last call.
 */
using UnityEngine;
using System;

public class BalanceDataManager : Singleton<BalanceDataManager>
{
	protected BalanceDataManager() {}
    
	private void Awake()
	{
        // Stays null until SetDatas has run once on this device, and then the StaticSet version is
        // left at whatever it already held.
        string version = GetData("Balance_Version");
        if (version != null) Singleton<StaticSet>.Instance.BalanceDataVersion = Convert.ToInt32(version);
    }

	private void Start()
	{

	}

	private void Update ()
	{
	
	}
    
    public bool CheckDaily(string type)
    {
        bool isNewDay = false;
        // The UTC date is stored and compared as yyyymmdd.
        int newDate = DateTime.UtcNow.Year * 10000 + DateTime.UtcNow.Month * 100 + DateTime.UtcNow.Day;
        // The key joins type and app version, so after an app update the first call reads 0 and
        // reports a new day.
        int befDate = PlayerPrefs.GetInt("CheckDaily_" + type + (string)Singleton<StaticSet>.Instance.AppVersion, 0);
        // The first call on a given UTC day stores that day and returns true; later calls on the
        // same day return false.
        if (befDate == 0 || newDate != befDate)
        {
            isNewDay = true;
            PlayerPrefs.SetInt("CheckDaily_" + type + (string)Singleton<StaticSet>.Instance.AppVersion, newDate);
        }
        return isNewDay;
    }

    // BalanceData 저장
    public void SetDatas(PData_Balance data)
    {
        if (data != null)
        {
            SetData("Balance_Version", data.BalanceDataVersion.ToString());

            foreach (PData_BalanceItem tempData in data.BalanceDataList)
            {
                SetData(tempData.KeyData, tempData.ValueData);
            }
        }
    }

    // Balance Data 가져오기
    public string GetData(string key)
    {
        string value = null;
        // Existence is checked on the plain tag, then the value is loaded with decryption.
        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=DataBalance_" + key)) value = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=DataBalance_" + key + "&encrypt=true");
        return value;
    }

    // Balance Data 저장
    public void SetData(string key, string data)
    {
        ES2.Save(data, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=DataBalance_" + key + "&encrypt=true");
    }
}
