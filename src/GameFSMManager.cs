/*
 * Thin wrappers over the "PoolManager" pool, where Despawn ignores transforms the pool does not
 * count as spawned.
 */
using PathologicalGames;
using UnityEngine;

public class GameFSMManager : MonoBehaviour
{
    public Transform Spawn(string prefabName)
    {
        return PoolManager.Pools["PoolManager"].Spawn(prefabName);
    }

    public void Despawn(Transform tr)
    {
        if (PoolManager.Pools["PoolManager"].IsSpawned(tr)) PoolManager.Pools["PoolManager"].Despawn(tr);
    }
}
