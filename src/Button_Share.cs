/*
 * Share button that hides its Frame object on iPhone builds whenever it is enabled, and forwards
 * clicks to the share popup panel.
 */
using UnityEngine;

public class Button_Share : MonoBehaviour
{
    public GameObject Frame;

    public void OnEnable()
    {
        if (RuntimePlatform.IPhonePlayer == Application.platform)
        {
            Frame.SetActive(false);
        }
    }

    public void Click_Share()
    {
        Main.Instance.share_PanelPopUp.Click_Share();
    }
}
