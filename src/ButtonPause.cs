/*
 * Click handler that switches the timeline state to GamePause before showing the pause panel.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour
{
    public void ClickButton()
    {

        Singleton<GameTimelineManager>.Instance.SetState(GameTimelineManager.State.GamePause);
        Main.Instance.game_Pause.Show();
    }
}
