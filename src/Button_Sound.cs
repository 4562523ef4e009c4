/*
 * Toggles sound effects. OnEnable shows the button matching the saved setting, and each click
 * flips the setting and swaps the buttons. Only turning sound on plays a click, and it plays after
 * the setting is switched back on.
 */
using UnityEngine;

public class Button_Sound : MonoBehaviour {

	public GameObject Button_Sound_On;
	public GameObject Button_Sound_Off;
	
	public void OnEnable ()
	{
		SetButton ( Singleton<GameSettingManager>.Instance.IsSound );
	}
	
	public void Click_On ()
	{
		Singleton<GameSettingManager>.Instance.Sound_Off ();
		SetButton ( false );

	}
	
	public void Click_Off ()
	{
		Singleton<GameSettingManager>.Instance.Sound_On ();
		Singleton<GameSoundManager>.Instance.PlayClick ();
		SetButton ( true );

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
