/*
 * The help panel. When it is hidden while First_Button_Start_Online is 1, the value becomes 2 and
 * the online start button is clicked. This follow-up therefore runs only once.
 */
using UnityEngine;

public class Main_Help_Panel : MonoBehaviour 
{
	public void Show()
	{
		gameObject.SetActive								(true);
	}

	public void Hide()
	{
		gameObject.SetActive                                (false);
		if (PlayerPrefs.GetInt("First_Button_Start_Online", 0) == 1)
		{
			PlayerPrefs.SetInt("First_Button_Start_Online", 2);
			Main.Instance.button_Start_Online.Click_Button();
		}
	}
}
