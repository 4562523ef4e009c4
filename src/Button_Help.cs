/*
 * Click handler that opens a fixed help page in the device's browser.
 */
using UnityEngine;

public class Button_Help : MonoBehaviour
{
    public void Click_Button()
    {
        Application.OpenURL("https://help.example/");
    }
}
