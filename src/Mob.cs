/*
 * Networked enemy that rises out of the ground at its spawn point and loads its stats from balance
 * data. On the master client, Mob_AIAgent drives it to chase, attack and return home. Each
 * behaviour (attacking, turning, chasing, returning) runs as its own UniRx subscription held in a
 * field. Starting one disposes the previous of the same kind, and each ends itself when the target
 * is cleared or the state changes. The photonView owner decides attacks, motions and death and
 * mirrors them to other clients through RPCs. Damage is applied on every client by finding the
 * target by name.
 */
using UnityEngine;
using System;
using UniRx;
using DG.Tweening;
using Photon;

#region User script bind
public class Mob : PunBehaviour
{
	#region Public Variables

    /// <summary>
    /// Selects the balance row in SetBalanceData and is what MasterClientManager counts per type;
    /// nothing here assigns it, so it comes from the prefab.
    /// </summary>
    public int MobID;

    /// <summary>
    /// World position this mob was spawned for, taken from instantiation data; it is the point the
    /// mob returns to and the centre of its leash distance.
    /// </summary>
    public Vector3 SpawnPostion = Vector3.zero;
    public GameObject TargetGO;

    public EnergyController energyController;
    public TargetController targetController;
    public Mob_AIAgent mobAIAgent;
    public Animator animator;
    public Transform RotationPos;
    public Transform MoveRotationPos;
    public BoxCollider boxCollider;
    public Transform StatusInfo;
    public Transform Postion_FxMobAtk;
    public Transform Postion_FxMobHit;

    // Base Data
    public float View_Range;
    public float Attack_Range;
    public double Attack_Delay;
    public float Move_Delay;
    public int ATK_Base;
    public int DEF_Base;
    public float MOV_Base;
    public int SPIN_Base;
    public int GetExp;

    /// <summary>
    /// Set by death on every client, and checked when the master client changes to decide between
    /// restarting AI and destroying the mob.
    /// </summary>
    private bool IsDeath = false;
    #endregion

    #region Private Variables

    /// <summary>
    /// Each field holds one running behaviour; Disposable.Empty means idle, so Dispose can be
    /// called at any time.
    /// </summary>
    private IDisposable AroundCheckAndAttackTimer = Disposable.Empty;
    private IDisposable ReturnPositionTimer = Disposable.Empty;
    private IDisposable MoveToTargetNavAgentTimer = Disposable.Empty;
    private IDisposable LookAtTargetTimer = Disposable.Empty;
    private IDisposable MoveToTargetTimer = Disposable.Empty;

    #endregion

    #region PunBehavior Functions

    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Including the view ID gives each mob a distinct name, which RPC_Attack passes along as
        // the damage source.
        gameObject.name = "Mob_" + photonView.viewID;

        // Index 0 of the instantiation data is the spawn position supplied by MobManager.MakeMob.
        SpawnPostion = (Vector3)photonView.instantiationData[0];

        this.transform.SetParent(GamePlay.Instance.ZombiePos);
        this.transform.localScale = new Vector3(1, 1, 1);
        // Starts 5 units below the spawn point and tweens up to its height over 3 seconds, so the
        // mob appears to rise from the ground.
        this.transform.position = SpawnPostion + new Vector3(0, -5.0f, 0);
        this.transform.DOMoveY(SpawnPostion.y, 3.0f);

        // Balance data must be loaded before the AI starts, because the AI's timers and range
        // checks read Attack_Delay, View_Range and the other stats.
        Init();
        SetMasterClientLogic();
    }

    public void Init()
    {
        targetController.DisableTarget();
        
        SetBalanceData();
    }

    public void SetMasterClientLogic()
    {
        // Only the master client runs mob AI; other clients follow through the RPCs below.
        if (PhotonNetwork.isMasterClient)
        {
            mobAIAgent.StartAI();
        }
    }

    private void SetBalanceData()
    {
        // HP sets both current and maximum, so a new mob starts at full health; MOV_Base sets both
        // navmesh speed and acceleration.
        MobBalanceData mobBalanceData = CharacterBalanceDataManager.Instance.GetData_MobBalance(MobID);
        View_Range = mobBalanceData.View_Range;
        Attack_Range = mobBalanceData.Attack_Range;
        Attack_Delay = mobBalanceData.Attack_Delay;
        Move_Delay = mobBalanceData.Move_Delay;
        ATK_Base = mobBalanceData.ATK_Base;
        DEF_Base = mobBalanceData.DEF_Base;
        energyController.CurrentHP = mobBalanceData.HP_Base;
        energyController.MaxHP = mobBalanceData.HP_Base;
        MOV_Base = mobBalanceData.MOV_Base;
        SPIN_Base = mobBalanceData.SPIN_Base;
        GetExp = mobBalanceData.GetExp;

        mobAIAgent.navMeshAgent.speed = mobBalanceData.MOV_Base;
        mobAIAgent.navMeshAgent.acceleration = mobBalanceData.MOV_Base;
    }

    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // Rebroadcasts current HP so a joining player sees damage already dealt; SetEnergy sends
        // only from the owner.
        SetEnergy();
    }

    public void OnDestroy()
    {
        // Disposing every subscription stops per-frame callbacks from touching this object after
        // it is destroyed.
        AroundCheckAndAttackTimer.Dispose();
        LookAtTargetTimer.Dispose();
        MoveToTargetNavAgentTimer.Dispose();
        MoveToTargetTimer.Dispose();
        ReturnPositionTimer.Dispose();
    }

    /// <summary>
    /// When the master leaves, the new master takes over: a living mob gets its AI restarted, and a
    /// dead one is removed with PhotonNetwork.Destroy.
    /// </summary>
    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (!IsDeath)
            {
                mobAIAgent.StartAI();
            }
            else
            {
                PhotonNetwork.Destroy(this.gameObject);
            }
        }
    }
    #endregion

    #region User Functions

    public void SetEnergy()
    {
        // Only the owner sends; PhotonTargets.All includes the sender, so the owner refreshes its
        // own bar through the same RPC.
        if (photonView.isMine)
        {
            int hp = energyController.CurrentHP;
            int maxHp = energyController.MaxHP;
            photonView.RPC("RPC_SetEnergy", PhotonTargets.All, hp, maxHp);
        }
    }
    [PunRPC]
    public void RPC_SetEnergy(int current, int max)
    {
        energyController.CurrentHP = current;
        energyController.MaxHP = max;

        energyController.SetEnergyBar();
    }

    public void Attack(string targetName, int damage)
    {
        if (photonView.isMine)
        {
            // Sent to All so damage is applied on every client, including the owner, with this
            // mob's name as the source.
            photonView.RPC("RPC_Attack", PhotonTargets.All, this.gameObject.name, targetName, damage);
        }
    }
    [PunRPC]
    public void RPC_Attack(string srcName, string targetName, int damage)
    {
        // Unknown or already destroyed target names are ignored; the found object must carry an
        // EnergyController.
        GameObject go = GameObject.Find(targetName);

        if (go != null)
        {
            EnergyController ec = go.GetComponent<EnergyController>();
            ec.AddDamage(srcName, damage);
        }
    }

    public void PlayMotion(string animName)
    {
        if (photonView.isMine)
        {
            // Plays locally and sends only to Others, so each client plays the clip once.
            animator.Play(animName);
            photonView.RPC("RPC_PlayMotion", PhotonTargets.Others, animName);
        }
    }
    [PunRPC]
    public void RPC_PlayMotion(string animName)
    {
        animator.Play(animName);
    }

    /// <summary>
    /// Returns the nearest collider tagged Player or OtherPlayer within 2.5 × Attack_Range, or null
    /// if there is none; e.g. Attack_Range 2 searches a 5-unit sphere.
    /// </summary>
    public Collider CheckCollider_AttackRange()
    {
        Collider target = null;

        Collider[] colls = Physics.OverlapSphere(transform.position, 2.5f * Attack_Range);

        if (colls != null && 0 < colls.Length)
        {
            // Distance 순으로 정렬
            for (int i = 0; i < colls.Length; ++i)
            {
                // Pairwise swap sort: after pass i, colls[i] holds the closest of the remaining
                // colliders, so the array ends in ascending distance; cost grows with the square
                // of the count.
                for (int j = i + 1; j < colls.Length; ++j)
                {
                    Collider temp_src = colls[i];
                    Collider temp_dst = colls[j];

                    float distance01 = Vector3.Distance(this.transform.position, temp_src.transform.position);
                    float distance02 = Vector3.Distance(this.transform.position, temp_dst.transform.position);

                    if (distance01 > distance02)
                    {
                        colls[i] = colls[j];
                        colls[j] = temp_src;
                    }
                }
            }

            // The first match in sorted order is the nearest player; colliders with other tags are
            // skipped.
            for (int i = 0; i < colls.Length; ++i)
            {
                if (colls[i].gameObject.tag.Equals(GameDefine.Tag.Player.ToString()) ||
                    colls[i].gameObject.tag.Equals(GameDefine.Tag.OtherPlayer.ToString()))
                {
                    target = colls[i];
                    break;
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Same nearest-player search as the attack check but over 2.5 × View_Range; Mob_AIAgent uses
    /// it to detect and pick targets.
    /// </summary>
    public Collider CheckCollider_FieldOfViewRange()
    {
        Collider target = null;

        Collider[] colls = Physics.OverlapSphere(transform.position, 2.5f * View_Range);

        if (colls != null && 0 < colls.Length)
        {
            // Distance 순으로 정렬
            for (int i = 0; i < colls.Length; ++i)
            {
                for (int j = i + 1; j < colls.Length; ++j)
                {
                    Collider temp_src = colls[i];
                    Collider temp_dst = colls[j];

                    float distance01 = Vector3.Distance(this.transform.position, temp_src.transform.position);
                    float distance02 = Vector3.Distance(this.transform.position, temp_dst.transform.position);

                    if (distance01 > distance02)
                    {
                        colls[i] = colls[j];
                        colls[j] = temp_src;
                    }
                }
            }

            for (int i = 0; i < colls.Length; ++i)
            {
                if (colls[i].gameObject.tag.Equals(GameDefine.Tag.Player.ToString()) ||
                    colls[i].gameObject.tag.Equals(GameDefine.Tag.OtherPlayer.ToString()))
                {
                    target = colls[i];
                    break;
                }
            }
        }

        return target;
    }

    [PunRPC]
    public void RPC_Death()
    {
        // Receiver-side copy of Death's local teardown; it does not destroy the object and leaves
        // removal to the owner.
        IsDeath = true;

        TargetGO = null;
        // Disabling the collider removes the corpse from physics queries, and disabling the
        // navmesh agent stops its navigation while it sinks.
        boxCollider.enabled = false;
        mobAIAgent.navMeshAgent.enabled = false;
        StatusInfo.gameObject.SetActive(false);

        AroundCheckAndAttackTimer.Dispose();
        LookAtTargetTimer.Dispose();
        MoveToTargetNavAgentTimer.Dispose();
        MoveToTargetTimer.Dispose();
        ReturnPositionTimer.Dispose();

        mobAIAgent.CurrentActionState = Mob_AIAgent.ActionState.Death;
        PlayMotion_Death();
        // Sinks 5 units over 3 seconds after a 2-second delay; the completion callback here is
        // empty.
        transform.DOLocalMoveY(transform.localPosition.y - 5.0f, 3.0f).SetDelay(2.0f).OnComplete(() =>
        {
        });
    }
    /// <summary>
    /// Only the owner acts: it marks the mob dead, tells the others through RPC_Death, then runs
    /// the same teardown locally.
    /// </summary>
    public void Death()
    {
        if (photonView.isMine)
        {
            IsDeath = true;
            photonView.RPC("RPC_Death", PhotonTargets.Others);
            
            TargetGO = null;
            boxCollider.enabled = false;
            mobAIAgent.navMeshAgent.enabled = false;
            StatusInfo.gameObject.SetActive(false);

            AroundCheckAndAttackTimer.Dispose();
            LookAtTargetTimer.Dispose();
            MoveToTargetNavAgentTimer.Dispose();
            MoveToTargetTimer.Dispose();
            ReturnPositionTimer.Dispose();

            mobAIAgent.CurrentActionState = Mob_AIAgent.ActionState.Death;
            PlayMotion_Death();
            // The network object is destroyed about 5 seconds after death (2-second delay plus
            // 3-second sink), and only if this client still owns it.
            transform.DOLocalMoveY(transform.localPosition.y - 5.0f, 3.0f).SetDelay(2.0f).OnComplete(()=> 
            {
                if (photonView.isMine)
                {
                    PhotonNetwork.Destroy(this.gameObject);
                }
            });
        }
    }

    #endregion

    #region Mob AI

    /// <summary>
    /// Restarts a repeating attack check every Attack_Delay seconds; the first check comes one
    /// delay after the call.
    /// </summary>
    public void AroundCheckAndAttack()
    {
        AroundCheckAndAttackTimer.Dispose();
        AroundCheckAndAttackTimer = Disposable.Empty;
        AroundCheckAndAttackTimer = Observable.Interval(TimeSpan.FromSeconds(Attack_Delay)).Subscribe(_ =>
        {
            Collider collider = CheckCollider_AttackRange();

            // Attacks only when the nearest player in attack range is the current target, so a
            // nearer bystander blocks the hit instead of being attacked.
            if (collider != null && collider.gameObject.Equals(TargetGO))
            {
                PlayMotion_Attack();
                // 공격 결과
                Attack(collider.name, ATK_Base);
            }

            // The loop ends itself once the agent leaves the Attack state, checked after this
            // tick's possible attack.
            if (mobAIAgent.CurrentActionState != Mob_AIAgent.ActionState.Attack)
            {
                AroundCheckAndAttackTimer.Dispose();
                AroundCheckAndAttackTimer = Disposable.Empty;
            }
        });
    }

    /// <summary>
    /// Setting a target starts both the per-frame turn and the chase; clearing TargetGO later makes
    /// both stop themselves.
    /// </summary>
    public void SetTarget(GameObject go)
    {
        this.TargetGO = go;
        LookAtTarget();
        MoveToTargetNavAgent();
    }

    /// <summary>
    /// Every frame, walks back to SpawnPostion until within 1.5 units, then halts, sets the agent
    /// state to None and ends itself, so the AI can pick a new action.
    /// </summary>
    public void ReturnPosition()
    {
        this.TargetGO = null;
        ReturnPositionTimer.Dispose();
        ReturnPositionTimer = Disposable.Empty;
        ReturnPositionTimer = Observable.EveryUpdate().Subscribe(_ =>
        {
            float distance = Vector3.Distance(this.transform.position, SpawnPostion);

            if (1.5f < distance)
            {
                if(mobAIAgent.enabled)
                {
                    mobAIAgent.navMeshAgent.SetDestination(SpawnPostion);
                    // Local height is pinned to 1.0 on every frame of the walk.
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, 1.0f, this.transform.localPosition.z);

                    Vector3 targetDir = SpawnPostion - this.transform.position;
                    targetDir = new Vector3(targetDir.x, 0f, targetDir.z);
                    if (targetDir != Vector3.zero)
                    {
                        Quaternion targetRotation = Quaternion.LookRotation(targetDir);
                        // The Slerp fraction is deltaTime × SPIN_Base; e.g. SPIN_Base 10 at 60 fps
                        // turns about a sixth of the remaining angle per frame.
                        RotationPos.rotation = Quaternion.Slerp(RotationPos.rotation, targetRotation, Time.deltaTime * SPIN_Base);
                        MoveRotationPos.rotation = RotationPos.rotation;
                    }
                }
            }
            else
            {
                if(mobAIAgent.enabled)
                {
                    mobAIAgent.navMeshAgent.SetDestination(this.transform.position);
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, 1.0f, this.transform.localPosition.z);

                    mobAIAgent.CurrentActionState = Mob_AIAgent.ActionState.None;

                    ReturnPositionTimer.Dispose();
                    ReturnPositionTimer = Disposable.Empty;
                }
            }
        });
    }

    public void MoveToTargetNavAgent()
    {
        // Plays the sighting sound each time a chase starts.
        Singleton<GameSoundManager>.Instance.PlayAttack_Mob_See(this.transform);
        MoveToTargetNavAgentTimer.Dispose();
        MoveToTargetNavAgentTimer = Disposable.Empty;
        // Chases the target each frame until within 1.5 units, then holds still by setting its own
        // position as the destination; it ends when TargetGO becomes null.
        MoveToTargetNavAgentTimer = Observable.EveryUpdate().Subscribe(_ =>
        {
            if (TargetGO != null)
            {
                float distance = Vector3.Distance(this.transform.position, TargetGO.transform.position);

                if (1.5f < distance)
                {
                    if(mobAIAgent.enabled)
                    {
                        mobAIAgent.navMeshAgent.SetDestination(TargetGO.transform.position);
                        this.transform.localPosition = new Vector3(this.transform.localPosition.x, 1.0f, this.transform.localPosition.z);
                    }
                }
                else
                {
                    if (mobAIAgent.enabled)
                    {
                        mobAIAgent.navMeshAgent.SetDestination(this.transform.position);
                        this.transform.localPosition = new Vector3(this.transform.localPosition.x, 1.0f, this.transform.localPosition.z);
                    }
                }
            }
            else
            {
                MoveToTargetNavAgentTimer.Dispose();
                MoveToTargetNavAgentTimer = Disposable.Empty;
            }
        });
    }

    public void LookAtTarget()
    {
        LookAtTargetTimer.Dispose();
        LookAtTargetTimer = Disposable.Empty;
        LookAtTargetTimer = Observable.EveryUpdate().Subscribe(_ =>
        {
            if (TargetGO != null)
            {
                Vector3 targetDir = TargetGO.transform.position - this.transform.position;
                // Height is dropped so the mob turns only around the vertical axis; a zero
                // direction is skipped because LookRotation needs a non-zero vector.
                targetDir = new Vector3(targetDir.x, 0f, targetDir.z);
                // 바라보는 방향
                if (targetDir != Vector3.zero)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(targetDir);
                    RotationPos.rotation = Quaternion.Slerp(RotationPos.rotation, targetRotation, Time.deltaTime * SPIN_Base);
                    MoveRotationPos.rotation = RotationPos.rotation;
                }
            }
            else
            {
                LookAtTargetTimer.Dispose();
                LookAtTargetTimer = Disposable.Empty;
            }
        });
    }

    /// <summary>
    /// Moves by transform translation instead of the navmesh: each frame's step is
    /// RotationPos.forward × 0.01 × MOV_Base × deltaTime, adjusted by CheckPositionArea.
    /// </summary>
    public void MoveToTarget()
    {
        MoveToTargetTimer.Dispose();
        MoveToTargetTimer = Disposable.Empty;
        MoveToTargetTimer = Observable.EveryUpdate().Subscribe(_ =>
        {
            if (TargetGO != null)
            {
                Vector3 speed = RotationPos.forward * 0.01f * MOV_Base * Time.deltaTime;
                // 장애물이 있을 경우 피해가도록 한다.
                speed = Singleton<GameStartManager>.Instance.CheckPositionArea(this.transform.localPosition, speed);
                this.transform.Translate(speed);
            }
            else
            {
                MoveToTargetTimer.Dispose();
                MoveToTargetTimer = Disposable.Empty;
            }
        });
    }

    public void PlayMotion_Idle()
    {
        // The idle motion plays the walk clip.
        PlayMotion("Zombie_Walk");
    }

    public void PlayMotion_Attack()
    {
        Singleton<GameSoundManager>.Instance.PlayAttack_Mob_ATK(this.transform);
        GamePlay.Instance.gameEffectManager.Play_fx_Mob_ATK(Postion_FxMobAtk);
        PlayMotion("Zombie_ATK");
    }

    public void PlayMotion_Death()
    {
        PlayMotion("Death_02");
    }

    public void PlayMotion_BeShot()
    {
    }

    #endregion
}
#endregion
