/*
 * Click handler that shows Main's character panel.
 */
using UnityEngine;

public class Button_Shop : MonoBehaviour
{
    public void Click_Button()
    {
        Main.Instance.main_Character_Panel.Show();
    }
}
