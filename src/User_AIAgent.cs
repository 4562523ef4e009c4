/*
 * Runs a simple AI for a character by polling a state machine every CheckTime seconds. Each poll
 * chooses Attack or Patrol from the result of IsEnemyNearby. That check also walks the character,
 * fires a basic attack and clears or keeps the target. Patrol drives the NavMeshAgent every frame
 * toward a point from the spawn manager and falls back to None on arrival. In the Return state,
 * the AI only reacts while a three-second "shot" window set by BeShot is open. StartAI calls
 * StopAI first, so calling it again replaces the timers instead of adding more.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.AI;

public class User_AIAgent : MonoBehaviour
{
    public enum ActionState
    {
        None,
        Patrol,
        Attack,
        Return,
        Death,
    }

    public enum BeShotState
    {
        None,
        BeShot
    }

    public ActionState CurrentActionState;
    public BeShotState CurrentBeShotState;
    public GameCharacter gameCharacter;
    public NavMeshAgent navMeshAgent;
    /// <summary>
    /// This is the poll interval in seconds, and it is read only when StartAI builds the timer.
    /// </summary>
    public double CheckTime = 1;

    IDisposable AICheckTimer = Disposable.Empty;
    IDisposable BeShotTimer = Disposable.Empty;
    IDisposable PatrolTimer = Disposable.Empty;

    public void StartAI()
    {
        CurrentActionState = ActionState.None;
        CurrentBeShotState = BeShotState.None;

        // StopAI disables the agent, so it is enabled again right after, before any state logic
        // runs.
        StopAI();
        navMeshAgent.enabled = true;
        // Local height is pinned at 1 here and on every patrol frame.
        gameCharacter.transform.localPosition = new Vector3(gameCharacter.transform.localPosition.x, 1, gameCharacter.transform.localPosition.z);
        AICheckTimer = Observable.Interval(TimeSpan.FromSeconds(CheckTime))
        .Subscribe(_ =>
        {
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
                // While patrolling, the poll only interrupts for an enemy; reaching the patrol
                // point resets the state itself.
                if (IsEnemyNearby())
                {
                    Attack();
                }
            }
            else if (CurrentActionState == ActionState.Attack)
            {
                if (IsEnemyNearby())
                {
                    // Staying in Attack re-runs IsEnemyNearby each tick, and that call fires
                    // another basic attack.
                    Attack();
                }
                else
                {
                    Patrol();
                }
            }
            else if (CurrentActionState == ActionState.Return)
            {
                // Return is left only for Attack, and only within three seconds of the last
                // BeShot.
                if (CurrentBeShotState == BeShotState.BeShot)
                {
                    if (IsEnemyNearby())
                    {
                        Attack();
                    }
                }
            }
        });
    }

    public void StopAI()
    {
        AICheckTimer.Dispose();
        AICheckTimer = Disposable.Empty;

        AllStopActionTimer();

        if (navMeshAgent.enabled)
        {
            navMeshAgent.enabled = false;
        }
    }

    public void AllStopActionTimer()
    {
        // This stops movement but leaves the poll timer alone, so the AI keeps deciding after a
        // patrol ends.
        navMeshAgent.enabled = false;
        PatrolTimer.Dispose();
        PatrolTimer = Disposable.Empty;
    }

    public void OnDestroy()
    {
        StopAI();
    }

    public bool IsEnemyNearby()
    {
        bool result = false;
        // This check has side effects: it walks the character and, when something is found,
        // attacks it.
        gameCharacter.Walk();
        var targetCollider = gameCharacter.gameCharacter_AttackManager.Attack_Basic_ForAI();
        if (targetCollider != null)
        {
            result = true;
        }

        if (result)
        {
            GameCharacter targetCharacter = targetCollider.gameObject.GetComponent<GameCharacter>();
            if (targetCharacter != null && gameCharacter.TargetGO != null)
            {
                // If a different object tagged Player was found, the target state is reset while
                // the old TargetGO stays set.
                if (gameCharacter.TargetGO.Equals(targetCharacter.gameObject) == false)
                {
                    if (targetCharacter.tag.Equals("Player"))
                    {
                        gameCharacter.CurrentTargetState = GameCharacter.TargetState.None;
                    }
                }
            }

            gameCharacter.gameCharacter_AttackManager.Attack_Basic();
        }
        else
        {
            // Finding nothing clears both the target state and the target object.
            gameCharacter.CurrentTargetState = GameCharacter.TargetState.None;
            gameCharacter.TargetGO = null;
        }

        return result;
    }

    public bool IsOutPatrolPosition()
    {
        bool result = false;
        return result;
    }

    public void BeShot()
    {
        CurrentBeShotState = BeShotState.BeShot;

        BeShotTimer.Dispose();
        BeShotTimer = Disposable.Empty;
        // Each call restarts the three-second window instead of adding to it.
        BeShotTimer = Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
        {
            CurrentBeShotState = BeShotState.None;
        });
    }

    public void Patrol()
    {
        CurrentActionState = ActionState.Patrol;
        gameCharacter.Walk();

        // The destination is chosen once per Patrol call and then reused every frame.
        Vector3 MovePoint = GamePlay.Instance.spawnPointManager.Get_StarPoint_WorldPosition();
        Vector3 beforPosition = transform.position;
        // AllStopActionTimer disables the agent, so it has to be turned back on for the new
        // patrol.
        AllStopActionTimer();
        navMeshAgent.enabled = true;
        PatrolTimer = Observable.EveryUpdate().Subscribe(_ =>
        {
            float distance = Vector3.Distance(this.transform.position, MovePoint);
            // A point within 1 unit counts as reached.
            if (distance > 1)
            {
                if (navMeshAgent.enabled)
                {
                    navMeshAgent.SetDestination(MovePoint);
                    transform.localPosition = new Vector3(transform.localPosition.x, 1, transform.localPosition.z);
                    // Facing follows the actual flattened movement since the last frame. The blend
                    // factor is deltaTime times SPIN_Base, for example 0.016 × 10 = 0.16 per
                    // frame.
                    Vector3 direction = transform.position - beforPosition;
                    direction = new Vector3(direction.x, 0, direction.z);
                    if (direction != Vector3.zero)
                    {
                        Quaternion sourceRotation = Quaternion.LookRotation(direction);
                        gameCharacter.RotationPos.rotation = Quaternion.Slerp(gameCharacter.RotationPos.rotation, sourceRotation, Time.deltaTime * gameCharacter.characterBalanceController.SPIN_Base);
                        gameCharacter.MoveRotationPos.rotation = gameCharacter.RotationPos.rotation;
                    }
                    beforPosition = transform.position;
                }
            }
            else
            {
                if (navMeshAgent.enabled)
                {
                    // On arrival the agent is stopped and the state goes to None, so the next poll
                    // picks Attack or a fresh Patrol.
                    navMeshAgent.SetDestination(this.transform.position);
                    CurrentActionState = ActionState.None;
                    AllStopActionTimer();
                }
            }
        });
    }

    public void Attack()
    {
        CurrentActionState = ActionState.Attack;
        // Entering Attack only stops patrol movement; the shots themselves come from
        // IsEnemyNearby.
        AllStopActionTimer();
    }

    public void ReturnPosition()
    {
        // This only marks the state, and no movement toward a position happens here.
        CurrentActionState = ActionState.Return;
    }
}
