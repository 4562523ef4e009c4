/*
 * Click handler that logs an analytics event, plays the click sound and starts the game in Offline
 * mode through GameStartManager.
 */
using UnityEngine;

public class Button_Start_Offline : MonoBehaviour
{
    public void Click_Button()
    {
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "GameStart_Offline");
        Singleton<GameSoundManager>.Instance.PlayClick();
        Singleton<GameStartManager>.Instance.GameStart(GameStartManager.GameStartType.Offline);
    }
}
