/*
 * Plays visual effects. Shield effects are new instances of the source prefabs, parented at the
 * local origin of the given transform. Arrow hits are spawned from the "PoolManager_Game" pool at
 * the source's position. One second later the Timer coroutine returns each arrow hit to the pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class EffectManager : Singleton<EffectManager>
{
    public GameObject Src_Effect_Shield;
    public GameObject Src_Effect_Shield_End;

    protected EffectManager() { }

    public void ShowEffect_Shield(Transform p)
    {
        GameObject go = GameObject.Instantiate(Src_Effect_Shield);
        go.transform.SetParent(p);
        go.transform.localPosition = Vector3.zero;
    }

    public void ShowEffect_Shield_End(Transform p)
    {
        GameObject go = GameObject.Instantiate(Src_Effect_Shield_End);
        go.transform.SetParent(p);
        go.transform.localPosition = Vector3.zero;
    }

    public void PlayArrowHit(Transform src)
    {
        Transform tFxHit = PoolManager.Pools["PoolManager_Game"].Spawn("ArrowHit");
        tFxHit.position = src.position;

        // The coroutine is started by its string name, so the name must match the method exactly.
        StartCoroutine("Timer", tFxHit);
    }

    IEnumerator Timer(Transform src)
    {
        yield return new WaitForSeconds(1f);
        // The spawned check skips an instance that has already been returned to the pool during
        // the wait.
        if (PoolManager.Pools["PoolManager_Game"].IsSpawned(src))
        {
            src.SetParent(null);
            PoolManager.Pools["PoolManager_Game"].Despawn(src);
        }
    }
}
