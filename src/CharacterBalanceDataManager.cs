/*
 * Loads game balance tables stored as JSON strings in BalanceDataManager and deserializes them
 * with JsonFx into the plain data classes further down. Each getter builds a lookup key, either
 * fixed like "MobSpawn" or built from an id like "Mob_" + mobID, then fetches the string for that
 * key. If the fetch returns null, the getter returns null. Otherwise JsonReader fills a new object
 * by matching JSON property names to field names. Nothing is cached, so every call fetches and
 * deserializes again.
 */
using JsonFx.Json;
using UnityEngine;

public class CharacterBalanceDataManager : Singleton<CharacterBalanceDataManager>
{
    /// <summary>
    /// The protected constructor stops outside code from creating this manager with new.
    /// </summary>
    protected CharacterBalanceDataManager() { }

    /* MOB */
    public MobItemSpawnData GetData_MobSpawn()
    {
        // The result starts as null, so a key with no stored data yields null and callers must
        // check for it.
        MobItemSpawnData result = null;

        string jdata = BalanceDataManager.Instance.GetData("MobSpawn");
        if (jdata != null)
        {
            result = JsonReader.Deserialize<MobItemSpawnData>(jdata);
        }

        return result;
    }

    /* MAPITEM */
    public MapItemSpawnData GetData_MapItemSpawn()
    {
        MapItemSpawnData result = null;

        string jdata = BalanceDataManager.Instance.GetData("MapItemSpawn");
        if (jdata != null)
        {
            result = JsonReader.Deserialize<MapItemSpawnData>(jdata);
        }

        return result;
    }

    public ItemBalanceData_MapItem GetData_MapItem(int mapItem)
    {
        ItemBalanceData_MapItem result = null;

        // The key joins the id to a prefix, so mapItem 3 looks up "MapItem_3".
        string jdata = BalanceDataManager.Instance.GetData("MapItem_" + mapItem);
        if (jdata != null)
        {
            result = JsonReader.Deserialize<ItemBalanceData_MapItem>(jdata);
        }

        return result;
    }

    /* MOB */
    public MobBalanceData GetData_MobBalance(int mobID)
    {
        MobBalanceData result = null;

        // For example, mobID 12 looks up "Mob_12".
        string jdata = BalanceDataManager.Instance.GetData("Mob_" + mobID);
        if (jdata != null)
        {
            result = JsonReader.Deserialize<MobBalanceData>(jdata);
        }

        return result;
    }

    /* CHARACTER */
    public CharacterBalanceData_CharacterBase GetData_CharacterBase(int characterID)
    {
        CharacterBalanceData_CharacterBase result = null;

        // For example, characterID 2 looks up "Character_2", the per-character base record.
        string jdata = BalanceDataManager.Instance.GetData("Character_" + characterID);
        if (jdata != null)
        {
            result = JsonReader.Deserialize<CharacterBalanceData_CharacterBase>(jdata);
        }

        return result;
    }

    /* CHARACTER status */
    public CharacterBalanceData_CharacterStatus GetData_CharacterStatus(int characterID, int level)
    {
        CharacterBalanceData_CharacterStatus result = null;

        // This shares the "Character_" prefix with the base record but adds the level, so
        // characterID 2 at level 5 looks up "Character_2_5".
        string jdata = BalanceDataManager.Instance.GetData("Character_" + characterID + "_" + level);
        if (jdata != null)
        {
            result = JsonReader.Deserialize<CharacterBalanceData_CharacterStatus>(jdata);
        }

        return result;
    }

    /* Dash */
    public CharacterBalanceData_Dash GetData_Dash()
    {
        CharacterBalanceData_Dash result = null;

        string jdata = BalanceDataManager.Instance.GetData("Dash");
        if (jdata != null)
        {
            result = JsonReader.Deserialize<CharacterBalanceData_Dash>(jdata);
        }

        return result;
    }

    public BalanceData_StartBuff GetStartBuff()
    {
        BalanceData_StartBuff result = null;

        string jdata = BalanceDataManager.Instance.GetData("StartBuff");
        if (jdata != null)
        {
            result = JsonReader.Deserialize<BalanceData_StartBuff>(jdata);
        }

        return result;
    }

    public BalanceData_InGameRewardGold GetinGameRewardGold()
    {
        BalanceData_InGameRewardGold result = null;

        // The key starts with a lowercase "in", unlike the method name, and must match the stored
        // key exactly.
        string jdata = BalanceDataManager.Instance.GetData("inGameRewardGold");
        if (jdata != null)
        {
            result = JsonReader.Deserialize<BalanceData_InGameRewardGold>(jdata);
        }

        return result;
    }

    public BalanceData_PlayerCount GetPlayerCount()
    {
        BalanceData_PlayerCount result = null;

        string jdata = BalanceDataManager.Instance.GetData("PlayerCount");
        if (jdata != null)
        {
            result = JsonReader.Deserialize<BalanceData_PlayerCount>(jdata);
        }

        return result;
    }
}

/// <summary>
/// JsonFx maps by member name, so User and AI must match the property names in the "PlayerCount"
/// JSON exactly.
/// </summary>
public class BalanceData_PlayerCount
{
    public int User;
    public int AI;
}

public class BalanceData_InGameRewardGold
{
    /// <summary>
    /// The reward amounts are kept as strings, so callers must parse each entry before using it as
    /// a number.
    /// </summary>
    public string[] count;
}

public class BalanceData_StartBuff
{
    public double Shield;
    public float SpeedUp;
}

public class MobItemSpawnData
{
    /// <summary>
    /// The array field carries the same name as its JSON property, so the payload is an object that
    /// wraps a "MobSpawn" array rather than a bare array.
    /// </summary>
    public MobItemSpawnData_Item[] MobSpawn;
}

public class MobItemSpawnData_Item
{
    public string Mob_Key;
    public float RegenerationTime;
    public int Count;
}

public class MapItemSpawnData
{
    public MapItemSpawnData_Item[] MapItemSpawn;
}

public class MapItemSpawnData_Item
{
    public string MapItem_Key;
    public float RegenerationTime;
    public int Count;
}

public class ItemBalanceData_MapItem
{
    public string PrefabName;
    public int Get_Point;
    public int HP_Heal;
}

/// <summary>
/// Unlike the character records, these mob values are typed numbers, so JsonFx converts them during
/// deserialization.
/// </summary>
public class MobBalanceData
{
    public int CountMin;
    public int CountMax;

    public float View_Range;      // 서칭 시작하는 거리
    public int Attack_Angle;      // 공격시 판정되는 앵글
    public float Attack_Range;    // 공격시 판정되는 범위

    public double Attack_Delay;   // 몹의 공격 딜레이
    public float Move_Delay;    // 몹의 무브 딜레이

    public float Attack_Push;   // 공격시 밀리는거리 (이동불가, 다른 몹과 충돌 무시)

    public int ATK_Base;
    public int DEF_Base;
    public int HP_Base;
    public float MOV_Base;
    public int SPIN_Base;

    public int GetExp;

    public string PrefabName;
}

public class CharacterBalanceData_Dash
{
    public string DashSpeed;
    public string DashGauge_Down;
    public string DashOverHitTime;
}

/// <summary>
/// The JSON nests a single item under a "Character_Base" property, and this class mirrors that
/// wrapper.
/// </summary>
public class CharacterBalanceData_CharacterBase
{
    public CharacterBalanceData_CharacterBase_Item Character_Base;
}

/// <summary>
/// Every value here is a string, including the numeric ones, so callers parse each field
/// themselves.
/// </summary>
public class CharacterBalanceData_CharacterBase_Item
{
    public string Grade;

    public string OutGameMaxLv;
    public string InGameMaxLv;
    public string InLvExp1;
    public string InLvExp2;
    public string InLvExp3;

    public string MOV_Start;        // 인게임 기본속도
    public string MOV_Acceleration; // 인게임 플레이 최고속도

    public string View_Range;      // 서칭 시작하는 거리
    public string Attack_Angle;    // 공격시 판정되는 앵글
    public string Attack_Range;    // 공격시 판정되는 범위

    public string Move_Delay;    // 몹의 무브 딜레이

    public string Attack_Push;   // 공격시 밀리는거리 (이동불가, 다른 몹과 충돌 무시)

    public string PrefabName;

    public string BuyGold;
}

/// <summary>
/// The lookup key already includes the level, yet the payload is still an array of per-level items
/// under "Character_Status".
/// </summary>
public class CharacterBalanceData_CharacterStatus
{
    public CharacterBalanceData_CharacterStatus_Item[] Character_Status;
}

public class CharacterBalanceData_CharacterStatus_Item
{
    public string Lv;

    public string ATK_Base;
    public string ATK_LvUp;
    public string ATK_MaxLv;

    public string DEF_Base;
    public string DEF_LvUp;
    public string DEF_MaxLv;

    public string HP_Base;
    public string HP_LvUp;
    public string HP_MaxLv;

    public string MOV_Base;
    public string MOV_LvUp;
    public string MOV_MaxLv;

    public string SPIN_Base;
    public string SPIN_LvUp;
    public string SPIN_MaxLv;


    public string Attack_Delay_Base;
    public string Attack_Delay_LvUp;
    public string Attack_Delay_MaxLv;

    public string DashGauge_Base;
    public string DashGauge_LvUp;
    public string DashGauge_MaxLv;

    public string DashRecovery_Base;
    public string DashRecovery_LvUp;
    public string DashRecovery_MaxLv;

    public string LvUpGpld;

    public string GetUserLvExp;
}
