/*
 * Keeps the room stocked with mobs, star points, heal kits and AI players by topping each group up
 * to a target count. CheckObjects_Start reads the targets from CharacterBalanceDataManager and
 * tops everything up once. It then repeats the top-up every 10 seconds until CheckObjects_Stop
 * disposes the timer. Each Make method counts the children already under a GamePlay container
 * transform and spawns only the shortfall, so nothing is created when a group is at or above its
 * target. Spawning goes through PhotonNetwork.InstantiateSceneObject or helper managers, with the
 * real position passed as instantiation data.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

#region Script Releated to Mono

public class MasterClientManager : MonoBehaviour
{
    public FoodItemManager foodItemManager;


    public GameObject WaitGuideText;
    public TextMeshProUGUI WaitText;
    public TextMeshProUGUI GameInPlayerText;

    /// <summary>
    /// Rolling index used to name AI players; online it wraps around the nickname list, offline it
    /// only grows, giving "AI_0", "AI_1" and so on.
    /// </summary>
    private int aiIndex = 0;

    /// <summary>
    /// Default per-type mob targets, kept only when the mob spawn table has no entry for that key;
    /// CheckObjects_Start overwrites the rest.
    /// </summary>
    private int MobCount_20000 = 10;
    private int MobCount_20100 = 8;
    private int MobCount_20200 = 6;
    private int MobCount_20300 = 4;
    private int MobCount_20400 = 2;
    private int MobCount_20500 = 1;

    /// <summary>
    /// Default targets for star points, heal kits and AI players, likewise replaced by balance data
    /// in CheckObjects_Start.
    /// </summary>
    private int StarPointCount = 30;
    private int HealKitCount = 30;
    private int AICount = 3;

    /// <summary>
    /// Holds the 10-second top-up subscription; Disposable.Empty stands for "not running", so
    /// disposing it does nothing.
    /// </summary>
    private IDisposable CheckObjectsTimer = Disposable.Empty;

    public void CheckObjects_Start()
    {
        // Entries with keys other than the two matched below are ignored, and a key listed twice
        // leaves the later count in place.
        MapItemSpawnData mapItemSpawnData = CharacterBalanceDataManager.Instance.GetData_MapItemSpawn();
        foreach (MapItemSpawnData_Item info in mapItemSpawnData.MapItemSpawn)
        {
            if (info.MapItem_Key.Equals("MapItem_40000"))
            {
                StarPointCount = info.Count;
            }
            else if (info.MapItem_Key.Equals("MapItem_40001"))
            {
                HealKitCount = info.Count;
            }
        }

        MobItemSpawnData mobItemSpawnData = CharacterBalanceDataManager.Instance.GetData_MobSpawn();
        foreach (MobItemSpawnData_Item info in mobItemSpawnData.MobSpawn)
        {
            if (info.Mob_Key.Equals("Mob_20000"))
            {
                MobCount_20000 = info.Count;
            }
            else if (info.Mob_Key.Equals("Mob_20100"))
            {
                MobCount_20100 = info.Count;
            }
            else if (info.Mob_Key.Equals("Mob_20200"))
            {
                MobCount_20200 = info.Count;
            }
            else if (info.Mob_Key.Equals("Mob_20300"))
            {
                MobCount_20300 = info.Count;
            }
            else if (info.Mob_Key.Equals("Mob_20400"))
            {
                MobCount_20400 = info.Count;
            }
            else if (info.Mob_Key.Equals("Mob_20500"))
            {
                MobCount_20500 = info.Count;
            }
        }

        AICount = CharacterBalanceDataManager.Instance.GetPlayerCount().AI;

        // The first top-up runs before the timer exists, so the room is filled at once instead of
        // after the first 10-second tick.
        MakeMobs();
        MakeStarPoints();
        MakeHealKit();
        MakeAIs();

        // Disposing any previous subscription first keeps a second call to CheckObjects_Start from
        // running two timers side by side.
        CheckObjects_Stop();

        // Observable.Interval fires first after 10 seconds and then every 10 seconds, calling the
        // same four top-ups in the same order.
        CheckObjectsTimer = Observable.Interval(TimeSpan.FromSeconds(10)).Subscribe(_ =>
        {
            MakeMobs();
            MakeStarPoints();
            MakeHealKit();
            MakeAIs();
        });
    }

    public void CheckObjects_Stop()
    {
        // Resetting to Disposable.Empty lets Stop be called repeatedly, or before Start, without
        // side effects.
        CheckObjectsTimer.Dispose();
        CheckObjectsTimer = Disposable.Empty;
    }

    public void MakeAIs()
    {
        // Both AI characters and other players' characters count toward the AI target, so AIs fill
        // only the seats people leave. Example: AICount 3 with 1 AI and 1 other player present
        // gives makeCount 1; a negative result skips the loop.
        int makeCount =
            AICount -
            GamePlay.Instance.AIPlayerPos.childCount -
            GamePlay.Instance.OtherPlayerPos.childCount;

        for (int i = 0; i < makeCount; ++i)
        {
            bool found = false;
            Vector3 worldPosition = GamePlay.Instance.spawnPointManager.GetUserPoint_WorldPosition();
            Transform tr = null;

            // Instantiation data layout for the spawned character: player type, spawn world
            // position, then display name.
            List<object> datas = new List<object>();
            datas.Add((int)CharacterManager.PlayerType.AI);
            datas.Add(worldPosition);

            if (GameStartManager.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online)
            {
                // Wraps the index back to the first nickname once it passes the end of the list,
                // so names repeat instead of indexing past the end.
                if (GamePlay.Instance.aiManager.NickNames.Count <= aiIndex)
                {
                    aiIndex = 0;
                }

                datas.Add(GamePlay.Instance.aiManager.NickNames[aiIndex]);
                aiIndex += 1;
            }
            else
            {
                datas.Add("AI_" + aiIndex);
                aiIndex += 1;
            }

            // Range with int bounds excludes the upper bound, so ran is 0, 1 or 2 and one of the
            // three prefabs is always chosen.
            int ran = UnityEngine.Random.Range(0, 3);
            GameObject go = null;

            if (0 == ran)
            {
                // Created far away at x=1000; the intended spawn position travels in datas.
                go = PhotonNetwork.InstantiateSceneObject("Mine_GameCharacter_10000", new Vector3(1000.0f, 0, 0), Quaternion.identity, 0, datas.ToArray());
            }
            else if (1 == ran)
            {
                go = PhotonNetwork.InstantiateSceneObject("Mine_GameCharacter_10100", new Vector3(1000.0f, 0, 0), Quaternion.identity, 0, datas.ToArray());
            }
            else if (2 == ran)
            {
                go = PhotonNetwork.InstantiateSceneObject("Mine_GameCharacter_10200", new Vector3(1000.0f, 0, 0), Quaternion.identity, 0, datas.ToArray());
            }

            tr = go.transform;
            // Parenting under AIPlayerPos is what makes the next top-up's childCount include this
            // AI.
            tr.SetParent(GamePlay.Instance.AIPlayerPos);
        }
    }

    public void MakeStarPoints()
    {
        // Example: a target of 30 with 27 star points present calls Make_StarPoint 3 times; zero
        // or a negative shortfall makes none.
        int makeCount =
            StarPointCount -
            GamePlay.Instance.StarPointPos.childCount;
        for (int i = 0; i < makeCount; ++i)
        {
            GamePlay.Instance.starPointManager.Make_StarPoint();
        }
    }

    public void MakeMobs_Test()
    {
        GamePlay.Instance.mobManager.MakeMob("Mob_20000");
    }

    /// <summary>
    /// Six independent top-ups, one per mob ID, each counting only its own ID under ZombiePos, so a
    /// surplus of one type never offsets a shortage of another.
    /// </summary>
    public void MakeMobs()
    {
        {
            int makeCount = 
                MobCount_20000 -
                CheckMobCount(20000);
            for (int i = 0; i < makeCount; ++i)
            {
                GamePlay.Instance.mobManager.MakeMob("Mob_20000");
            }
        }

        {
            int makeCount =
                MobCount_20100 -
                CheckMobCount(20100);
            for (int i = 0; i < makeCount; ++i)
            {
                GamePlay.Instance.mobManager.MakeMob("Mob_20100");
            }
        }

        {
            int makeCount =
                MobCount_20200 -
                CheckMobCount(20200);
            for (int i = 0; i < makeCount; ++i)
            {
                GamePlay.Instance.mobManager.MakeMob("Mob_20200");
            }
        }

        {
            int makeCount =
                MobCount_20300 -
                CheckMobCount(20300);
            for (int i = 0; i < makeCount; ++i)
            {
                GamePlay.Instance.mobManager.MakeMob("Mob_20300");
            }
        }

        {
            int makeCount =
                MobCount_20400 -
                CheckMobCount(20400);
            for (int i = 0; i < makeCount; ++i)
            {
                GamePlay.Instance.mobManager.MakeMob("Mob_20400");
            }
        }

        {
            int makeCount =
                MobCount_20500 -
                CheckMobCount(20500);
            for (int i = 0; i < makeCount; ++i)
            {
                GamePlay.Instance.mobManager.MakeMob("Mob_20500");
            }
        }
    }

    /// <summary>
    /// Linear scan of the ZombiePos children comparing Mob.MobID; every child there must carry a
    /// Mob component for GetComponent to return one.
    /// </summary>
    private int CheckMobCount(int mobID)
    {
        int count = 0;
        for (int i = 0; i < GamePlay.Instance.ZombiePos.childCount; ++i)
        {
            if (GamePlay.Instance.ZombiePos.GetChild(i).GetComponent<Mob>().MobID == mobID)
            {
                count += 1;
            }
        }
        return count;
    }

    /// <summary>
    /// Places one heal kit whatever the current count is, using the same free-position search as
    /// MakeHealKit.
    /// </summary>
    public void MakeHealKit_Test()
    {
        bool found = false;
        Vector3 worldPosition = Vector3.zero;

        // Retry budget of at most 100 random picks; when it runs out, the last picked position is
        // used even if a kit already sits there.
        int count = 100;
        do
        {
            found = true;
            worldPosition = GamePlay.Instance.spawnPointManager.Get_HealKit_WorldPosition();

            for (int i = 0; i < GamePlay.Instance.HealkitPos.childCount; ++i)
            {
                if (worldPosition.Equals(GamePlay.Instance.HealkitPos.GetChild(i).GetComponent<HealKit>().SpawnPostion))
                {
                    found = false;
                    break;
                }
            }

            count -= 1;

            if (0 >= count)
            {
                break;
            }
        }
        while (!found);

        Transform tr = null;

        List<object> datas = new List<object>();
        datas.Add(worldPosition);

        GameObject go = PhotonNetwork.InstantiateSceneObject("HealKit", new Vector3(1000.0f, 0, 0), Quaternion.identity, 0, datas.ToArray());
        tr = go.transform;
        tr.SetParent(GamePlay.Instance.HealkitPos);
    }

    public void MakeHealKit()
    {
        // The shortfall is computed once before the loop; e.g. a target of 30 with 28 kits present
        // makes 2, and a negative value makes none.
        int makeCount =
            HealKitCount -
            GamePlay.Instance.HealkitPos.childCount;

        for (int i = 0; i < makeCount; ++i)
        {
            bool found = false;
            Vector3 worldPosition = Vector3.zero;

            // Rolls positions until one differs from every existing kit's SpawnPostion by exact
            // Vector3 equality, giving up after 100 tries and keeping the last roll.
            int count = 100;
            do
            {
                found = true;
                worldPosition = GamePlay.Instance.spawnPointManager.Get_HealKit_WorldPosition();

                for (int j = 0; j < GamePlay.Instance.HealkitPos.childCount; ++j)
                {
                    if (worldPosition.Equals(GamePlay.Instance.HealkitPos.GetChild(j).GetComponent<HealKit>().SpawnPostion))
                    {
                        found = false;
                        break;
                    }
                }

                count -= 1;

                if (0 >= count)
                {
                    break;
                }
            }
            while (!found);

            Transform tr = null;

            List<object> datas = new List<object>();
            datas.Add(worldPosition);

            GameObject go = PhotonNetwork.InstantiateSceneObject("HealKit", new Vector3(1000.0f, 0, 0), Quaternion.identity, 0, datas.ToArray());
            tr = go.transform;
            tr.SetParent(GamePlay.Instance.HealkitPos);
        }
    }
}

#endregion
