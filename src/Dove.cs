/*
 * Drives one networked dove in a multiplayer game, either a human player's or an AI one, using
 * Photon RPCs to keep experience, flags, nicknames, shields and child chains in sync across
 * clients. Touching food adds experience; SetLevel turns stored experience into new child doves
 * that trail behind, and SetScale grows the dove and its children. On collision only the owning
 * client decides the outcome: bigger total experience wins, and a losing dove is destroyed along
 * with its children, each leaving a chicken food item. AI doves are steered by three UniRx timers
 * started in Play_AI and disposed in OnDisable and OnDestroy.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using System.Globalization;

public class Dove : Photon.PunBehaviour {
	#region Value_Setting
	public bool isDestroyTrigger;

	public float speed = 1f;

	public bool isSpeedUp;

	public Transform CharacterRotation;

	public Transform Scale;

	public int Exp;

	public int NextExp;

	public int AllExp;

	public int index;

	public int Lv = 1;

	/// <summary>
	/// Ordered chain of trailing doves; each new child follows the current last entry, so the list
	/// order is the chain order.
	/// </summary>
	public List<ChildDove> ChildDoves = new List<ChildDove> { };

	public Animator TrashDove_X_Anim;

    public string NickName;

    public TextMeshPro NameText;
    public GameObject Flag;
	/// <summary>
	/// Holds the running shield timer so a new Shield call can cancel it and restart the 3 second
	/// window.
	/// </summary>
	private IDisposable ShieldTimer = Disposable.Empty;

	//AI
	private Vector3 moveAI = new Vector3 (1, 0, 0);

	public int isAIPlay = -1;//ID가 아니면 -1 , photonView.viewID를 담고 있다.

	private double aiDirChangeTime = 3f;

	private IDisposable AITimerDispose_A = Disposable.Empty;

	private IDisposable AITimerDispose_B = Disposable.Empty;

	private IDisposable AITimerDispose_C = Disposable.Empty;

    public Transform Punch;

    /// <summary>
    /// True while a shield is active; OnTriggerEnter returns before Win or Lose while this is set.
    /// </summary>
    bool IsShied = false;

    Camera rayCamera;
	#endregion


	public void PlayAnim_Idle()
	{
		TrashDove_X_Anim.Play("Idle", -1, 0);
	}

	public void PlayAnim_Move()
	{
		TrashDove_X_Anim.Play("Move", -1, 0);
	}

	public void OnEnable()
	{
		AllExp = 0;
		Exp = 0;
		PlayAnim_Move();
        NickName = Singleton<InstantDeviceID>.Instance.GetNickName();
    }

    public void CheckFlag()
    {
        // Only the owner picks the flag; AllBuffered lets players who join later receive it too.
        // AI doves get a random id from 200 to 207, since the int Range excludes its upper bound.
        if (gameObject.GetPhotonView().isMine) {
            if (isAIPlay == -1)
            {
                photonView.RPC("CheckFlag_RPC", PhotonTargets.AllBuffered, Singleton<LocalDataManager>.Instance.SelectFlagItem());
            }
            else
            {
                photonView.RPC("CheckFlag_RPC", PhotonTargets.AllBuffered, UnityEngine.Random.Range(200,208));
            }
        }
    }

    [PunRPC]
    public void CheckFlag_RPC(int _flag)
    {
            // Flag ids are offset by 200, so 203 selects prefab 3; an index beyond the list gives
            // null and leaves the current flag unchanged.
            var flagPrefab = GamePlay.Instance.flagManager.Flags.ElementAtOrDefault(_flag % 200);
            if (flagPrefab == null)
            {
                return;
            }
            // Existing flag children are destroyed first so a repeated RPC replaces the flag
            // rather than stacking a second one.
            for (int i = 0; i < Flag.transform.childCount; i++)
            {
                Destroy(Flag.transform.GetChild(i).gameObject);
            }
            GameObject flag = Instantiate(flagPrefab);
        flag.transform.SetParent(Flag.transform);
            flag.transform.localPosition = new Vector3(0, 0, 0);
            flag.transform.localEulerAngles = new Vector3(0, 0, 0);
            flag.transform.localScale = new Vector3(1, 1, 1);
      
    }

	void OnDestroy()
	{
		AITimerDispose_A.Dispose(); AITimerDispose_A = Disposable.Empty;
		AITimerDispose_B.Dispose(); AITimerDispose_B = Disposable.Empty;
		AITimerDispose_C.Dispose(); AITimerDispose_C = Disposable.Empty;
		ShieldTimer.Dispose (); ShieldTimer = Disposable.Empty;
    }

	public void Shield()
	{
		if (Singleton<StaticSet>.Instance.IsLog) {
			print ("Shield () / " + gameObject.name);
		}

        // Only the owning client starts a shield; the start and end effects are then sent to all
        // clients by RPC.
        if (PhotonNetwork.connected && photonView.isMine)
        {
            var param = new List<object>();
            param.Add(this.name);

            GameObject go = GameObject.Find(this.name);
            if (go != null)
            {
                IsShied = true;
                if (gameObject.GetPhotonView().isMine )
                {
                    photonView.RPC("ShowEffect_Shield_RPC", PhotonTargets.All);
                }
                // Disposing first means a second call within 3 seconds restarts the full 3 second
                // window instead of ending at the first timer.
                ShieldTimer.Dispose ();
                ShieldTimer = Observable.Timer(TimeSpan.FromSeconds (3))
                    .Subscribe(_ => {
                        if (PhotonNetwork.connected) {
                            IsShied = false;
                            if (gameObject.GetPhotonView().isMine ) {
                                photonView.RPC("ShowEffect_Shield_End_RPC", PhotonTargets.All);
                            }
                        }
                    });
            }
        }
    }

    [PunRPC]
    public void ShowEffect_Shield_End_RPC()
    {
            
        Singleton<EffectManager>.Instance.ShowEffect_Shield_End(transform);
    }

    [PunRPC]
    public void ShowEffect_Shield_RPC()
    {
       
        Singleton<EffectManager>.Instance.ShowEffect_Shield(transform);
    }

    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
         // The first instantiation value is -1 for a human player; any other value marks an AI
         // dove, whose id is then replaced by its own viewID and whose nickname comes from the
         // second value.
         isAIPlay = Convert.ToInt32(photonView.instantiationData[0]);
        if (isAIPlay == -1)
        {
            transform.SetParent(Singleton<GameStartManager>.Instance.PlayerPos);
        }
        else
        {
            isAIPlay = photonView.viewID;
            
            transform.SetParent(GamePlay.Instance.AIPlayerPos);
            NickName = photonView.instantiationData[1].ToString();
            
           
        }

        // The "Dove_" prefix and viewID suffix are what OnTriggerEnter matches on and what Shield
        // looks up with GameObject.Find.
        gameObject.name = "Dove_" + photonView.viewID;

     
    }

    

    public void SetAIParent()
    {
         if(PhotonNetwork.isMasterClient)
         {
            photonView.RPC("SetAIParent_RPC", PhotonTargets.All);
         }
       
    }

    [PunRPC]
    public void SetAIParent_RPC()
    {
        transform.SetParent(GamePlay.Instance.AIPlayerPos);
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    [PunRPC]
	public void AddExp_RPC(int _exp,PhotonMessageInfo mi){
		Exp += _exp;
		AllExp += _exp;

        // Only the owner's human dove mirrors its total into the score manager; remote copies and
        // AI doves just keep the counters.
        if (photonView.isMine && isAIPlay == -1)
        {
            Singleton<GameScoreManager>.Instance.currentScore = AllExp;
        }
    }

	public void Move(Vector3 movePos){
		
		if(CharacterRotation != null)
		{
			// The sign of x + z picks the facing; the rotation is swapped only when y is exactly
			// 315 or 135, so other angles are left alone.
			if(movePos.x + movePos.z > 0){
				if(CharacterRotation.eulerAngles.y == 315){
					CharacterRotation.eulerAngles = new Vector3(310, 135, 0);
				}
			} else {
				if(CharacterRotation.eulerAngles.y == 135){
					CharacterRotation.eulerAngles = new Vector3(50, 315, 0);
				}
			}

			// For example, with speed 2 an input of (1,0,0) moves 0.02 per call, or 0.03 while the
			// dash button is held on a human dove.
			movePos = movePos * 0.01f * speed;
			if(GamePlay.Instance.dashButton.isRun && isAIPlay == -1){
				movePos *= 1.5f;
			}

			// The step is skipped entirely when it would leave the play area, so the dove stops at
			// the edge rather than sliding along it.
			if(Singleton<GameStartManager>.Instance.CheckPositionArea(transform.localPosition + movePos)){
				transform.Translate(movePos);
			}

			// The step is scaled by 100 so the look target sits clearly ahead of the dove even
			// when the step is tiny.
			Punch.transform.LookAt( new Vector3(transform.position.x + movePos.x * 100, transform.position.y,  transform.position.z + movePos.z * 100 ));
		}

	}

	public void AddExp(int _exp){
		

		// Exp and AllExp change only inside AddExp_RPC, so offline the counters stay put while
		// rank, level and scale are still refreshed below.
		if (PhotonNetwork.connected)
        { 
		    photonView.RPC ("AddExp_RPC", PhotonTargets.All, _exp);
		}        

		GamePlay.Instance.gamePlayRank.SetText(NickName,AllExp.ToString());
		SetLevel ();
		SetScale ();
	}

	/// <summary>
	/// Spends Exp on new children, at most 10 per call; each child costs count[0] + L * count[1] *
	/// (L * count[2]), where L is the current chain length including the dove.
	/// </summary>
	public void SetLevel()
    {
		int needAddExp = 0;
		for(int i = 0; i < 10; i++)
        {
			
			var chainLength = 1 + ChildDoves.Count;
			// For example, with count values 10, 2 and 1 and no children, L = 1 and the cost is 10
			// + 1*2*1 = 12; with one child, L = 2 and the cost is 10 + 2*2*2 = 18.
			needAddExp = (int)(float.Parse(Singleton<CustomGameBalanceData>.Instance.doveCount.count[0], CultureInfo.InvariantCulture) + chainLength * float.Parse(Singleton<CustomGameBalanceData>.Instance.doveCount.count[1], CultureInfo.InvariantCulture) * (chainLength * float.Parse(Singleton<CustomGameBalanceData>.Instance.doveCount.count[2], CultureInfo.InvariantCulture)));
		
			if(1 + ChildDoves.Count == 1)
            {
				
				// Exp must strictly exceed the cost; with no children the new one attaches to the
				// dove itself, otherwise to the last child in the chain.
				if(Exp > needAddExp)
                {
					Exp = Exp - needAddExp;
					AddChild(this.transform);
				}
			} else
            {
				if(Exp > needAddExp)
                {
					Exp = Exp - needAddExp;
					AddChild(ChildDoves[ChildDoves.Count - 1].transform);
				}
			}

		

			// The cost is recomputed from the chain length after the step, and the loop stops as
			// soon as Exp falls below it.
			chainLength = 1 + ChildDoves.Count;
			needAddExp = (int)(float.Parse(Singleton<CustomGameBalanceData>.Instance.doveCount.count[0], CultureInfo.InvariantCulture) + chainLength * float.Parse(Singleton<CustomGameBalanceData>.Instance.doveCount.count[1], CultureInfo.InvariantCulture) * (chainLength * float.Parse(Singleton<CustomGameBalanceData>.Instance.doveCount.count[2], CultureInfo.InvariantCulture)));
			if(Exp < needAddExp)
            {
				break;
			}
		}
	}

	/// <summary>
	/// Grows the dove toward 0.4 + (L / doveSize.count + 1) * sizeMeasure, capped at maxSize. The
	/// division is integer, so with count 5 a chain of 7 gives 7/5 + 1 = 2 steps of sizeMeasure.
	/// </summary>
	public void SetScale()
    {
		
		float targetScale = 0.4f;
		var chainLength = 1 + ChildDoves.Count;
		float addingScale = ((float)(chainLength / Convert.ToInt32(Singleton<CustomGameBalanceData>.Instance.doveSize.count) + 1)) * float.Parse(Singleton<CustomGameBalanceData>.Instance.doveSize.sizeMeasure, CultureInfo.InvariantCulture);
		targetScale += addingScale;
		if(targetScale > float.Parse (Singleton<CustomGameBalanceData> 	.Instance.doveSize.maxSize, CultureInfo.InvariantCulture)){
			targetScale = float.Parse (Singleton<CustomGameBalanceData> .Instance.doveSize.maxSize, CultureInfo.InvariantCulture);
		}

		// Scale only ever grows here; when the target is not larger than the current x scale,
		// neither the dove nor its children change.
		if(Scale.localScale.x < targetScale){
			Scale.DOScale(new Vector3(targetScale, targetScale, targetScale), 0.2f);
			for(int i = 0; i < ChildDoves.Count; i++){
				ChildDove childDove = ChildDoves[i];
				childDove.Scale.DOScale(new Vector3(targetScale, targetScale, targetScale), 0.2f);
			}
		}
	}

	[PunRPC]
	public void AddChild_RPC(string name)
	{
		GameObject go = GameObject.Find(name);
		if(go != null)
		{
			ChildDoves.Add(go.GetComponent<ChildDove>());
		}
	}

	public void AddChild(Transform tr)
    {
		GameObject go = null;
		// Human children are created from the trail target's transform, AI children from the AI
		// id; both are then placed at the target and told its name to follow.
		if(isAIPlay == -1) {
			go = GamePlay.Instance.characterManager.Instantiate_ChildDove (index, tr);
		} else {
			go = GamePlay.Instance.characterManager.Instantiate_AIChildDove (index, isAIPlay);
		}
		go.transform.SetParent (Singleton<GameStartManager>.Instance.PlayerPos);
        go.transform.localEulerAngles = new Vector3 (310, 135, 0);
		go.transform.localScale = new Vector3 (1f, 1f, 1f);
		go.transform.position = tr.position;
		go.GetComponent<ChildDove> ().SetParentDove (tr.gameObject.name);
		// The child starts tiny and tweens over 0.2 s to the dove's current scale so it matches
		// the rest of the chain.
		go.GetComponent<ChildDove> ().Scale.localScale = new Vector3 (0.05f, 0.05f, 0.05f);
		go.GetComponent<ChildDove> ().Scale.DOScale (Scale.localScale, 0.2f);

		ChildDove childDove = go.GetComponent<ChildDove>();
		if(isAIPlay > -1){
			childDove.isAIPlay = isAIPlay;
		}
		// The list entry is added through a buffered RPC to all clients, the owner included, so
		// every copy of this dove builds the same chain by object name.
		if (photonView.isMine)
        {
			photonView.RPC("AddChild_RPC", PhotonTargets.AllBuffered, childDove.gameObject.name);
		}
		go.GetComponent<ChildDove> ().PlayAnim_Move ();
	}

	

	void OnTriggerEnter(Collider other) {
       
        // Collisions are resolved only on the owning client, which then destroys its own objects
        // over the network.
        if (!this.photonView.isMine)
            return;
        
		if (!other.gameObject.Equals(this.gameObject)) {
			if (other.gameObject.name.IndexOf("Dove_") == 0) {
                // Counts as an opponent if the other dove is owned elsewhere, if one side is human
                // and the other AI, or if both are AI with different ids. On equal AllExp this
                // dove takes the Lose branch.
                if (!other.gameObject.GetPhotonView().isMine || ((isAIPlay == -1 && other.gameObject.GetComponent<Dove>().isAIPlay > -1) || (isAIPlay > -1 && other.gameObject.GetComponent<Dove>().isAIPlay == -1) || ( isAIPlay > -1 && other.gameObject.GetComponent<Dove>().isAIPlay > -1 && isAIPlay != other.gameObject.GetComponent<Dove>().isAIPlay)))
                {
					if (AllExp > other.gameObject.GetComponent<Dove>().AllExp)
                    {
                        if (IsShied) return;
						Win ();
					}
					else
                    {
                        if (IsShied) return;
						Lose ();
					}
				}

			}
            else if (other.gameObject.name.IndexOf("Child_Dove_") == 0)
            {
                // Running into any opposing child dove is always a loss unless shielded, whatever
                // the experience totals.
                if (!other.gameObject.GetPhotonView().isMine || ((isAIPlay == -1 && other.gameObject.GetComponent<ChildDove>().isAIPlay > -1) || (isAIPlay > -1 && other.gameObject.GetComponent<ChildDove>().isAIPlay == -1) || ( isAIPlay > -1 && other.gameObject.GetComponent<ChildDove>().isAIPlay > -1 && isAIPlay != other.gameObject.GetComponent<ChildDove>().isAIPlay))) {
                    if (IsShied) return;
                    Lose ();
				}

			} else if (other.gameObject.name.IndexOf("item_") == 0) {
				// Food is consumed on contact and its Exp is fed through AddExp, which can trigger
				// new children and growth.
				var item = other.gameObject.GetComponent<Food> ();
				item.DestroyGO ();
				AddExp (item.Exp);
			}
		}
	}

	/// <summary>
	/// Winning only adds a kill for a human dove; no experience is taken from the loser here.
	/// </summary>
	void Win(){
		if (isAIPlay == -1) {
			Singleton<GameScoreManager>.Instance.AddKill ();
		}
	}

	void Lose()
    {
		if(isAIPlay == -1)
        {
			Lose_Player ();
		} else 
        {
			Lose_AI ();
		}
	}
    
    
	/// <summary>
	/// Runs only during the GamePlay state. A chicken request goes to the master for the dove and
	/// for each child before they are destroyed, then the master rechecks the AI count.
	/// </summary>
	public void Lose_AI()
    {
		if(Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay)
        {	 
		     
             photonView.RPC("MakeChicken", PhotonTargets.MasterClient, transform.localPosition);
             OnDisable();
			    GamePlay.Instance.tordalio_NetworkManager.Destroy(this.gameObject);
            for (int i = 0; i < ChildDoves.Count; i++){
				    ChildDove childDove = ChildDoves[i];
                    photonView.RPC("MakeChicken", PhotonTargets.MasterClient, childDove.transform.localPosition);
                    GamePlay.Instance.tordalio_NetworkManager.Destroy(childDove.gameObject);
			}
            if(PhotonNetwork.isMasterClient){
			GamePlay.Instance.aiManager.CheckAIPlay ();
		    }
         }
	}

	public void Lose_Player(){
		if(Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay){
     
            // The camera is moved under the 3D play root before the dove and its children are
            // destroyed.
            Singleton<GameStartManager>.Instance.Camera_1.transform.SetParent(Singleton<GameStartManager>.Instance.gamePlay_3D);

			
			photonView.RPC("MakeChicken", PhotonTargets.MasterClient, transform.localPosition);
			OnDisable();
            GamePlay.Instance.tordalio_NetworkManager.Destroy(this.gameObject);
            for (int i = 0; i < ChildDoves.Count; i++){
				ChildDove childDove = ChildDoves[i];
                
                photonView.RPC("MakeChicken", PhotonTargets.MasterClient, childDove.transform.localPosition);
                GamePlay.Instance.tordalio_NetworkManager.Destroy(childDove.gameObject);
			}

            if (Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay)
            {
                if (Singleton<GameStartManager>.Instance.CurrentGameStartType
                    == GameStartManager.GameStartType.Online)
                {
                    // A losing master hands the master role to the first other player in the list;
                    // if it is alone, the room is closed and hidden so no one else joins.
                    if (PhotonNetwork.isMasterClient)
                    {
                        var players = PhotonNetwork.playerList;
                        if (players != null && players.Length > 1)
                        {
                            for (int i = 0; i < players.Length; i++)
                            {
                                if (players[i].ID != PhotonNetwork.player.ID)
                                {
                                    PhotonNetwork.SetMasterClient(players[i]);
                                    break;
                                }
                            }
                        }
                        else if (players != null && players.Length == 1)
                        {
                            PhotonNetwork.room.IsOpen = false;
                            PhotonNetwork.room.IsVisible = false;
                        }
                    }
                }
            }


            // Game over is delayed 5 frames, after the network destroys and master handoff above
            // have been issued.
            Observable.TimerFrame(5)
                .Subscribe(_ =>
                {
                    Singleton<GameClearManager>.Instance.GameOver();
                });


            return;
		}

	}


    [PunRPC]
    public void SetNickName_RPC(string name)
    {
        this.NickName = name;
        NameText.text = name;
    }
    
	public void SetNickName(string name){
		gameObject.GetPhotonView().RPC ("SetNickName_RPC", PhotonTargets.AllBuffered, name);
	}

    

    [PunRPC]
    public void MakeChicken(Vector3 pos)
    {
        // Only the master spawns chickens, using the item set entry with Id 8.
        if (PhotonNetwork.isMasterClient)
        {
            CustomData_ItemSet_Item chickenItem = null;
            foreach (var item in Singleton<CustomGameBalanceData>.Instance.customData_ItemSet.itemSet)
            {
                if (item.Id == 8)
                {
                    chickenItem = item;
                    break;
                }
            }
            var param = new List<object>();
            param.Add(chickenItem.Id);
            param.Add(chickenItem.Exp);
            param.Add(chickenItem.Prefab);
           
            

            // The item is spawned as a scene object at (1000,0,0), then placed under the food set
            // at the requested local position. Its id, exp and prefab travel in the instantiation
            // data and are also set directly before SetState.
            GameObject foodItem = PhotonNetwork.InstantiateSceneObject(chickenItem.Prefab, new Vector3(1000, 0, 0), Quaternion.identity, 0, param.ToArray());
            foodItem.transform.SetParent(GamePlay.Instance.foodItemManager.FoodSet);
            foodItem.transform.localPosition = pos;
            Food food = foodItem.GetComponent<Food>();
            food.Id = chickenItem.Id;
            food.Exp = chickenItem.Exp;
            food.Prefab = chickenItem.Prefab;
            food.SetState();

        }
    }

    /// <summary>
    /// Called by Unity when the object is disabled and also directly by Lose and Play_AI; disposing
    /// all three AI timers stops the AI from steering.
    /// </summary>
    public void OnDisable()
	{
		AITimerDispose_A.Dispose(); AITimerDispose_A = Disposable.Empty;
		AITimerDispose_B.Dispose(); AITimerDispose_B = Disposable.Empty;
		AITimerDispose_C.Dispose(); AITimerDispose_C = Disposable.Empty;
    }

	public void Play_AI(int id)
	{
		// Clearing old timers first keeps a repeated call from running two sets of AI timers at
		// once.
		OnDisable ();
		isAIPlay = photonView.viewID;

		GamePlay.Instance.gamePlayRank.SetText(NickName, AllExp.ToString());
        rayCamera = Singleton<GameStartManager>.Instance.Camera_1.GetComponent<Camera>();
		// Every frame the dove steps along moveAI through Move, so the usual speed scaling and
		// area check apply.
		AITimerDispose_A = Observable.EveryUpdate()
			.Subscribe(_=>{

				Move(moveAI);

			});

        // Every 0.1 s a blocked path, detected by RayCast, picks a new random heading; any
        // exception from the check is discarded.
        AITimerDispose_B = Observable.Interval(TimeSpan.FromSeconds(0.1))
            .Subscribe(_=> {
                try
                {
                    if (RayCast(transform.position, moveAI))
                    {
                        moveAI = new Vector3(UnityEngine.Random.Range(-1, 1f), 0, UnityEngine.Random.Range(-1f, 1f));
                    }
             
                }
                catch (Exception es)
                {

                }
            });


    
        // Every 2 s the heading changes at random even when the path is clear, so an AI dove does
        // not move in a straight line.
        AITimerDispose_C = Observable.Interval(TimeSpan.FromSeconds (2))
			.Subscribe(_=>{
				moveAI = new Vector3 (UnityEngine.Random.Range(-1f,1f), 0f, UnityEngine.Random.Range(-1f,1f));
			});

        if (Flag.transform.childCount == 0)
        {
            CheckFlag();
        }
    }
	
	/// <summary>
	/// Clears experience, returns the scale to the 0.4 base that SetScale grows from, moves to a
	/// random spot, and starts a 3 second shield.
	/// </summary>
	public void ResetRandomPosition(){

		AllExp = 0;
		Exp = 0;
		Scale.localScale = new Vector3 (0.4f, 0.4f, 0.4f);
		transform.localPosition = Singleton<GameStartManager>.Instance.GetRandomPosition();
		Shield ();
	}

    /// <summary>
    /// Reports a blocked path when a ray up to 2 units along dir hits an object whose name starts
    /// with "Child_Dove_", or when one full step of dir from the current local position leaves the
    /// play area.
    /// </summary>
    bool RayCast(Vector3 src, Vector3 dir)
    {
        
        bool isResult = false;
        var hit = new RaycastHit();
        if (Physics.Raycast(src, dir, out hit, 2f))
        {
            if (hit.collider.gameObject.name.IndexOf("Child_Dove_") == 0) {
                isResult = true;
            }

        }

       

        if(Singleton<GameStartManager>.Instance.CheckPositionArea(transform.localPosition + dir) == false){
            isResult = true;
        }
              

        return isResult;
    }
}
