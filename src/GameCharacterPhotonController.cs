/*
 * Keeps one networked character in step across Photon clients. On instantiation it reads the spawn
 * type from instantiation data and classifies the character as AI, the local player or another
 * player. It then sets up parenting, visuals and starting stats for that role. Each public sender
 * checks photonView.isMine and then fires an RPC, so only the owning client broadcasts state, and
 * the matching RPC_ method applies the received values on each receiver. A half-second timer
 * pushes stamina only when it changes and is disposed in OnDestroy.
 */
using System;
using UnityEngine;
using UniRx;

public class GameCharacterPhotonController : Photon.PunBehaviour {
	public GameCharacter gameCharacter;
	/// <summary>
	/// Last stamina value sent by the polling timer; it starts at 0, so the first tick sends unless
	/// CurrentST is also 0.
	/// </summary>
	private float sendBufferStemina = 0;
	/// <summary>
	/// Handle of the stamina polling subscription; it stays Disposable.Empty until
	/// CheckTimer_Stemina runs, so disposing it earlier does nothing.
	/// </summary>
	System.IDisposable CheckTimerStemina = Disposable.Empty;
	public override void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		this.gameObject.name = "GameCharacter_" + photonView.viewID;
		// Slot 0 of instantiationData carries the spawn type; only the AI value is told apart, and
		// any other value becomes Player or OtherPlayer by ownership.
		int type = Convert.ToInt32(photonView.instantiationData [0]);
		if (type == (int)CharacterManager.PlayerType.AI) 
		{
			gameCharacter.CurrentPlayerType = GameCharacter.PlayerType.AI;
		}else
		{
			// The client that owns the view sees Player, and every other client sees OtherPlayer
			// for the same object.
			if (photonView.isMine) {
				gameCharacter.CurrentPlayerType = GameCharacter.PlayerType.Player;
			} else 
			{
				gameCharacter.CurrentPlayerType = GameCharacter.PlayerType.OtherPlayer;
			}
		}
		if (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.Player) 
		{
			this.gameObject.tag = "Player";
			this.transform.SetParent (GamePlay.Instance.PlayerPos);
			gameCharacter.boxCollider.enabled = true;
			gameCharacter.Torch_A.SetActive(true);
			gameCharacter.Torch_B.SetActive(true);
			gameCharacter.gameCharacterStatusInfo.gameObject.SetActive(true);
			gameCharacter.Arrow.gameObject.SetActive (true);
			gameCharacter.Init ();
			gameCharacter.RxUpdate ();
			// Only the local player starts stamina polling here; AI characters get it in
			// OnMasterClientSwitched, not on instantiation.
			CheckTimer_Stemina ();
			SetNickName (Singleton<InstantDeviceID>.Instance.GetNickName ());
			// Carried-over stats are restored before the Set calls below, so the values those
			// calls broadcast already include the restored ones.
			ReStartAndRestore ();
			SetStarPoint ();
			SetEnergy ();
			SetStemina ();
			SetDefencePower ();
		}else 
		if (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.OtherPlayer) 
		{

			this.gameObject.tag = "Player";
			this.transform.SetParent (GamePlay.Instance.OtherPlayerPos);
			gameCharacter.boxCollider.enabled = true;
			// Torches stay off for remote players and AI; only the local player's are switched on.
			gameCharacter.Torch_A.SetActive(false);
			gameCharacter.Torch_B.SetActive(false);
			gameCharacter.gameCharacterStatusInfo.gameObject.SetActive(true);
			gameCharacter.Arrow.gameObject.SetActive (true);
		}else 
		if (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.AI) 
		{
			this.gameObject.tag = "Player";
			this.transform.SetParent (GamePlay.Instance.AIPlayerPos);
			// For AI, slot 1 of the spawn data holds the position and slot 2 holds the nickname.
			this.transform.position = (Vector3)photonView.instantiationData [1];
			string nick = photonView.instantiationData [2].ToString ();
			gameCharacter.Init (); 
			gameCharacter.RxUpdate_ForAI ();
			SetNickName (nick);
			SetStarPoint ();
			SetEnergy ();
			SetStemina ();
			SetDefencePower ();
			gameCharacter.user_AIAgent.StartAI ();

			gameCharacter.boxCollider.enabled = true;
			gameCharacter.Torch_A.SetActive(false);
			gameCharacter.Torch_B.SetActive(false);
			gameCharacter.gameCharacterStatusInfo.gameObject.SetActive(true);
			gameCharacter.Arrow.gameObject.SetActive (true);
		}

		// Shield runs locally on every client for every role, without going through RPC_Shield.
		gameCharacter.Shield ();
	}
	/// <summary>
	/// Runs only when the result panel's IsRetry is 2, and sets it to 3 so a later instantiation
	/// skips the restore until IsRetry is 2 again. It copies level, exp, points and base stats from
	/// the panel into the controllers, calls inGameLvUp.AddExp, and then sends the resulting stats
	/// to the other clients through SyncUpgrade.
	/// </summary>
	void ReStartAndRestore()
	{
		if (Main.Instance.result_Panel.IsRetry == 2) {
			Main.Instance.result_Panel.IsRetry = 3;
			gameCharacter.characterBalanceController.Lv = Main.Instance.result_Panel.Lv;
			gameCharacter.characterBalanceController.LvMax =Main.Instance.result_Panel.LvMax; 
			gameCharacter.characterBalanceController.Exp = Main.Instance.result_Panel.Exp;
			gameCharacter.characterBalanceController.NextExp = Main.Instance.result_Panel.NextExp;
			gameCharacter.characterBalanceController.SkillPoint = Main.Instance.result_Panel.SkillPoint;
			gameCharacter.characterBalanceController.ATKPoint = Main.Instance.result_Panel.ATKPoint;
			gameCharacter.characterBalanceController.HPPoint = Main.Instance.result_Panel.HPPoint;
			gameCharacter.characterBalanceController.DashGaugePoint = Main.Instance.result_Panel.DashGaugePoint; 
			gameCharacter.characterBalanceController.AttackDelayPoint = Main.Instance.result_Panel.AttackDelayPoint;
			gameCharacter.characterBalanceController.ATK_Base = Main.Instance.result_Panel.ATK_Base;
			gameCharacter.energyController.MaxHP = Main.Instance.result_Panel.MaxHP;
			gameCharacter.characterBalanceController.Attack_Delay_Base = Main.Instance.result_Panel.Attack_Delay_Base;
			gameCharacter.dashController.MaxST = Main.Instance.result_Panel.MaxST;
			GamePlay.Instance.inGameLvUp.AddExp ();
			gameCharacter.gameCharacterPhotonController.SyncUpgrade (
				gameCharacter.characterBalanceController.ATK_Base,
				gameCharacter.energyController.CurrentHP,
				gameCharacter.energyController.MaxHP,
				gameCharacter.characterBalanceController.Attack_Delay_Base,
				gameCharacter.dashController.CurrentST,
				gameCharacter.dashController.MaxST
			);
		}
	}


	/// <summary>
	/// On the client that is now master, AI characters are set up again: Init and RxUpdate_ForAI
	/// are called, the AI's name and stats are rebroadcast, the agent restarts and stamina polling
	/// begins. Non-master clients skip all of this.
	/// </summary>
	public override void OnMasterClientSwitched(PhotonPlayer newMasterClient) 
	{
		if (PhotonNetwork.isMasterClient && (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.AI))
		{
			this.gameObject.tag = "Player";
			this.transform.SetParent (GamePlay.Instance.AIPlayerPos);
			gameCharacter.Init (); 
			gameCharacter.RxUpdate_ForAI ();
			// The nickname is read back from the label because the spawn-data name is not stored
			// anywhere else.
			SetNickName (gameCharacter.gameCharacterStatusInfo.Name.text);
			SetStarPoint ();
			SetEnergy ();
			SetStemina ();
			SetDefencePower ();
			gameCharacter.user_AIAgent.StartAI ();
			CheckTimer_Stemina ();
		}


	}

	void OnDestroy()
	{
		// Stops the interval so it no longer reads gameCharacter once this object is gone.
		CheckTimerStemina.Dispose ();
		CheckTimerStemina = Disposable.Empty;
	}

	void CheckTimer_Stemina()
	{
		// Disposing first means a repeated call replaces the timer instead of adding a second one;
		// for example, instantiation followed by a master switch leaves one subscription.
		CheckTimerStemina.Dispose ();
		CheckTimerStemina = Disposable.Empty;
		// Every 0.5 s it compares CurrentST with the last sent value. A change from 40 to 38.5
		// sends once, and later ticks stay silent until the value changes again.
		CheckTimerStemina = Observable.Interval (TimeSpan.FromSeconds (0.5f)).Subscribe (_ => {
			if (sendBufferStemina != gameCharacter.dashController.CurrentST) {
				sendBufferStemina = gameCharacter.dashController.CurrentST;
				SetStemina ();
			}

		});
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// The full state is resent so that a newcomer's copy receives the name, stars, HP,
		// stamina, defence and upgraded stats; each call sends only on the owning client.
		SetNickName (gameCharacter.gameCharacterStatusInfo.Name.text);
		SetStarPoint ();
		SetEnergy ();
		SetStemina ();
		SetDefencePower ();
		gameCharacter.gameCharacterPhotonController.SyncUpgrade (
			gameCharacter.characterBalanceController.ATK_Base,
			gameCharacter.energyController.CurrentHP,
			gameCharacter.energyController.MaxHP,
			gameCharacter.characterBalanceController.Attack_Delay_Base,
			gameCharacter.dashController.CurrentST,
			gameCharacter.dashController.MaxST
		);
	}

	public void SyncUpgrade(int ATK_Base, int CurrentHP, int MaxHP, float Attack_Delay_Base, float CurrentST, float MaxST)
	{
		// Sends to Others only, since the owner already holds these values.
		if (photonView.isMine) {
			photonView.RPC ("RPC_SyncUpgrade", PhotonTargets.Others, ATK_Base, CurrentHP, MaxHP, Attack_Delay_Base, CurrentST, MaxST);
		}
	}

	[PunRPC]
	public void RPC_SyncUpgrade(int ATK_Base, int CurrentHP, int MaxHP, float Attack_Delay_Base, float CurrentST, float MaxST)
	{
		// Overwrites the receiver's stats and then redraws both bars so that the displays match.
		gameCharacter.characterBalanceController.ATK_Base = ATK_Base;
		gameCharacter.energyController.CurrentHP = CurrentHP;
		gameCharacter.energyController.MaxHP = MaxHP;
		gameCharacter.characterBalanceController.Attack_Delay_Base = Attack_Delay_Base;
		gameCharacter.dashController.CurrentST = CurrentST;
		gameCharacter.dashController.MaxST = MaxST;
		gameCharacter.energyController.SetEnergyBar ();
		gameCharacter.dashController.SetSteminaBar ();
	}

	public void DropStar(int count)
	{
		if (photonView.isMine) {
			// Only the master client receives this, so the dropped stars are created once, at this
			// character's position on the sender.
			photonView.RPC ("RPC_DropStar", PhotonTargets.MasterClient, this.transform.position,count);
		}
	}

	[PunRPC]
	public void RPC_DropStar(Vector3 pos, int count)
	{
		print ("RPC_DropStar / " + this.gameObject.name);
		GamePlay.Instance.starPointManager.Make_DropStarPoint (pos, count);
	}

	public void Shield()
	{
		if (photonView.isMine) {
			// Targets All, so the sender also receives RPC_Shield.
			photonView.RPC ("RPC_Shield", PhotonTargets.All);
		}
	}

	[PunRPC]
	public void RPC_Shield()
	{
		print ("RPC_Shield / " + this.gameObject.name);
		gameCharacter.Shield ();
	}

	public void AddExp(int exp)
	{
		if (photonView.isMine) {
			// Targets All, so the owner applies the exp through the RPC like everyone else.
			photonView.RPC ("RPC_AddExp", PhotonTargets.All, exp);
		}
	}

	[PunRPC]
	public void RPC_AddExp(int exp)
	{
		gameCharacter.characterBalanceController.AddExp (exp);
	}

	public void PlayMotion_Death()
	{
		if (photonView.isMine) {
			// Targets Others, so the sender's own death animation is not driven by this RPC.
			photonView.RPC ("RPC_PlayMotion_Death", PhotonTargets.Others);
		}
	}

	[PunRPC]
	public void RPC_PlayMotion_Death()
	{
		gameCharacter.animator.Play ("Death");
	}

	public void PlayMotion_Walk()
	{
		if (photonView.isMine) {
			photonView.RPC ("RPC_PlayMotion_Walk", PhotonTargets.Others);
		}
	}

	[PunRPC]
	public void RPC_PlayMotion_Walk()
	{
		// From Run or Walk on the Move layer, MoveState is set to 2; from MoveIdle the Walk state
		// is played directly; any other state is left alone. The Attack layer is then reset to
		// NoFire, and the model's local rotation and position are zeroed.
		AnimatorStateInfo asi = gameCharacter.animator.GetCurrentAnimatorStateInfo(gameCharacter.animator.GetLayerIndex("Move"));
		if (asi.IsName ("Run")) {
			gameCharacter.animator.SetInteger ("MoveState", 2);
		} else if (asi.IsName ("Walk")) {
			gameCharacter.animator.SetInteger ("MoveState", 2);
		} else if (asi.IsName ("MoveIdle") ){
			gameCharacter.animator.Play ("Walk");
		}
		gameCharacter.animator.SetInteger ("AttackState", 0);
		gameCharacter.animator.Play ("NoFire");
		gameCharacter.animator.transform.localEulerAngles = new Vector3 (0, 0, 0);
		gameCharacter.animator.transform.localPosition = new Vector3 (0, 0, 0);
	}

	public void PlayMotion_Run()
	{
		if (photonView.isMine) {
			photonView.RPC ("RPC_PlayMotion_Run", PhotonTargets.Others);
		}
	}

	[PunRPC]
	public void RPC_PlayMotion_Run()
	{
		// Same as the walk handler, except that MoveState is set to 1, Run is played from
		// MoveIdle, and only the rotation is reset.
		AnimatorStateInfo asi = gameCharacter.animator.GetCurrentAnimatorStateInfo(gameCharacter.animator.GetLayerIndex("Move"));
		if (asi.IsName ("Run")) {
			gameCharacter.animator.SetInteger ("MoveState", 1);
		} else if (asi.IsName ("Walk")) {
			gameCharacter.animator.SetInteger ("MoveState", 1);
		} else if (asi.IsName ("MoveIdle") ){
			gameCharacter.animator.Play ("Run");
		}
		gameCharacter.animator.SetInteger ("AttackState", 0);
		gameCharacter.animator.Play ("NoFire");
		gameCharacter.animator.transform.localEulerAngles = new Vector3 (0, 0, 0);
	}

	public void PlayMotion_Attack()
	{
		if (photonView.isMine) {
			photonView.RPC ("RPC_PlayMotion_Attack", PhotonTargets.Others, gameCharacter.RotationPos.localEulerAngles);
		}
	}

	[PunRPC]
	public void RPC_PlayMotion_Attack(Vector3 rotationPos)
	{
		gameCharacter.animator.Play ("MoveIdle");
		// Attack starts only when the Attack layer is in NoFire or AttackIdle, so an attack that
		// is already playing is not restarted.
		if (gameCharacter.animator.GetCurrentAnimatorStateInfo(gameCharacter.animator.GetLayerIndex("Attack")).IsName ("NoFire")) {
			gameCharacter.animator.Play ("Attack");
		} else if(gameCharacter.animator.GetCurrentAnimatorStateInfo(gameCharacter.animator.GetLayerIndex("Attack")).IsName ("AttackIdle")) {
			gameCharacter.animator.Play ("Attack");
		} 
		gameCharacter.animator.transform.localEulerAngles = new Vector3 (0, 45, 0);
		// The sender's aim rotation is applied before the sound and effect, and character types
		// other than the three listed get neither.
		gameCharacter.RotationPos.localEulerAngles = rotationPos;
		if (gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10000) {
			Singleton<GameSoundManager>.Instance.PlayAttack_10000 (this.transform);
			GamePlay.Instance.gameEffectManager.Play_fx_Gun_0 (gameCharacter.characterFXPositonController.Position_FxGun);
		} else if (gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10100) {
			Singleton<GameSoundManager>.Instance.PlayAttack_10100 (this.transform);
			GamePlay.Instance.gameEffectManager.Play_fx_Gun_1 (gameCharacter.characterFXPositonController.Position_FxGun);
		} else if (gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10200) {
			Singleton<GameSoundManager>.Instance.PlayAttack_10200 (this.transform);
			GamePlay.Instance.gameEffectManager.Play_fx_Gun_2 (gameCharacter.characterFXPositonController.Position_FxGun);
		}
	}

	public void SetDefencePower()
	{
		if (photonView.isMine) {
			int defence = gameCharacter.energyController.DEF_Base;
			// Targets All, so every copy, the owner's included, stores the same DEF_Base.
			photonView.RPC ("RPC_SetDefencePower", PhotonTargets.All,defence);
		}
	}

	[PunRPC]
	public void RPC_SetDefencePower(int def)
	{
		gameCharacter.energyController.DEF_Base = def;
	}

	public void Attack(string name, int damage)
	{
		if (photonView.isMine) {
			// The attacker and target are sent by GameObject name, and each receiver resolves the
			// target with GameObject.Find.
			photonView.RPC ("RPC_Attack", PhotonTargets.All, this.gameObject.name, name, damage);
		}
	}

	[PunRPC]
	public void RPC_Attack(string srcName, string targetName, int damage)
	{
		GameObject target = GameObject.Find (targetName);
		// If no object has that name on a client, the damage is skipped there.
		if (target != null) {
			target.GetComponent<EnergyController> ().AddDamage (srcName, damage);
		}
	}


	public void SetStemina()
	{
		
		if (photonView.isMine) {
			float current = gameCharacter.dashController.CurrentST;
			float max = gameCharacter.dashController.MaxST;
			// Sends both current and max, so receivers never pair a new current value with a stale
			// max.
			photonView.RPC ("RPC_SetStemina", PhotonTargets.All, current, max);
		}
	}

	[PunRPC]
	public void RPC_SetStemina(float current, float max)
	{
		gameCharacter.dashController.CurrentST = current;
		gameCharacter.dashController.MaxST = max;
		gameCharacter.dashController.SetSteminaBar ();
	}


	public void SetEnergy()
	{
		if (photonView.isMine) {
			int currentHP = gameCharacter.energyController.CurrentHP;
			int maxHp = gameCharacter.energyController.MaxHP;
			photonView.RPC ("RPC_SetEnergy", PhotonTargets.All, currentHP, maxHp);
		}
	}

	[PunRPC]
	public void RPC_SetEnergy(int current, int max)
	{
		gameCharacter.energyController.CurrentHP = current;
		gameCharacter.energyController.MaxHP = max;
		gameCharacter.energyController.SetEnergyBar ();
	}

	public void SetStarPoint()
	{
		if (photonView.isMine) {
			// StarPoint is converted to a plain int for sending by parsing its string form; for
			// example, 7 becomes "7" and then 7.
			int starPoint = int.Parse (gameCharacter.gameCharacterStatusInfo.StarPoint.ToString());
			photonView.RPC ("RPC_SetStarPoint", PhotonTargets.All, starPoint);
		}
	}

	[PunRPC]
	public void RPC_SetStarPoint(int point)
	{
		// The received star count is shown in the Level label.
		gameCharacter.gameCharacterStatusInfo.Level.text = point.ToString();
			
	}

	public void SetNickName(string nickName)
	{
		if (photonView.isMine) {
			// The label is set locally before the RPC, and the rank list is updated only on the
			// owner; since the RPC goes to All, the owner sets the same text twice.
			gameCharacter.gameCharacterStatusInfo.Name.text = nickName;
			photonView.RPC ("RPC_SetNickName", PhotonTargets.All, nickName);
			GamePlay.Instance.gamePlayRank.SetText (gameCharacter.gameCharacterStatusInfo.Name.text, gameCharacter.gameCharacterStatusInfo.StarPoint.ToString ());
		}
	}

	[PunRPC]
	public void RPC_SetNickName(string name)
	{
		gameCharacter.gameCharacterStatusInfo.Name.text = name;
	}
		
}
