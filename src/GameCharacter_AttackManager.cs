/*
 * Drives a character's basic attack: it picks targets from the attack area's range and
 * field-of-view checks, turns or moves toward them, plays the attack motion and reports damage
 * over the network. CheckAttack reads the action button, and CheckTargetAttack advances the
 * targeting state stored on gameCharacter through None, Targeting_Icon, Targeting_Attack,
 * Targeting_ForceAttack and Targeting_Attack_Follow. Attack_Basic and SetTarget move between those
 * states. In this class only PlayAttackMotion sets CanNot_Attack, and two UniRx timers end that
 * lockout. The range checks here scale the attack area's values by 2.5.
 */
using UnityEngine;
using UniRx;


public class GameCharacter_AttackManager : MonoBehaviour
{
    public GameCharacter gameCharacter;
    public AttackArea attackArea;
    public SpriteRenderer attackArea_Image;
    public SpecialAttack specialAttack;
	
	/// <summary>
	/// Pending timer that sets Can_Attack again after Attack_Delay_Base seconds. It starts as
	/// Disposable.Empty so that PlayAttackMotion and OnDestroy can dispose it before any attack has
	/// run.
	/// </summary>
	private System.IDisposable AttackCheckTimer = Disposable.Empty;
	/// <summary>
	/// Pending timer that returns the character to Move and Walk after Move_Delay seconds. Like
	/// AttackCheckTimer, it is replaced on every attack.
	/// </summary>
	private System.IDisposable AttackAfterMoveCheckTimer = Disposable.Empty;

    /// <summary>
    /// Reads the active InControl device. While Action1 is held, the attack area sprite is shown,
    /// an icon-only target is promoted to Targeting_Attack and the character's own Attack_Basic is
    /// invoked. On release the sprite is hidden.
    /// </summary>
    public void CheckAttack()
    {
        var device = InControl.InputManager.ActiveDevice;

        if (device.Action1.IsPressed)
        {
			if (!attackArea_Image.enabled)
			{
				attackArea_Image.enabled = true;
			}
			if (gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Icon)
			{
				gameCharacter.SetTargetState(GameCharacter.TargetState.Targeting_Attack);
			}
            gameCharacter.Attack_Basic();
		}
        else
        {
            if (attackArea_Image.enabled)
			{
				attackArea_Image.enabled = false;
			}
        }
    }
	
	/// <summary>
	/// The kill is counted locally before the damage is sent, as the hit removes ATK_Base less the
	/// target's DEF_Base; e.g. CurrentHP 28 with ATK_Base 30 and DEF_Base 2 counts, 29 does not.
	/// </summary>
	public void AddDamage(string name){
		// TargetGO must be set and must carry an EnergyController, because this check reads it
		// twice without a null test.
		if(gameCharacter.TargetGO.GetComponent<EnergyController>().CurrentHP  <= gameCharacter.characterBalanceController.ATK_Base - gameCharacter.TargetGO.GetComponent<EnergyController>().DEF_Base) {
			gameCharacter.gameCharacterStatusInfo.KillCount++;
		}
		// The target's name and the unreduced ATK_Base are sent; the DEF_Base subtraction above
		// only decides the local kill count.
		gameCharacter.gameCharacterPhotonController.Attack(name,gameCharacter.characterBalanceController.ATK_Base);
	}
	
	/// <summary>
	/// Returns false when there is no target. Otherwise it casts a ray from the attack collider
	/// toward the target, FieldOfViewRange * 2.5 long, so a FieldOfViewRange of 4 reaches 10 units.
	/// RaycastAll reports every collider on the ray, so objects in between do not hide the target.
	/// </summary>
	public bool IsTargetInAttackArea()
	{
        bool result = false;
        if(gameCharacter.TargetGO != null)
        {
            Vector3 direction = gameCharacter.TargetGO.transform.position - attackArea.AttackArea_Collider.position;
			RaycastHit[] hits = Physics.RaycastAll (attackArea.AttackArea_Collider.position, direction, attackArea.FieldOfViewRange * 2.5f);
			if(hits != null)
			{
				for(int i = 0 ; i < hits.Length ; i ++)
				{
					if(hits[i].collider.gameObject.Equals(gameCharacter.TargetGO))
					{
						result = true;
						break;
					}
				}
			}
        }
		return result;
	}
	
	/// <summary>
	/// Advances the target state machine one step, running one branch chosen by CurrentTargetState.
	/// The Targeting_Attack branch is reached only when the first branch's Can_Attack or target
	/// test fails.
	/// </summary>
	public void CheckTargetAttack()
	{
		if((gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_ForceAttack
			|| gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Attack)
			&& gameCharacter.CurrentAttackState == GameCharacter.AttackState.Can_Attack
			&& gameCharacter.TargetGO != null)
		{
					// The character turns toward the target before aiming, and a target lying on
					// the ray within AttackRange * 2.5 halts movement.
					gameCharacter.Rotate(GameCharacter.RotateState.MoveRotationPos_To_TargetRotation,true,gameCharacter.TargetGO.transform);
	                Vector3 attackPos = attackArea.AttackArea_Collider.position;
	                Vector3 direction = gameCharacter.TargetGO.transform.position - attackPos;
					RaycastHit[] raycastHits = Physics.RaycastAll (attackPos, 
					                                               direction, 
					                                               attackArea.AttackRange * 2.5f
					                                              );
					if(raycastHits != null)
					{
						for(int i = 0 ; i < raycastHits.Length ; i ++)
						{
							if(raycastHits[i].collider.gameObject.Equals(gameCharacter.TargetGO))
							{
								gameCharacter.MoveStop();
								break;
							}
						}
					}
					
					bool checkTargetInSphere = false;
					if(!checkTargetInSphere)
					{
						// The sphere test, not the ray, decides whether the attack fires. Damage
						// is sent only if PlayAttackMotion actually starts a swing.
						Collider[] colliders = Physics.OverlapSphere(attackPos,attackArea.AttackRange * 2.5f);
						if(colliders != null)
						{
							for(int i = 0 ; i < colliders.Length ; i ++)
							{
								if(colliders[i].gameObject.Equals(gameCharacter.TargetGO))
								{
									checkTargetInSphere = true;
									gameCharacter.SetTargetState(GameCharacter.TargetState.Targeting_Attack);
									if(PlayAttackMotion())
									{
                                        AddDamage(colliders[i].gameObject.name);
									}
									break;
								}
							}
						}
					}
					
					// Distance is measured from the character's own position, not the attack
					// collider. A target outside the sphere but within range of the character
					// therefore changes no state and is tested again on the next call. Farther
					// targets switch to Move and Targeting_Attack_Follow.
					if(!checkTargetInSphere)
					{
						float distance = Vector3.Distance(transform.position,gameCharacter.TargetGO.transform.position);
						if(distance > attackArea.AttackRange * 2.5f )
						{
							gameCharacter.SetState(GameCharacter.State.Move);
							gameCharacter.SetTargetState(GameCharacter.TargetState.Targeting_Attack_Follow);
						}
					}
		}
		else if(gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Attack_Follow)
		{
			// While following, the ray points along MoveRotationPos's facing rather than at the
			// target. The attack fires only once the slow rotation below has lined the character
			// up.
			RaycastHit[] raycastHits = Physics.RaycastAll (attackArea.AttackArea_Collider.position, 
			                                               gameCharacter.MoveRotationPos.transform.forward, 
			                                               attackArea.AttackRange * 2.5f
			                                               );
			if(raycastHits != null)
			{
				for(int i = 0 ; i < raycastHits.Length ; i ++)
				{
					if(raycastHits[i].collider.gameObject.Equals(gameCharacter.TargetGO))
					{
						gameCharacter.SetTargetState(GameCharacter.TargetState.Targeting_Attack);
                        if (PlayAttackMotion())
                        {
                            AddDamage(raycastHits[i].collider.gameObject.name);
                        }
                        break;
                    }
				}
			}
			
			if(gameCharacter.TargetGO != null)
			{
				gameCharacter.Rotate(GameCharacter.RotateState.MoveRotationPos_To_TargetRotation_Slow,false,gameCharacter.TargetGO.transform);
			}
		}
		else if(gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Icon)
		{
			// An icon target is dropped once nothing remains in the field-of-view range.
			Collider target = attackArea.CheckCollider_FieldOfViewRange();
			
			if(target == null)
			{
				SetTarget(null);
			}
		}
        else if (gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Attack)
        {
			// If attacking is allowed but there is no target, a collider in attack range starts
			// this class's Attack_Basic. Otherwise the state falls back to Targeting_Icon and the
			// character walks.
			if (gameCharacter.CurrentAttackState == GameCharacter.AttackState.Can_Attack
                && gameCharacter.TargetGO == null)
            {
                Collider target = attackArea.CheckCollider_AttackRange();

                if (target != null)
                {
                    Attack_Basic();
                }
                else
                {
                    gameCharacter.SetTargetState(GameCharacter.TargetState.Targeting_Icon);
					gameCharacter.Walk();
                }
            }
        }
	}
	
	/// <summary>
	/// The editor gizmos use fixed sizes, a ray of length 1 and a sphere of radius 0.8, not the
	/// AttackRange-based values used by the checks.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.DrawRay(
			attackArea.AttackArea_Collider.position,
			gameCharacter.MoveRotationPos.transform.forward * 1
			);
		
		Gizmos.DrawWireSphere(
			attackArea.AttackArea_Collider.position,
			0.8f
			);
	}

    /// <summary>
    /// Switching to a different target, or to null, first calls DisableTarget on the old one;
    /// passing the current target again skips that. A non-null target becomes TargetGO in
    /// Targeting_Attack and the view snaps toward it, with EnableTarget called only for a locally
    /// owned Player. Null clears the target and returns the character to None and Move.
    /// </summary>
    public void SetTarget(GameObject target)
    {
        if (gameCharacter.TargetGO != null && !gameCharacter.TargetGO.Equals(target))
        {
            gameCharacter.TargetGO.GetComponent<TargetController>().DisableTarget();
        }

        if (target != null)
        {
            gameCharacter.TargetGO = target;
            gameCharacter.SetTargetState(GameCharacter.TargetState.Targeting_Attack);
            if (gameCharacter.photonView.isMine && gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.Player)
            {
                target.GetComponent<TargetController>().EnableTarget();
            }
            gameCharacter.Rotate(GameCharacter.RotateState.MoveRotationPos_To_TargetRotation_Immediate, false, target.transform);
        }
        else
        {
            gameCharacter.TargetGO = null;
            gameCharacter.SetTargetState(GameCharacter.TargetState.None);
            gameCharacter.SetState(GameCharacter.State.Move);
        }
    }
	
	/// <summary>
	/// Returns the field-of-view collider for AI use, or null while the character is shielded. It
	/// changes no state.
	/// </summary>
	public Collider Attack_Basic_ForAI()
	{
		Collider collider = null;
		if(!gameCharacter.IsShield)
		{
			collider = attackArea.CheckCollider_FieldOfViewRange();
		}
		return collider;
	}

    /// <summary>
    /// Acts only when the character is not already attacking, attacks are allowed, and the target
    /// state is None, Targeting_Icon or Targeting_Attack. A collider in attack range wins over one
    /// that is only in view: it becomes the target, its state is overridden to
    /// Targeting_ForceAttack, and movement stops. A field-of-view collider is only targeted, so
    /// CheckTargetAttack will chase it. With neither, a bare swing plays when no D-pad direction is
    /// held. Returns true only when a target was set.
    /// </summary>
    public bool Attack_Basic()
    {
        bool result = false;
        if(gameCharacter.CurrentState != GameCharacter.State.Attack 
			&& gameCharacter.CurrentAttackState == GameCharacter.AttackState.Can_Attack)
        {
            if (
				gameCharacter.CurrentTargetState == GameCharacter.TargetState.None 
				|| gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Icon
				||  gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Attack
				)
            {
                Collider colliderAttackRange = attackArea.CheckCollider_AttackRange();
                Collider colliderFieldOfViewRange = attackArea.CheckCollider_FieldOfViewRange();

                if (colliderAttackRange != null)
                {
                    result = true;
                    SetTarget(colliderAttackRange.gameObject);
                    gameCharacter.CurrentTargetState = GameCharacter.TargetState.Targeting_ForceAttack;
                    gameCharacter.MoveStop();
                }
                else if (colliderFieldOfViewRange != null)
                {
                    result = true;
                    SetTarget(colliderFieldOfViewRange.gameObject);
                }
                else
                {
                    if (gameCharacter.CurrentDPadState == GameCharacter.DPadState.None)
                    {
                        PlayAttackMotion();
                    }
                }
            }
        }
		return result;
    }

    /// <summary>
    /// Spends one attack: it returns false unless Can_Attack is set, and otherwise enters Attack,
    /// blocks further attacks and stops movement. Each old timer is disposed before its
    /// replacement, so an earlier attack's callbacks cannot fire late. For example, with
    /// Attack_Delay_Base 0.5 and Move_Delay 0.3, the character walks again after 0.3 s but can
    /// attack only after 0.5 s.
    /// </summary>
    bool PlayAttackMotion()
    {
        bool result = false;
		if(gameCharacter.CurrentAttackState == GameCharacter.AttackState.Can_Attack)
        {
            gameCharacter.SetState(GameCharacter.State.Attack); 
			gameCharacter.SetAttackState(GameCharacter.AttackState.CanNot_Attack);
            result = true;
			gameCharacter.MoveStop();
			AttackCheckTimer.Dispose();
			AttackCheckTimer = Disposable.Empty;
			AttackCheckTimer = Observable.Timer(System.TimeSpan.FromSeconds(gameCharacter.characterBalanceController.Attack_Delay_Base)).Subscribe(_ =>
			{
				gameCharacter.SetAttackState(GameCharacter.AttackState.Can_Attack);

			});

			AttackAfterMoveCheckTimer.Dispose();
			AttackAfterMoveCheckTimer = Disposable.Empty;
			AttackAfterMoveCheckTimer = Observable.Timer(System.TimeSpan.FromSeconds(gameCharacter.characterBalanceController.Move_Delay)).Subscribe(_ =>
			{
				gameCharacter.SetState(GameCharacter.State.Move);
				gameCharacter.Walk();
			});
			
			// The Attack animation starts only from NoFire or AttackIdle on the Attack layer, so a
			// swing that is already playing is not restarted.
			if(gameCharacter.animator.GetCurrentAnimatorStateInfo(gameCharacter.animator.GetLayerIndex("Attack")).IsName("NoFire"))
			{
				gameCharacter.animator.Play("Attack");
			}
			else if(gameCharacter.animator.GetCurrentAnimatorStateInfo(gameCharacter.animator.GetLayerIndex("Attack")).IsName("AttackIdle"))
			{
				gameCharacter.animator.Play("Attack"); 
			}

			// Character types other than the three below get no sound or effect, but the
			// PlayMotion_Attack call at the end still runs.
			gameCharacter.animator.transform.localEulerAngles = new Vector3(0,45,0);
			// 사운드 재생 + 이펙트 생성
			if(gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10000)
			{
				Singleton<GameSoundManager>.Instance.PlayAttack_10000(this.transform);
				GamePlay.Instance.gameEffectManager.Play_fx_Gun_0(gameCharacter.characterFXPositonController.Position_FxGun);
			}
			else if(gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10100)
			{
				Singleton<GameSoundManager>.Instance.PlayAttack_10100(this.transform);
				GamePlay.Instance.gameEffectManager.Play_fx_Gun_1(gameCharacter.characterFXPositonController.Position_FxGun);
			}
			else if(gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10200)
			{
				Singleton<GameSoundManager>.Instance.PlayAttack_10200(this.transform);
				GamePlay.Instance.gameEffectManager.Play_fx_Gun_2(gameCharacter.characterFXPositonController.Position_FxGun);
			}
			
			gameCharacter.gameCharacterPhotonController.PlayMotion_Attack();
        }
		return result;
    }

	/// <summary>
	/// Disposes the cooldown and move timers.
	/// </summary>
	public void OnDestroy()
	{
		AttackCheckTimer.Dispose();
		AttackCheckTimer = Disposable.Empty;
		AttackAfterMoveCheckTimer.Dispose();
		AttackAfterMoveCheckTimer = Disposable.Empty;
	}
	
	/// <summary>
	/// Returns null for a null or empty array, or for one holding no Mob or Player. It sorts the
	/// passed array in place by distance from this character, nearest first, then sets the first
	/// entry that is this character's own object to null, so the caller's array is changed.
	/// </summary>
	public Collider CheckAttackPriority(Collider[] colliders)
	{
		Collider collider = null;
		int hp = int.MaxValue;
		GameDefine.Tag TargetTag = GameDefine.Tag.None;
		
		if(colliders != null
			&& colliders.Length > 0)
		{
			for(int i = 0 ; i < colliders.Length ; i ++)
			{
				for(int j = i+1 ; j < colliders.Length ; j ++)
				{
					Collider A = colliders[i];
					Collider B = colliders[j];
					float distance_A = Vector3.Distance(this.transform.position,A.transform.position);
					float distance_B = Vector3.Distance(this.transform.position,B.transform.position);
					if(distance_A > distance_B)
					{
						colliders[i] = colliders[j];
						colliders[j] = A;
					}
				}
			}
			
			for(int i = 0 ; i < colliders.Length; i ++)
			{
				if(colliders[i].gameObject.Equals(gameCharacter.gameObject))
				{
					colliders[i] = null;
					break;
				}
			}
			
			// Walking from nearest to farthest: the first Mob or Player seen is taken, and a
			// Player seen after a chosen Mob replaces it. Within the chosen tag, a lower CurrentHP
			// replaces the choice, with ties keeping the nearer one. In Targeting_Attack or
			// Targeting_Icon, the current TargetGO replaces the choice when no earlier rule took
			// it. Other tags are never picked. For example, a Mob with 30 HP, then a Player with
			// 50 HP, then a Player with 20 HP, in order of distance, yields the 20 HP Player.
			for(int i = 0 ; i < colliders.Length ; i ++)
			{
				Collider C = colliders[i];
				if(C != null)
				{
					bool check = false;

					if(!check && TargetTag == GameDefine.Tag.Mob)
					{
						if(C.gameObject.tag.Equals(GameDefine.Tag.Player.ToString()))
						{
							check = true;
							TargetTag = GameDefine.Tag.Player;
							hp = C.gameObject.GetComponent<EnergyController>().CurrentHP;
							collider = C;
						}
					}

					if(!check)
					{
						if(TargetTag == GameDefine.Tag.Mob)
						{
							if(C.gameObject.tag.Equals(GameDefine.Tag.Mob.ToString()))
							{
								if(hp > C.gameObject.GetComponent<EnergyController>().CurrentHP)
								{
									check = true;
									TargetTag = GameDefine.Tag.Mob;
									hp = C.gameObject.GetComponent<EnergyController>().CurrentHP;
									collider = C;
								}
							}
						}
						else if(TargetTag == GameDefine.Tag.Player)
        				{
							if(C.gameObject.tag.Equals(GameDefine.Tag.Player.ToString()))
							{
								if(hp > C.gameObject.GetComponent<EnergyController>().CurrentHP)
								{
									check = true;
									TargetTag = GameDefine.Tag.Player;
									hp = C.gameObject.GetComponent<EnergyController>().CurrentHP;
									collider = C;
								}
							}
						}
					}
					
					if(!check)
        			{
						if(gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Attack
			            	|| gameCharacter.CurrentTargetState == GameCharacter.TargetState.Targeting_Icon)
						{
							if(C.gameObject.Equals(gameCharacter.TargetGO))
							{
								if(gameCharacter.TargetGO.tag.Equals(GameDefine.Tag.Mob.ToString()))
								{
									check = true;
									TargetTag = GameDefine.Tag.Mob;
									hp = gameCharacter.TargetGO.GetComponent<EnergyController>().CurrentHP;
									collider = gameCharacter.TargetGO.GetComponent<Collider>();
								}
								else if(gameCharacter.TargetGO.tag.Equals(GameDefine.Tag.Player.ToString()))
								{
									check = true;
									TargetTag = GameDefine.Tag.Player;
									hp = gameCharacter.TargetGO.GetComponent<EnergyController>().CurrentHP;
									collider = gameCharacter.TargetGO.GetComponent<Collider>();
								}
							}
						}
					}
					
					if(!check
						&& TargetTag == GameDefine.Tag.None)
					{
						if(C.gameObject.tag.Equals(GameDefine.Tag.Mob.ToString()))
						{
							check = true;
							TargetTag = GameDefine.Tag.Mob;
							hp = C.gameObject.GetComponent<EnergyController>().CurrentHP;
							collider = C;
						}
						else if(C.gameObject.tag.Equals(GameDefine.Tag.Player.ToString()))
						{
							check = true;
							TargetTag = GameDefine.Tag.Player;
							hp = C.gameObject.GetComponent<EnergyController>().CurrentHP;
							collider = C;
						}
					}
				}
			}
		}
		return collider;
	}
}
