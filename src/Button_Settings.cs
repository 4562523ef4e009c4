/*
 * Plays the click sound, then opens the settings panel.
 */
using UnityEngine;

public class Button_Settings : MonoBehaviour {

	public Main_Settings_Panel main_Settings_Panel;

	public void Click_Button ()
	{
		Singleton<GameSoundManager>.Instance.PlayClick ();
		main_Settings_Panel.Show ();
	}
}
