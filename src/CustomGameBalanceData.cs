/*
 * A singleton holding custom balance data objects and two ad flags. GetGameBalanceData reads four
 * keys from BalanceDataManager and applies them to Photon's send rates and the ad flags. The item,
 * level-up and dove data fields are not filled in by the code here.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CustomGameBalanceData : Singleton<CustomGameBalanceData>
{
    public CustomData_ItemSet customData_ItemSet;   // 먹이 데이터
    public CustomData_lvUpData customData_lvUpData; // 칼의 레벨업에 따른 크기 변경
    public CustomData_DoveCount doveCount;   // 첫번째 분열을 제외한, 다칸씩 차지하는 칼의 갯수 데이터들.
    public CustomData_DoveSize doveSize;     // 칼의 사이즈 설정 데이터.

    /* Arena */
    public ObscuredBool Ads_Banner = false;
    public ObscuredBool Ads_Interstitial = false;

    protected CustomGameBalanceData() { }

    public void Reset()
    {

    }

    public void GetGameBalanceData()
    {
        // int.Parse throws if the key is missing or the stored string is not an integer.
        PhotonNetwork.sendRate = int.Parse(BalanceDataManager.Instance.GetData("sendRate"));
        PhotonNetwork.sendRateOnSerialize = int.Parse(BalanceDataManager.Instance.GetData("sendRateOnSerialize"));
        // Each flag is stored as an integer: 0 becomes false and any non-zero value becomes true.
        Ads_Banner = System.Convert.ToBoolean(int.Parse(BalanceDataManager.Instance.GetData("Ads_Banner")));
        Ads_Interstitial = System.Convert.ToBoolean(int.Parse(BalanceDataManager.Instance.GetData("Ads_Interstitial")));
    }
}

public class CustomData_DoveSize
{
    public string count;
    public string sizeMeasure;
    public string maxSize;
}

public class CustomData_DoveCount
{
    public string[] count;
}

public class CustomData_lvUpData
{
    public CustomData_lvUpData_Item[] lvUpData;
}

/// <summary>
/// Judging by the field names, each entry pairs an id with a scale and the exp needed next, and the
/// values stay typed numbers.
/// </summary>
public class CustomData_lvUpData_Item
{
    public int Id;
    public float Scale;
    public int NextExp;
}

public class CustomData_ItemSet
{
    public CustomData_ItemSet_Item[] itemSet;
}

public class CustomData_ItemSet_Item
{
    public int Id;
    public int Exp;
    public string Prefab;
    public int itemChance;
}
