/*
 * Drives one character, local player or AI, through a per-frame UniRx loop. RxUpdate (player) or
 * RxUpdate_ForAI subscribes to EveryUpdate, reads input, lets the attack manager act, and moves
 * the character along RotationPos.forward at walk or dash speed, clipped by GameStartManager. The
 * loop disposes itself once the state becomes Death. Walk, Run and MoveStop change CurrentState
 * and CurrentMoveState together with the Animator and ask the Photon controller to mirror the
 * motion. Rotate turns RotationPos toward a flattened direction, copies it to MoveRotationPos, and
 * remembers the last nonzero direction for automatic turning.
 */
using System;
using UniRx;
using UnityEngine;
using InControl;

public class GameCharacter : Photon.MonoBehaviour
{
    public PlayerType CurrentPlayerType = PlayerType.None;
    public ChracterType CurrentChracterType = ChracterType.None;

    public State CurrentState = State.None;
    public AttackState CurrentAttackState = AttackState.Can_Attack;
    public MoveState CurrentMoveState = MoveState.None;
    public TargetState CurrentTargetState = TargetState.None;
    public GameObject TargetGO;
    public DPadState CurrentDPadState = DPadState.None;

    public BoxCollider boxCollider; 
    public Transform RotationPos;
    public Transform MoveRotationPos;
    public SpriteRenderer Arrow;

    public Animator animator;


    public GameCharacter_AttackManager gameCharacter_AttackManager;

    public TargetController targetController;

    public GameCharacterPhotonController gameCharacterPhotonController;

    public GameCharacterStatusInfo gameCharacterStatusInfo;

    public GameCharacterDeathController gameCharacterDeathController;

    public User_AIAgent user_AIAgent;

    public GameObject Torch_A;

    public GameObject Torch_B;

    public bool IsShield;

    public CharacterBalanceController characterBalanceController;

    public EnergyController energyController;

    public DashController dashController;

    public CharacterFXPositonController characterFXPositonController;

    public Vector3 LastLookAtPoint = Vector3.zero;

    public enum State
    {
        None,
        Move,
        Attack,
        Death
    }

    public enum AttackState
    {
        Can_Attack,
        CanNot_Attack,
    }

    public enum MoveState
    {
        None,
        Walk,
        Run,
    }

    public enum TargetState 
    {
        None,
        Targeting_Icon,
        Targeting_ForceAttack,
        Targeting_Attack,
        Targeting_Attack_Follow
    }

    public enum PlayerType
    {
        None,
        AI,
        Player,
        OtherPlayer,
    }

    public enum ChracterType
    {
        None,
        Character_10000,
        Character_10100,
        Character_10200,
    }

    public enum DPadState
    {
        None,
        Touch
    }

    // Rotate's index: 0 is movement, 4 the automatic turn; the attack turns name theirs here.
    public static class RotateState
    {
        public const int MoveRotationPos_To_TargetRotation = 1;
        public const int MoveRotationPos_To_TargetRotation_Slow = 2;
        public const int MoveRotationPos_To_TargetRotation_Immediate = 3;
    }

    public void SetState (State s)
    {
        CurrentState = s;
    }

    public void SetAttackState (AttackState s)
    {
        CurrentAttackState = s;
    }

    public void SetMoveState (MoveState s)
    {
        CurrentMoveState = s;
    }

    public void SetTargetState (TargetState s)
    {
        CurrentTargetState = s;
    }

    /// <summary>
    /// Slerp speed for attack turns; Init resets it to 200.
    /// </summary>
    public float AttackSPIN_Base = 200f;

    public void Start ()
    {
    }

    /// <summary>
    /// Returns the states to their defaults, restores AttackSPIN_Base and loads level-1 balance
    /// data.
    /// </summary>
    public void Init()
    {
        SetState(State.None);
        SetMoveState(MoveState.None);
        SetTargetState(TargetState.None);
        SetAttackState (AttackState.Can_Attack);

        AttackSPIN_Base = 200f;

        characterBalanceController.SetFirstLevelData (1);
    }


    /// <summary>
    /// All start as Disposable.Empty so disposing before the first subscription does nothing
    /// harmful.
    /// </summary>
    IDisposable RxUpdateTimer = Disposable.Empty;
    IDisposable ShieldTimer = Disposable.Empty;
    IDisposable MoveTimer = Disposable.Empty;

    public void OnDestroy()
    {
        // Ends the shield expiry and the update loop so their callbacks no longer touch this
        // object.
        ShieldTimer.Dispose ();

        RxUpdateTimer.Dispose ();
        RxUpdateTimer = Disposable.Empty;
    }

    void CheckDPad()
    {
        InputDevice device = InputManager.ActiveDevice;
        if (device.Direction.IsPressed)
        {
            CurrentDPadState = DPadState.Touch;

            // Holding attack with a target in range leaves turning to the attack code; a
            // forced-attack target blocks stick turning too.
            if (device.Action1.IsPressed && CurrentAttackState == AttackState.Can_Attack && gameCharacter_AttackManager.IsTargetInAttackArea())
            {
                return;
            }
            
            if (CurrentTargetState == TargetState.Targeting_ForceAttack)
            {
                return;
            }

            float h = device.Direction.X;
            float v = device.Direction.Y;

            // Index 0 is the movement turn. The stick's X and Y map to world x and z.
            Rotate (0, false, new Vector3 (h, 0f, v));

            if (CurrentState == State.Move) 
            {
                //공격추적중이면 추적을 취소한다.
                if (CurrentTargetState == TargetState.Targeting_Attack || CurrentTargetState == TargetState.Targeting_Attack_Follow) {
                    // Drops back to icon targeting and walking so the stick takes over movement.
                    SetTargetState (GameCharacter.TargetState.Targeting_Icon);

                    Walk ();
                }
            }
        }
        else
        {
            CurrentDPadState = DPadState.None;
        }
    }

    public void RxUpdate ()
    {
        // Disposing the old loop first keeps just one subscription however often this is called.
        RxUpdateTimer.Dispose ();
        RxUpdateTimer = Disposable.Empty;

        RxUpdateTimer = Observable.EveryUpdate().Subscribe ((_) => 
        {
            // Death ends the loop from inside its own callback.
            if (CurrentState == State.Death)
            {
                RxUpdateTimer.Dispose ();
                RxUpdateTimer = Disposable.Empty;
                return;
            }

            CheckDPad ();

            dashController.CheckRunButton ();

            // 보호막이면 공격을 할 수 없다.
            if (!IsShield)
            {
                gameCharacter_AttackManager.CheckAttack ();
            }

            // Targeted attacks are still checked while shielded; only CheckAttack is skipped.
            gameCharacter_AttackManager.CheckTargetAttack ();

            if (CurrentState == State.Move) 
            {
                if (CurrentMoveState == MoveState.Walk) 
                {
                    // Per-frame step is forward * 0.01 * MOV_Base * deltaTime. Example: MOV_Base
                    // 500 at 60 fps gives about 0.083 units per frame.
                    Vector3 dir = RotationPos.forward * 0.01f * characterBalanceController.MOV_Base * Time.deltaTime;

                    dir = Singleton<GameStartManager>.Instance.CheckPositionArea (transform.localPosition, dir);

                    transform.Translate (dir);
                }
                else if (CurrentMoveState == MoveState.Run)
                {
                    // Dashing spends stamina each frame; once SubStemina returns false, OverHit is
                    // triggered and the character falls back to walking.
                    if (dashController.SubStemina ()) {
                        Vector3 dir = RotationPos.forward * 0.01f * characterBalanceController.DASH_Base * Time.deltaTime;

                        dir = Singleton<GameStartManager>.Instance.CheckPositionArea (transform.localPosition, dir);

                        transform.Translate (dir);
                    } else {
                        dashController.OverHit ();
                        Walk ();
                    }
                }
            }

            AnimationCheck ();

            CheckAutoRotate ();
        });
    }

    /// <summary>
    /// With the stick released, keeps turning toward LastLookAtPoint through index 4, unless attack
    /// targeting holds a live target.
    /// </summary>
    void CheckAutoRotate()
    {
        InputDevice device = InControl.InputManager.ActiveDevice;
        if (!device.Direction.IsPressed)
        {
            if (CurrentTargetState == TargetState.Targeting_ForceAttack || CurrentTargetState == TargetState.Targeting_Attack) 
            {
                if (TargetGO != null) 
                {
                    return;
                }
            }

            if (LastLookAtPoint != Vector3.zero) 
            {
                Rotate (4, false, LastLookAtPoint);
            }
        }
    }


    public void RxUpdate_ForAI ()
    {
        RxUpdateTimer.Dispose ();
        RxUpdateTimer = Disposable.Empty;

        RxUpdateTimer = Observable.EveryUpdate().Subscribe ((_) => 
        {
            // Patrol is checked before Death, so the loop returns early without disposing while
            // the AI patrols.
            if (user_AIAgent.CurrentActionState == User_AIAgent.ActionState.Patrol)
            {
                return;
            }

            if (CurrentState == State.Death)
            {
                RxUpdateTimer.Dispose ();
                RxUpdateTimer = Disposable.Empty;
                return;
            }

            // The AI loop only walks; it reads no input and never runs or dashes.
            gameCharacter_AttackManager.CheckTargetAttack ();

            if (CurrentState == State.Move) 
            {
                if (CurrentMoveState == MoveState.Walk) 
                {
                    Vector3 dir = RotationPos.forward * 0.01f * characterBalanceController.MOV_Base * Time.deltaTime;

                    dir = Singleton<GameStartManager>.Instance.CheckPositionArea (transform.localPosition, dir);
                    transform.Translate (dir);
                }
            }

            AnimationCheck ();
        });
    }
                        

    /// <summary>
    /// For startBuff.Shield seconds the character cannot use CheckAttack, has its collider off and
    /// moves at speeds scaled by SpeedUp.
    /// </summary>
    public void Shield()
    {
        IsShield = true;

        boxCollider.enabled = false;

        BalanceData_StartBuff startBuff = Singleton<CharacterBalanceDataManager>.Instance.GetStartBuff ();

        // Unscaled speeds are captured for the timer to restore, e.g. MOV_Base 4 with SpeedUp 1.5
        // becomes 6 and returns to 4.
        float baseSpeed = characterBalanceController.MOV_Base;
        float dashBaseSpeed = characterBalanceController.DASH_Base;

        characterBalanceController.MOV_Base = characterBalanceController.MOV_Base * startBuff.SpeedUp;
        characterBalanceController.DASH_Base = characterBalanceController.DASH_Base * startBuff.SpeedUp;

        GamePlay.Instance.gameEffectManager.Play_fx_Shield (characterFXPositonController.Position_FxHeal, startBuff.Shield);


        // Replaces any pending expiry with a new one.
        ShieldTimer.Dispose ();
        ShieldTimer = Observable.Timer ( TimeSpan.FromSeconds( startBuff.Shield))
            .Subscribe ((_) => {
                IsShield = false;

                boxCollider.enabled = true;
                characterBalanceController.MOV_Base = baseSpeed;
                characterBalanceController.DASH_Base = dashBaseSpeed;
            });
    }

    void AnimationCheck()
    {
        // During a targeted attack, forces the Move layer back to MoveIdle.
        if (CurrentState == State.Attack && CurrentTargetState == TargetState.Targeting_Attack) {

            //move 를 플레이하고 있는게 없으면...
            if (!animator.GetCurrentAnimatorStateInfo (animator.GetLayerIndex ("Move")).IsName ("MoveIdle")) {
                animator.Play ("MoveIdle");
            }
        }
    }

    public void Attack_Basic()
    {
        gameCharacter_AttackManager.Attack_Basic ();
    }

    public void Walk()
    {
        // Walk is refused while attacking or attack-targeting.
        if (CurrentState == State.Attack) 
        {
            return;
        }

        if (CurrentTargetState == TargetState.Targeting_Attack) 
        {
            return;
        }

        // Acts only on a change of move state. From Run it sets the animator's MoveState to 2;
        // from None it plays Walk directly.
        if (CurrentMoveState != MoveState.Walk)
        {
            SetState (State.Move);

            if (CurrentMoveState == MoveState.Run)
            {
                animator.SetInteger ("MoveState", 2);
            }
            else
            {
                animator.Play ("Walk");
            }

            SetMoveState (MoveState.Walk);
            animator.SetInteger ("AttackState", 0);
            animator.Play ("NoFire");
            // Clears the animator transform's local rotation and position.
            animator.transform.localEulerAngles = new Vector3 (0, 0, 0);
            animator.transform.localPosition = new Vector3 (0, 0, 0);

            gameCharacterPhotonController.PlayMotion_Walk ();
        }
    }

    public void Run()
    {
        if (CurrentState == State.Attack) 
        {
            return;
        }

        // From None it plays Run directly; from Walk it sets the animator's MoveState to 1. Either
        // way the dash effect plays.
        if (CurrentMoveState != MoveState.Run)
        {
            SetState (State.Move);

            if (CurrentMoveState == MoveState.None)
            {
                animator.Play ("Run");
            }
            else if (CurrentMoveState == MoveState.Walk)
            {
                animator.SetInteger ("MoveState", 1);
            }

            SetMoveState (MoveState.Run);
            animator.SetInteger ("AttackState", 0);
            animator.Play ("NoFire");
            animator.transform.localEulerAngles = new Vector3 (0, 0, 0);

            GamePlay.Instance.gameEffectManager.Play_fx_Dash (characterFXPositonController.Position_FxDash);
            gameCharacterPhotonController.PlayMotion_Run ();
        }
    }

    public void MoveStop()
    {
        // MoveTimer is disposed and the Move animation returns to MoveIdle.
        if (CurrentMoveState != MoveState.None) {
            MoveTimer.Dispose ();
            MoveTimer = Disposable.Empty;

            SetMoveState (MoveState.None);
            animator.Play ("MoveIdle");
        }
    }

    public void Active_SpecialAttack()
    {
        gameCharacter_AttackManager.specialAttack.Active_SpecialAttack ();
    }

    public void SetSpecialAttack()
    {
        // The int Range excludes 4, so the special type is 1, 2 or 3.
        gameCharacter_AttackManager.specialAttack.specialItemType = (WeaponManager.SpecialItemType)UnityEngine.Random.Range(1, 4);
    }

    public void Rotate(int index, bool isAttack, Transform target)
    {
        Vector3 lookAtPoint = target.position - transform.position;

        Rotate (index, isAttack, lookAtPoint);
    }
    
    public void Rotate(int index, bool isAttack, Vector3 lookAtPoint)
    {
        // No turning while in the Attack state, whatever the index.
        if (CurrentState == State.Attack) 
        {
            return;
        }

        // Height is dropped; a zero result keeps the previous LastLookAtPoint. Example: (0, 0.5,
        // 0) flattens to zero, so the character keeps its last heading.
        lookAtPoint = new Vector3 (lookAtPoint.x, 0f, lookAtPoint.z);

        if (lookAtPoint.x != 0f || lookAtPoint.z != 0f) {
            if (!lookAtPoint.Equals (LastLookAtPoint)) {
                LastLookAtPoint = lookAtPoint;
            }
        }

        if (LastLookAtPoint != Vector3.zero) {
            Quaternion lookRotation = Quaternion.LookRotation (LastLookAtPoint, Vector3.up);

            if(isAttack)
            {
                // Slerp clamps its factor to 1, so AttackSPIN_Base 200 at 60 fps (about 3.3) turns
                // fully in one frame.
                RotationPos.rotation = Quaternion.Slerp (RotationPos.rotation, lookRotation, Time.deltaTime * AttackSPIN_Base);
            }
            else
            {
                RotationPos.rotation = Quaternion.Slerp(RotationPos.rotation, lookRotation, Time.deltaTime * characterBalanceController.SPIN_Base);
            }
            // MoveRotationPos always ends with the same rotation as RotationPos.
            MoveRotationPos.rotation = RotationPos.rotation;
        }
    }

    public void DropStars()
    {
        //내가 소유한 별의 양 * DieDropPoint 만큼 떨어진다.
        int dropCount = (int)((int)gameCharacterStatusInfo.StarPoint * characterBalanceController.DieDropPoint);

        // Example: StarPoint 40 and DieDropPoint 0.25 drop 10 stars; the cast truncates fractions,
        // and a result of 0 drops none.
        if (dropCount > 0) {
            gameCharacterPhotonController.DropStar (dropCount);
        }
    }
}
