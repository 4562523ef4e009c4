/*
 * Spawns one networked mob of the given prefab name at a random mob spawn point that no existing
 * mob under ZombiePos already uses. The point is passed as instantiation data, and the object is
 * created off at x=1000 and parented under ZombiePos. Up to 100 picks are tried; if all collide,
 * the last is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region User script bind
public class MobManager : MonoBehaviour
{
    #region Public Variables

    #endregion

    #region Private Variables

    #endregion

    #region MonoBehavior Functions

    #endregion

    #region User Functions

    public void MakeMob(string name)
    {
        bool found = false;
        Vector3 worldPosition = Vector3.zero;

        int count = 100;
        do
        {
            found = true;
            worldPosition = GamePlay.Instance.spawnPointManager.Get_MobPoint_WorldPosition();

            // 다른 동물들과 위치 겹치는 곳인지 확인
            for (int i = 0; i < GamePlay.Instance.ZombiePos.childCount; ++i)
            {
                // Exact Vector3 equality against each living mob's SpawnPostion; one match rejects
                // the pick and rolls again.
                if (worldPosition.Equals(GamePlay.Instance.ZombiePos.GetChild(i).GetComponent<Mob>().SpawnPostion))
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

        // Mob.OnPhotonInstantiate reads datas[0] to place the mob, and parenting here lets
        // MasterClientManager count it.
        GameObject go = PhotonNetwork.InstantiateSceneObject(name, new Vector3(1000.0f, 0, 0), Quaternion.identity, 0, datas.ToArray());
        tr = go.transform;
        tr.SetParent(GamePlay.Instance.ZombiePos);
    }

    #endregion
}
#endregion
