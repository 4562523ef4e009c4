/*
 * Settings panel that shows the player's nickname as the ID and closes on request. Show activates
 * it, which runs OnEnable, then sets the ID again and refreshes the Google login buttons.
 */
using UnityEngine;
using UnityEngine.UI;


public class Main_Settings_Panel : MonoBehaviour {

    public Text Text_Id;
    public Button_GoogleLogin button_GoogleLogin;

    public void Click_Close ()
	{
		Singleton<GameSoundManager>.Instance.PlayClick ();
		gameObject.SetActive ( false );
	}

	public void Show ()
	{
		gameObject.SetActive ( true );
		SetUserID ();
        button_GoogleLogin.CheckButton ();
    }

    public void OnEnable ()
	{
		SetUserID ();
	}

	public void SetUserID ()
	{
        Text_Id.text = "ID : " + Singleton<InstantDeviceID>.Instance.GetNickName();
    }
}
