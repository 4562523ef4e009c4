/*
 * Startup entry point for the mini-game. It keeps the screen awake and sets a target of 60 frames
 * per second on iPhone. Then it stops all sounds, starts the music, prepares local data, loads the
 * Main scene and begins the version and login checks, in that order.
 */
using UnityEngine;

namespace MiniGame
{
    public class GameStart : MonoBehaviour
    {
        private void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            if (Application.platform == RuntimePlatform.IPhonePlayer)
                Application.targetFrameRate = 60;
            ManagedStart();
        }

        private void ManagedStart()
        {
            Singleton<GameSoundManager>.Instance.SoundStopAll();
            Singleton<GameSoundManager>.Instance.PlayBGM();
            Singleton<LocalDataManager>.Instance.ReadyGameStart();
            Singleton<MGSceneManager>.Instance.LoadScene("Main");
            Singleton<GameVersionChecker>.Instance.CheckVersion();
            Singleton<LoginManager>.Instance.FirstCheck();
        }
    }
}
