/*
 * Same flow as the offline button, but the sound plays before logging and the game starts in
 * Online mode.
 */
using UnityEngine;

public class Button_Start_Online : MonoBehaviour
{
    public void Click_Button()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "GameStart_Online");
        Singleton<GameStartManager>.Instance.GameStart(GameStartManager.GameStartType.Online);
    }
}
