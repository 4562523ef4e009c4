/*
 * Spawns named effect prefabs from the pool called "PoolManager", places each one on a target
 * transform and returns it to the pool after a fixed delay using a UniRx timer. Most effects stay
 * attached to the target until their timer fires, and are then unparented and despawned. The hit
 * and attack effects are detached right after placement, so they stay where they appeared. The
 * shield chains into a one-second end effect on the same transform.
 */
using System;
using PathologicalGames;
using UniRx;
using UnityEngine;

public class GameEffectManager : MonoBehaviour
{
    private bool isDash;

    public void Play_fx_Dash(Transform p)
    {
    }

    public void Play_fx_Gun_0(Transform p)
    {
        // Spawn returns the instance's Transform, and SetParent keeps the world pose by default.
        // The three local assignments that follow are what snap the effect to p's origin with p's
        // rotation and unit scale, whatever pose a reused pooled instance last had.
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Gun_0");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        // After 0.15 seconds the gun effect goes back to the pool. The IsSpawned check makes the
        // callback do nothing if the instance was already despawned elsewhere, so it is never
        // despawned twice.
        Observable.Timer(TimeSpan.FromSeconds(0.15)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                // Unparenting first keeps the pooled instance from staying a child of p, where
                // destroying p would destroy it too.
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }

    public void Play_fx_Gun_1(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Gun_1");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        Observable.Timer(TimeSpan.FromSeconds(0.15)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }

    public void Play_fx_Gun_2(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Gun_2");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        Observable.Timer(TimeSpan.FromSeconds(0.15)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }

    public void Play_fx_Gun_Hit(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Gun_Hit");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;
        // Unparenting right after placement leaves the hit effect at the world spot where it was
        // spawned, so it does not move with p during its 0.3 second life. For that reason the
        // despawn callback needs no unparent.
        effect.SetParent(null);

        Observable.Timer(TimeSpan.FromSeconds(0.3)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect)) PoolManager.Pools["PoolManager"].Despawn(effect);
        });
    }

    public void Play_fx_Heal(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Heal");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        Observable.Timer(TimeSpan.FromSeconds(0.3)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }

    public void Play_fx_LvUp(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_LvUp");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        // Level-up and star-point effects stay attached for 0.5 seconds, longer than the 0.15
        // second gun effects and the 0.3 second heal.
        Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }

    public void Play_fx_StarPoint_Get(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_StarPoint_Get");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }

    public void Play_fx_Mob_ATK(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Mob_ATK");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        // This uses the same detach-at-spawn pattern as the hit effect, so the attack effect stays
        // where the mob was when it attacked.
        effect.SetParent(null);

        Observable.Timer(TimeSpan.FromSeconds(0.3)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect)) PoolManager.Pools["PoolManager"].Despawn(effect);
        });
    }

    public void Play_fx_Mob_Hit(Transform p)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Mob_Hit");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;
        effect.SetParent(null);

        Observable.Timer(TimeSpan.FromSeconds(0.3)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect)) PoolManager.Pools["PoolManager"].Despawn(effect);
        });
    }

    public void Play_fx_Shield(Transform p, double time)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_Shield");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        // When time runs out, the shield is despawned and a shield-end effect starts on the same
        // transform for 1 second. If the shield was already despawned by other code, the end
        // effect is skipped too. Example: time 3 shows the shield from 0 to 3 s and the end effect
        // from 3 to 4 s.
        Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
                Play_fx_Shield_End(p, 1);
            }
        });
    }

    public void Play_fx_Shield_End(Transform p, double time)
    {
        var effect = PoolManager.Pools["PoolManager"].Spawn("fx_ShieldEnd");
        effect.SetParent(p);
        effect.localPosition = Vector3.zero;
        effect.localScale = new Vector3(1f, 1f, 1f);
        effect.localEulerAngles = Vector3.zero;

        Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(_ =>
        {
            if (PoolManager.Pools["PoolManager"].IsSpawned(effect))
            {
                effect.SetParent(null);
                PoolManager.Pools["PoolManager"].Despawn(effect);
            }
        });
    }
}
