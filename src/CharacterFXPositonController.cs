/*
 * Holds five anchor transforms that effects are parented under, and clears them out when the
 * character object is destroyed. For each anchor that is assigned, cleanup makes two passes. The
 * first pass despawns every child that the "PoolManager" pool reports as spawned. The second pass
 * detaches any children that are still left. Without this, Unity would destroy those child effects
 * together with this object's hierarchy. The same two-pass block is repeated for each anchor.
 */
using UnityEngine;
using PathologicalGames;

public class CharacterFXPositonController : MonoBehaviour
{

    /// <summary>
    /// These anchors are assigned in the inspector, and any of them may be left null, in which case
    /// OnDestroy skips it.
    /// </summary>
    public Transform Position_FxGun;
    public Transform Position_FxDash;
    public Transform Position_FxHit;
    public Transform Position_FxHeal;
    public Transform Position_FxLvUp;

    public void OnDestroy()
    {
        if (Position_FxGun != null)
        {
            var len = Position_FxGun.childCount;
            // Counting down from the last index keeps the remaining indices valid if a child
            // leaves this parent during the loop.
            for (int i = len - 1; i >= 0; i--)
            {
                if (PoolManager.Pools["PoolManager"].IsSpawned(Position_FxGun.GetChild(i)))
                {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxGun.GetChild(i));
                }
            }

            // childCount is read again because despawning may have moved children away. Anything
            // still attached, whether pooled or not, is detached so it survives this object's
            // destruction.
            len = Position_FxGun.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                Position_FxGun.GetChild(i).SetParent(null);
            }
        }

        if (Position_FxDash != null)
        {
            var len = Position_FxDash.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                if (PoolManager.Pools["PoolManager"].IsSpawned(Position_FxDash.GetChild(i)))
                {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxDash.GetChild(i));
                }
            }

            len = Position_FxDash.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                Position_FxDash.GetChild(i).SetParent(null);
            }
        }

        if (Position_FxHit != null)
        {
            var len = Position_FxHit.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                if (PoolManager.Pools["PoolManager"].IsSpawned(Position_FxHit.GetChild(i)))
                {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxHit.GetChild(i));
                }
            }

            len = Position_FxHit.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                Position_FxHit.GetChild(i).SetParent(null);
            }
        }

        if (Position_FxHeal != null)
        {
            var len = Position_FxHeal.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                if (PoolManager.Pools["PoolManager"].IsSpawned(Position_FxHeal.GetChild(i)))
                {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxHeal.GetChild(i));
                }
            }

            len = Position_FxHeal.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                Position_FxHeal.GetChild(i).SetParent(null);
            }
        }

        if (Position_FxLvUp != null)
        {
            var len = Position_FxLvUp.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                if (PoolManager.Pools["PoolManager"].IsSpawned(Position_FxLvUp.GetChild(i)))
                {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxLvUp.GetChild(i));
                }
            }

            len = Position_FxLvUp.childCount;
            for (int i = len - 1; i >= 0; i--)
            {
                Position_FxLvUp.GetChild(i).SetParent(null);
            }
        }
    }
}
