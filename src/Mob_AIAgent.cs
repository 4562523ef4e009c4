/*
 * Master-side state machine for a mob. A timer every CheckTime seconds looks around and moves the
 * mob between None, Patrol, Attack and Return, leaving the actual movement and attacks to Mob.
 * BeShot opens a three-second window in which a mob that was hit keeps fighting past its leash and
 * turns back from returning. StartAI and StopAI own the timer and the navmesh agent's enabled
 * flag.
 */
using System;
using UnityEngine;
using UniRx;

#region User script bind
public class Mob_AIAgent : MonoBehaviour
{
    public enum ActionState
    {
        None,
        Patrol,
        Attack,
        Return,
        Death
    }
    public enum BeShotState
    {
        None,
        BeShot
    }

    public ActionState CurrentActionState = ActionState.None;
    public BeShotState CurrentBeShotState = BeShotState.None;
    public Mob mob;
    public UnityEngine.AI.NavMeshAgent navMeshAgent;
    /// <summary>
    /// Seconds between state checks.
    /// </summary>
    public double CheckTime = 1;

    private IDisposable AICheckTimer = Disposable.Empty;
    private IDisposable HeightResetTimer = Disposable.Empty;
    private IDisposable BeShotTimer = Disposable.Empty;

    public void StartAI()
    {
        CurrentActionState = ActionState.None;
        CurrentBeShotState = BeShotState.None;
        // Clears any previous loop so repeated StartAI calls never run two at once; it also
        // disables the navmesh agent, which the first tick enables again.
        StopAI(); 

        AICheckTimer = Observable.Interval(TimeSpan.FromSeconds(CheckTime)).Subscribe(_ =>
        {
            if(!navMeshAgent.enabled)
            {
                navMeshAgent.enabled = true;
                HeightResetTimer.Dispose();
                HeightResetTimer = Disposable.Empty;
                // After the agent is enabled again, local height is reset to 1.0 a tenth of a
                // second later.
                HeightResetTimer = Observable.Timer(TimeSpan.FromSeconds(0.1)).Subscribe(x =>
                {
                    mob.transform.localPosition = new Vector3(mob.transform.localPosition.x, 1.0f, mob.transform.localPosition.z);
                });
            }

            if (CurrentActionState == ActionState.None)
            {
                if (IsEnemyNearby())
                {
                    Attack();
                }
                else
                {
                    Patrol();
                }
            }
            else if (CurrentActionState == ActionState.Patrol)
            {
                if (IsEnemyNearby())
                {
                    Attack();
                }
            }
            else if (CurrentActionState == ActionState.Attack)
            {
                // Leash: beyond the patrol radius the mob returns, unless it was shot within the
                // last three seconds and still sees an enemy.
                if (IsOutPatrolPosition())
                {
                    if (CurrentBeShotState == BeShotState.None)
                    {
                        ReturnPosition();
                    }
                    else if(CurrentBeShotState == BeShotState.BeShot)
                    {
                        if (!IsEnemyNearby())
                        {
                            ReturnPosition();
                        }
                    }
                }
                else if (!IsEnemyNearby())
                {
                    ReturnPosition();
                }
            }
            else if (CurrentActionState == ActionState.Return)
            {
                // Return is interrupted only by being shot with an enemy in view; otherwise the
                // mob walks home and Mob.ReturnPosition sets the state back to None.
                if (CurrentBeShotState == BeShotState.BeShot && IsEnemyNearby())
                {
                    Attack();
                }
            }
        });
    }

    public void StopAI()
    {
        AICheckTimer.Dispose();
        AICheckTimer = Disposable.Empty;

        HeightResetTimer.Dispose();
        HeightResetTimer = Disposable.Empty;

        if (navMeshAgent.enabled)
        {
            navMeshAgent.enabled = false;
        }
    }

    public void OnDestroy()
    {
        StopAI();
    }

    /// <summary>
    /// A newly seen nearest player becomes the target, which starts the turn and chase; seeing
    /// nobody clears TargetGO, which stops those loops.
    /// </summary>
    public bool IsEnemyNearby()
	{
        bool found = false;

        Collider collider = mob.CheckCollider_FieldOfViewRange();

        if (collider != null)
        {
            if (mob.TargetGO == null || !mob.TargetGO.Equals(collider.gameObject))
            {
                mob.SetTarget(collider.gameObject);
            }

            found = true;
        }
        else
        {
            mob.TargetGO = null;
        }

        return found;
    }

    public bool IsOutPatrolPosition()
    {
        bool result = false;

        // Example: View_Range 4 puts the leash at 10 units from the spawn point.
        float distance = Vector3.Distance(mob.transform.localPosition, mob.SpawnPostion);

        if (2.5f * mob.View_Range < distance)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Each hit restarts the three-second window rather than adding to it.
    /// </summary>
    public void BeShot()
    {
        CurrentBeShotState = BeShotState.BeShot;

        BeShotTimer.Dispose();
        BeShotTimer = Disposable.Empty;
        BeShotTimer = Observable.Timer(TimeSpan.FromSeconds(3.0f)).Subscribe(_ =>
        {
            CurrentBeShotState = BeShotState.None;
        });
    }

    public void Patrol()
    {
        CurrentActionState = ActionState.Patrol;
    }

    public void Attack()
    {
        CurrentActionState = ActionState.Attack;
        mob.AroundCheckAndAttack();
    }

    public void ReturnPosition()
    {
        CurrentActionState = ActionState.Return;
        mob.ReturnPosition();
    }
}
#endregion
