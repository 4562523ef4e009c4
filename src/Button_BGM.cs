/*
 * Toggles background music. OnEnable shows whichever of the on or off buttons matches the saved
 * setting. Each click flips the setting, swaps the two buttons, and then either stops all sounds
 * or plays the click and restarts the music.
 */
using UnityEngine;

public class Button_BGM : MonoBehaviour {

	public GameObject Button_Sound_On;
	public GameObject Button_Sound_Off;

	public void OnEnable ()
	{
		SetButton ( Singleton<GameSettingManager>.Instance.IsBGM );
	}
	
	public void Click_On ()
	{
		Singleton<GameSettingManager>.Instance.BGM_Off ();
		SetButton ( false );

		Singleton<GameSoundManager>.Instance.SoundStopAll ();
	}

	public void Click_Off ()
	{
		Singleton<GameSettingManager>.Instance.BGM_On ();
		Singleton<GameSoundManager>.Instance.PlayClick ();
		SetButton ( true );

		Singleton<GameSoundManager>.Instance.PlayBGM ();
	}

	public void SetButton ( bool isOn )
	{
		if ( isOn ) {
			Button_Sound_On.SetActive ( true );
			Button_Sound_Off.SetActive ( false );
		} else {
			Button_Sound_On.SetActive ( false );
			Button_Sound_Off.SetActive ( true );
		}
	}
}
