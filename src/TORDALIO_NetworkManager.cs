/*
 * Handles Photon PUN matchmaking. It connects with a version string built from StaticSet, then
 * joins a random room or creates one sized by balance data. On joining, it starts the match and a
 * periodic cleanup timer. The master client registers ghost nicknames with the AI manager and
 * starts object checks, counts joins, and closes the room past a configured turn. A disconnect
 * during play switches the match to offline and ends it.
 */
using System;
using UniRx;
using UnityEngine;

public class TORDALIO_NetworkManager : Photon.MonoBehaviour
{
    /// <summary>
    /// When true, every ownership request for a PhotonView is granted immediately to the requester.
    /// </summary>
    [HideInInspector]
    public bool TransferOwnershipOnRequest = true;
    #region Server -> Client

    public virtual void Start()
    {
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.autoCleanUpPlayerObjects = true;
        // Messages go out 20 times a second, while view serialization runs 10 times a second.
        PhotonNetwork.sendRate = 20;
        PhotonNetwork.sendRateOnSerialize = 10;
    }

    public void ConnectServer()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            Debug.Log("ConnectServer()");
        }
        // Clients only match with others using the same version string, here PhotonServerVersion
        // followed by SceneName.
        PhotonNetwork.ConnectUsingSettings(Singleton<StaticSet>.Instance.PhotonServerVersion.ToString() + (string)Singleton<StaticSet>.Instance.SceneName);
    }

    public virtual void OnConnectedToMaster()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            Debug.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Calling: PhotonNetwork.JoinRandomRoom();");
        }
        PhotonNetwork.JoinRandomRoom();
    }

    public virtual void OnJoinedLobby()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            Debug.Log("OnJoinedLobby(). This client is connected and does get a room-list, which gets stored as PhotonNetwork.GetRoomList(). This script now calls: PhotonNetwork.JoinRandomRoom();");
        }
        PhotonNetwork.JoinRandomRoom();
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
        }
        // If no open room is found, this client creates one. The name is null, so the server
        // assigns it, and the player cap is the balance data User count cast to byte.
        RoomOptions roomOptions = new RoomOptions()
        {
            MaxPlayers = (byte)Singleton<CharacterBalanceDataManager>.Instance.GetPlayerCount().User
        };
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            Debug.LogError("Cause: " + cause);
        }
    }

    public virtual void OnJoinedRoom()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            Debug.Log("OnJoinedRoom() called by PUN. Now this client is in a room. From here on, your game would be running. For reference, all callbacks are listed in enum: PhotonNetworkingMessage");
        }

        // Game start runs first, then the cleanup timer begins on every client, master or not.
        Singleton<GameStartManager>.Instance.GameStart_AfterJoinRoom();
        CheckDestroyBuffer_Start();

        if (PhotonNetwork.isMasterClient)
        {
            // On first join, ghost nicknames are handed to the AI manager only in Online mode. A
            // later master switch registers them without this check.
            if(Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online)
            {
                foreach(string nickName in Singleton<GameStartManager>.Instance.ghostData.NickNameList)
                {
                    GamePlay.Instance.aiManager.AddNickName(nickName);
                }
            }

            GamePlay.Instance.masterClientManager.CheckObjects_Start();
        }
    }

    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        // 마스터가 바뀌었을 때 불려짐 
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("OnMasterClientSwitched()");
        }
        // Only the client that became master takes over nickname registration and object checks.
        if (PhotonNetwork.isMasterClient)
        {
            foreach(string nickName in Singleton<GameStartManager>.Instance.ghostData.NickNameList)
            {
                GamePlay.Instance.aiManager.AddNickName(nickName);
            }
            GamePlay.Instance.masterClientManager.CheckObjects_Start();
        }
    }

    public virtual void OnOwnershipRequest(object[] viewAndPlayer)
    {
        // PUN passes the view at index 0 and the requesting player at index 1.
        PhotonView requestedView = viewAndPlayer[0] as PhotonView;
        PhotonPlayer requestingPlayer = viewAndPlayer[1] as PhotonPlayer;

        if (Singleton<StaticSet>.Instance.IsLog)
        {
            UnityEngine.Debug.Log("OnOwnershipRequest(): Player " + requestingPlayer + " requests ownership of: " + requestedView + ".");
        }

        if (TransferOwnershipOnRequest)
        {
            requestedView.TransferOwnership(requestingPlayer.ID);
        }
    }

    #endregion

    #region  Client -> Server

    public virtual void OnDisconnectedFromPhoton()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("OnDisconnectedFromPhoton()");
        }
        // The cleanup timer is stopped first so it stops firing once the connection is gone.
        CheckDestroyBuffer_Stop();
        // 인게임 중 접속 끊겼을 때
        if (Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay)
        {
            // The mode is set to Offline before GameOver is called. A disconnect outside GamePlay
            // changes nothing here.
            Singleton<GameStartManager>.Instance.CurrentGameStartType = GameStartManager.GameStartType.Offline;
            Singleton<GameClearManager>.Instance.GameOver();
        }

    }

    public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("OnPhotonPlayerDisconnected()");
        }
        if (PhotonNetwork.isMasterClient)
        {

        }
    }

    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // 다른 플레이어가 들어왔을 때 불려진다 
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("OnPhotonPlayerConnected() / PhotonNetwork.room.PlayerCount = " + PhotonNetwork.room.PlayerCount);
        }
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master keeps the room turn counter: it reads the current turn, adds one per
            // new player and writes it back.
            int turn = PhotonNetwork.room.GetTurn();
            turn = turn + 1;
            PhotonNetwork.room.SetTurn(turn, false);

            // SetUserTurn is read from balance data once and cached, with -1 marking it as not yet
            // loaded.
            if (setUserTurn == -1)
            {
                setUserTurn = int.Parse(Singleton<BalanceDataManager>.Instance.GetData("SetUserTurn"));
            }

            // For example, with SetUserTurn 3 and a counter starting at 0, the fourth arrival
            // raises turn to 4, and the room is closed and hidden so no one else can join. The
            // IsOpen check keeps this from repeating.
            if (turn > setUserTurn && PhotonNetwork.room.IsOpen == true)
            {
                PhotonNetwork.room.IsOpen = false;
                PhotonNetwork.room.IsVisible = false;
            }

            if (Singleton<StaticSet>.Instance.IsLog)
            {
                print("Turn = " + turn);
            }
        }
    }

    #endregion

    public void Destroy(GameObject go)
    {
        // Only objects this client owns that were network-instantiated (instantiationId above 0)
        // are destroyed. Anything else is left alone.
        if (go.GetPhotonView().isMine == true && go.GetPhotonView().instantiationId > 0)
        {
            PhotonNetwork.Destroy(go);
        }
    }

    public void DestroyForce(GameObject go)
    {
        // No ownership or instantiation check is made before destroying.
        PhotonNetwork.Destroy(go);
    }

    /// <summary>
    /// Starts as an empty disposable so Dispose can always be called without a null check.
    /// </summary>
    IDisposable CheckDestroyBufferTimer = Disposable.Empty;
    public void CheckDestroyBuffer_Start()
    {
        // Disposing the previous subscription first keeps repeated joins from stacking several
        // timers.
        CheckDestroyBufferTimer.Dispose();
        CheckDestroyBufferTimer = Disposable.Empty;
        CheckDestroyBufferTimer =
         Observable.Interval(TimeSpan.FromSeconds(60)).
        Subscribe(_ =>
        {
            // Every 60 seconds, each child of DestroyBufferPos that this client owns is
            // network-destroyed, and the other children are skipped.
            for (int j = 0; j < GamePlay.Instance.DestroyBufferPos.childCount; j++)
            {
                if (GamePlay.Instance.DestroyBufferPos.GetChild(j).GetComponent<Photon.PunBehaviour>().photonView.isMine == true)
                {
                    PhotonNetwork.Destroy(GamePlay.Instance.DestroyBufferPos.GetChild(j).gameObject);
                }
            }

        });
    }

    public void CheckDestroyBuffer_Stop()
    {
        CheckDestroyBufferTimer.Dispose();
        CheckDestroyBufferTimer = Disposable.Empty;
    }

    /// <summary>
    /// Stays -1 until first read from balance data in OnPhotonPlayerConnected.
    /// </summary>
    private int setUserTurn = -1;
}
