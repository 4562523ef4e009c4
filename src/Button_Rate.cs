/*
 * Click handler that plays the click sound and opens the store URL taken from StaticSet.
 */
using UnityEngine;

public class Button_Rate : MonoBehaviour
{
    public void Click_Button()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();
        Application.OpenURL(Singleton<StaticSet>.Instance.OpenURLStore);
    }
}
