/*
 * Runs a match from start to reset. GameStart logs analytics, counts the play and picks online or
 * offline mode; it forces offline when IRVManager reports no verified connection. It then shows
 * the loading view and loads Map_0 additively in a coroutine. In online mode, once the map has
 * loaded, ghost-play data is requested, the local nickname is stripped from it and Photon connects
 * to the server; offline mode only switches Photon to offline mode. GameStart_AfterJoinRoom spawns
 * the selected character, and SetCharacter rigs it with both gameplay cameras. ResetGame undoes
 * this by restoring the menu UI and unloading Map_0.
 */
using MiniGame;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStartManager : Singleton<GameStartManager>
{
    /// <summary>
    /// Last successful ghost-play response, with every occurrence of the local player's nickname
    /// removed from NickNameList.
    /// </summary>
    public RES_GetGhostPlay ghostData;

    public TMPro.TextMeshProUGUI WaitPlayerText;

    public GameObject WaitGuideText;

    public GameObject main;

    public GameObject main_Panel;

    public GameObject gamePlay_UI;

    public Transform PlayerPos;

    public Transform gamePlay_3D;

    public GameObject Camera_1;

    public GameObject Camera_2;

    public BoxCollider GamePanCube;

    /// <summary>
    /// Set by GameStart after the connectivity check and read by AsynchronousMapLoad once the map
    /// is loaded; a failed ghost-play request switches it to Offline.
    /// </summary>
    public GameStartType CurrentGameStartType;

    public Transform MapPos;

    protected GameStartManager()
    {
    }       //  protection

    public enum GameStartType
    {
        Online,

        Offline,
    }

    public void Start_Level_1()
    {
        if (GamePlay.Instance.battleRoomManager.Pay_Room(BattleRoomManager.RoomType.Level_1))
        {
        }
    }
    public void Start_Level_2()
    {
        if (GamePlay.Instance.battleRoomManager.Pay_Room(BattleRoomManager.RoomType.Level_2))
        {
        }
    }
    public void Start_Level_3()
    {
        if (GamePlay.Instance.battleRoomManager.Pay_Room(BattleRoomManager.RoomType.Level_3))
        {
        }
    }

    public void GetNickName()
    {
        if (StaticSet.Instance.IsLog) { print("GetNickName()"); }

        // No nickname is read here: the method resets the camera effect and starts the ghost-play
        // request, whose result arrives in Protocol_GetGhostPlay_Complete.
        GamePlay.Instance.gamePlayManager.CameraEffect_Normal();

        Protocol_GetGhostPlay.Request
            (Protocol_GetGhostPlay_Complete, 0, 0, 30);
    }

    /// <summary>
    /// Runs when the ghost-play request returns; only Success or AlreadyUser continue to connecting
    /// Photon, any other code starts the match offline.
    /// </summary>
    public void Protocol_GetGhostPlay_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (StaticSet.Instance.IsLog) { print("Protocol_GetGhostPlay_Complete()"); }

        if (rCode == DefineType.ResponseCode.Success || rCode == DefineType.ResponseCode.AlreadyUser)
        {
            // The response body is only parsed on these two codes, so ghostData keeps its previous
            // value on any other code.
            RES_GetGhostPlay res_getGhostPlay = JsonFx.Json.JsonReader.Deserialize<RES_GetGhostPlay>(rDataStr);
            ghostData = res_getGhostPlay;

            string myNickName = InstantDeviceID.Instance.GetNickName();

            // Stepping i back after RemoveAt makes the element that shifted into slot i get
            // checked too, e.g. [A, me, me, B] becomes [A, B] rather than [A, me, B].
            for (int i = 0; i < ghostData.NickNameList.Count; i++)
            {
                if (ghostData.NickNameList[i].Equals(myNickName))
                {
                    ghostData.NickNameList.RemoveAt(i);
                    i--;
                }
            }

            MGSceneManager.Instance.SetLoadingView(true);

            // Photon's offline mode simulates rooms locally, so it has to be cleared before
            // ConnectServer for a real server connection to be made.
            PhotonNetwork.offlineMode = false;
            
            GamePlay.Instance.tordalio_NetworkManager.ConnectServer();
        }
        else
        {
            CurrentGameStartType = GameStartType.Offline;
            PhotonNetwork.offlineMode = true;
        }
    }

    public void GameStart(GameStartType type)
    {
        if (StaticSet.Instance.IsLog) { print("GameStart() / " + type.ToString()); }

        FirebaseAnalyticsManager.Instance.LogEvent("GameStart");

        GoogleUniversalAnalytics.Instance.sendEventHit("Log", "GameStart", null, -1);

        GameTimelineManager.Instance.SetState(GameTimelineManager.State.GameStart);

        LocalDataManager.Instance.AddPlayCount();

        CustomGameBalanceData.Instance.GetGameBalanceData();

        // The caller's choice of Online is overridden whenever the verifier's status is anything
        // other than NetVerified.
        if (!IRVManager.Instance.IsConnected())
        {
            type = GameStartType.Offline;
        }

        AdmobManager.Instance.HideBanner();

        // Stored only after the override, so the coroutine sees the final mode.
        CurrentGameStartType = type;

        MGSceneManager.Instance.SetLoadingView(true);

        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("AsynchronousMapLoad");
    }

    IEnumerator AsynchronousMapLoad()
    {
        if (StaticSet.Instance.IsLog) { print("AsynchronousMapLoad()"); }
        
        // Defers the scene load by one frame, so the load begins after GameStart has returned.
        yield return null;

        // Additive mode keeps the current scene loaded alongside the map; ResetGame later unloads
        // Map_0 by the same name.
        AsyncOperation ao = SceneManager.LoadSceneAsync("Map_0", LoadSceneMode.Additive);

        // Polls once per frame until the load has finished, so the branch below only runs with the
        // map in place.
        while (!ao.isDone)
        {
            yield return null;
        }

        // Online continues through GetNickName into the ghost-play request and server connection;
        // Offline only switches Photon to its local mode here.
        if (CurrentGameStartType == GameStartType.Online)
        {
            GetNickName();
        }
        else if (CurrentGameStartType == GameStartType.Offline)
        {
            PhotonNetwork.offlineMode = true;
        }
    }

    public void GameStart_AfterJoinRoom()
    {
        if (StaticSet.Instance.IsLog) { print("GameStart_AfterJoinRoom()"); }

        GamePlay.Instance.Camera_0_FSM.SetState("MG008_GameStart");

        // Swaps the menu root for the gameplay UI; ResetGame and the pause panel toggle the same
        // two objects back.
        main.SetActive(false);
        gamePlay_UI.SetActive(true);

        int characterID = LocalDataManager.Instance.SelectCharacterItem();

        Transform characterTransform = GamePlay.Instance.characterManager.Instantiate_Mine_GameCharacter(characterID).transform;
        
        // SetCharacter assigns gameController.gameCharacter, so it must run before Walk, which is
        // called through that field.
        SetCharacter(characterTransform);
        GamePlay.Instance.gameController.gameCharacter.Walk();
        
        MGSceneManager.Instance.SetLoadingView(false);

        GamePlay.Instance.gamePlayRank.OnEnable();
        GamePlay.Instance.gamePlayRank.Reset();
        
        // The rank panel is reset before it is shown, so it does not display values from a
        // previous match.
        GamePlay.Instance.gamePlayRank.gameObject.SetActive(true);

        GameTimelineManager.Instance.SetState(GameTimelineManager.State.GamePlay);

        // Every sound is stopped first, so only the gameplay BGM is playing afterwards.
        GameSoundManager.Instance.SoundStopAll();
        GameSoundManager.Instance.PlayGameBGM();

        GamePlay.Instance.inGameLvUp.SetLevelGauge();
    }

    public void SetCharacter(Transform Character)
    {
        if (StaticSet.Instance.IsLog) { print("SetCharacter"); }

        // The character is parented first and then given a world position, so the spawn point
        // holds whatever PlayerPos's own transform is.
        Character.SetParent(PlayerPos);

        Character.position = GamePlay.Instance.spawnPointManager.GetUserPoint_WorldPosition();

        Character.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        GamePlay.Instance.gameController.gameCharacter = Character.GetComponent<GameCharacter>();
        
        // Each camera is briefly parented to the character so that the offset of 25 up and 24 back
        // is applied relative to the character, with a 45-degree downward pitch set in world
        // space.
        Camera_1.transform.SetParent(Character);
        Camera_1.transform.localPosition = new Vector3(0.0f,
            25.0f, -24.0f);
        Camera_1.transform.eulerAngles = new Vector3(45.0f, 0.0f, 0.0f);

        Camera_2.transform.SetParent(Character);
        Camera_2.transform.localPosition = new Vector3(0.0f,
            25.0f, -24.0f);
        Camera_2.transform.eulerAngles = new Vector3(45.0f, 0.0f, 0.0f);

        // The follow rig is moved onto the character before the cameras are reparented. SetParent
        // keeps world poses by default, so each camera keeps the same 25-up, 24-back offset from
        // the rig.
        GamePlay.Instance.cameraFollow.transform.position = GamePlay.Instance.gameController.gameCharacter.gameObject.transform.position;

        Camera_1.transform.SetParent(GamePlay.Instance.cameraFollow.transform);
        Camera_2.transform.SetParent(GamePlay.Instance.cameraFollow.transform);
        
        GamePlay.Instance.cameraFollow.target = GamePlay.Instance.gameController.gameCharacter.transform;

        // The rank line starts with the character's displayed name and a score of "0".
        GamePlay.Instance.gamePlayRank.SetText(GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.Name.text, "0");
    }

    /// <summary>
    /// Returns false if any collider tagged Wall lies within 0.8 units of vec; no overlaps, or
    /// overlaps with other tags only, return true.
    /// </summary>
    public bool CheckPositionArea(Vector3 vec)
    {
        bool result = true;

        Collider[] cols = Physics.OverlapSphere(vec, 0.8f);

        if (cols != null && cols.Length > 0)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].gameObject.tag.Equals("Wall"))
                {
                    result = false;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adjusts a move direction against obstacles within 0.8 units of src. With no Wall, Mob or
    /// OtherPlayer hit, dir comes back unchanged. On a hit, dir is projected onto the hit surface
    /// so the move slides along it. If that slide direction is itself blocked, the result is zero.
    /// </summary>
    public Vector3 CheckPositionArea(Vector3 src, Vector3 dir)
    {
        Vector3 result = dir;

        // RaycastAll returns hits in no guaranteed order, and only the first blocking hit in array
        // order is used because each branch ends with a break.
        RaycastHit[] hits0 = Physics.RaycastAll(src, dir, 0.8f);

        if (hits0 != null && hits0.Length > 0)
        {
            for (int i = 0; i < hits0.Length; i++)
            {
                if (hits0[i].collider.gameObject.tag.Equals("Wall"))
                {
                    // Removes the part of dir that points along the surface normal. For example,
                    // with dir (1,0,1) and normal (-1,0,0) the dot product is -1, which gives
                    // (1,0,1) - (1,0,0) = (0,0,1). A head-on move such as dir (1,0,0) becomes
                    // zero.
                    result = dir - (hits0[i].normal * Vector3.Dot(dir, hits0[i].normal));

                    // Casts again along the slide direction with the same 0.8 length; any Wall,
                    // Mob or OtherPlayer on that path cancels the move.
                    RaycastHit[] hits1 = Physics.RaycastAll(src, result, 0.8f);

                    if (hits1 != null && hits1.Length > 0)
                    {
                        for (int j = 0; j < hits1.Length; j++)
                        {
                            if (hits1[j].collider.gameObject.tag.Equals("Wall"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                            else if (hits1[j].collider.gameObject.tag.Equals("Mob"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                            else if (hits1[j].collider.gameObject.tag.Equals("OtherPlayer"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                        }
                    }

                    break;
                }
                else if (hits0[i].collider.gameObject.tag.Equals("Mob"))
                {
                    // Same projection and re-check as for a Wall hit, applied to a Mob.
                    result = dir - (hits0[i].normal * Vector3.Dot(dir, hits0[i].normal));

                    RaycastHit[] hits1 = Physics.RaycastAll(src, result, 0.8f);

                    if (hits1 != null && hits1.Length > 0)
                    {
                        for (int j = 0; j < hits1.Length; j++)
                        {
                            if (hits1[j].collider.gameObject.tag.Equals("Wall"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                            else if (hits1[j].collider.gameObject.tag.Equals("Mob"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                            else if (hits1[j].collider.gameObject.tag.Equals("OtherPlayer"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                        }
                    }

                    break;
                }
                else if (hits0[i].collider.gameObject.tag.Equals("OtherPlayer"))
                {
                    // Same projection and re-check, applied to another player.
                    result = dir - (hits0[i].normal * Vector3.Dot(dir, hits0[i].normal));

                    RaycastHit[] hits1 = Physics.RaycastAll(src, result, 0.8f);

                    if (hits1 != null && hits1.Length > 0)
                    {
                        for (int j = 0; j < hits1.Length; j++)
                        {
                            if (hits1[j].collider.gameObject.tag.Equals("Wall"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                            else if (hits1[j].collider.gameObject.tag.Equals("Mob"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                            else if (hits1[j].collider.gameObject.tag.Equals("OtherPlayer"))
                            {
                                result = Vector3.zero;
                                break;
                            }
                        }
                    }

                    break;
                }
            }
        }


        // The length of the result is not normalised: it stays the length of dir, or of its
        // projection after a slide.
        return result;
    }

    public Vector3 GetRandomPosition()
    {
        Vector3 ranPos = Vector3.zero;

        // Picks x and z uniformly inside the collider's world-space bounds, with y fixed at 1.
        ranPos = new Vector3(UnityEngine.Random.Range(GamePanCube.bounds.min.x, GamePanCube.bounds.max.x), 1.0f, UnityEngine.Random.Range(GamePanCube.bounds.min.z, GamePanCube.bounds.max.z));
        // The point is rotated 45 degrees about the world Y axis through the origin, not through
        // the box centre. For example, (10,1,0) becomes about (7.07,1,-7.07).
        ranPos = Quaternion.Euler(0.0f, 45.0f, 0.0f) * ranPos;

        return ranPos;
    }
    
    public void FirstSetting()
    {
    }

    public void ResetGame()
    {
        // Score and clear state are reset before the menu is shown again, so the menu does not
        // display the finished match's values.
        GameClearManager.Instance.Reset();

        GameScoreManager.Instance.ResetScore();

        Main.Instance.result_Panel.Hide();

        main.SetActive(true);
        main_Panel.SetActive(true);
        Main.Instance.BackPanel.SetActive(true);
        gamePlay_UI.SetActive(false);

        GamePlay.Instance.gamePlayManager.Reset();

        LCSocialShareCamera.Instance.DeleteScreenshot();

        GamePlay.Instance.stageManager.Reset();

        GamePlay.Instance.gamePlayManager.GetCoinCount = 0;

        Main.Instance.ForceOnEnable();

        FirstSetting();

        GamePlay.Instance.gameCameraEffectManager.EffectOff();

        // The unload is started without waiting, so Map_0 finishes unloading over the following
        // frames.
        SceneManager.UnloadSceneAsync("Map_0");

        GamePlay.Instance.masterClientManager.CheckObjects_Stop();

        Main.Instance.BackPanel.gameObject.SetActive(false);
    }
}
