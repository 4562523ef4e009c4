/*
 * Click handler that logs a UI analytics event and then opens the free gold panel.
 */
using UnityEngine;

public class Button_FreeGold : MonoBehaviour
{
    public void Click_Button()
    {
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "ShowFreeGold");
        Main.Instance.main_FreeGold.Show();
    }
}
