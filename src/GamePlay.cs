/*
 * Holds inspector-assigned references to the scene's managers, camera parts and spawn anchors. A
 * static Instance exposes them, and the rank board, the play manager and the score manager read it
 * through GamePlay.Instance.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    public Transform AIPlayerPos;

    public CameraFollow cameraFollow;

    public CameraUpMove cameraUpMove;

    public PlayMakerFSM Camera_0_FSM;

    public CharacterManager characterManager;

    public CharacterMover characterMover;

    public Transform DestroyBufferPos;

    public FoodItemManager foodItemManager;

    public GameCameraEffectManager gameCameraEffectManager;

    public GameController gameController;

    public GameEffectManager gameEffectManager;

    public GameFSMManager gameFSMManager;

    public InGameLvUp inGameLvUp;

    public MasterClientManager masterClientManager;

    public MobManager mobManager;

    public WeaponManager weaponManager;
    private static GamePlay _instance;

    public Transform HealkitPos;

    public Transform StarPointPos;

    public GamePauseManager gamePauseManager;

    public TORDALIO_NetworkManager tordalio_NetworkManager;

    public GamePlayManager gamePlayManager;

    public GamePlayRank gamePlayRank;

    public Transform PlayerPos;

    public TouchManager touchManager;

    public Transform OtherPlayerPos;

    public AIManager aiManager;

    public SpawnPointManager spawnPointManager;

    public StarPointManager starPointManager;

    public StageManager stageManager;

    public Transform Transform_3D;

    public DashButton dashButton;

    public Transform ZombiePos;

    public BattleRoomManager battleRoomManager;

    public FlagManager flagManager;

    /// <summary>
    /// Null until an Awake has run and found the object, so reads made earlier get null.
    /// </summary>
    public static GamePlay Instance => _instance;

    public void Awake()
    {
        // Only the first Awake assigns the instance. It is taken from the GameObject named
        // "GamePlay" rather than from this component, so it stays null if no object has that name
        // or that object has no GamePlay component.
        if (_instance == null)
        {
            var gamePlayObject = GameObject.Find("GamePlay");
            if (gamePlayObject != null) _instance = gamePlayObject.GetComponent<GamePlay>();
        }
    }
}
