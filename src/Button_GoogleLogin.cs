/*
 * Shows either the Google login button or the logout button, depending on the login state. Logging
 * out swaps the buttons at once. Logging in does not, so the swap appears only when CheckButton
 * runs again, for example on enable or when the settings panel is shown.
 */
using UnityEngine;

public class Button_GoogleLogin : MonoBehaviour {

	public GameObject googleLogin;
	public GameObject googleLogout;
	
	void OnEnable ()
	{
		CheckButton ();		
	}

	public void CheckButton ()
	{
		if ( Singleton<FirebaseGoogleLoginManager>.Instance.IsLogin () ) {
			googleLogin.SetActive ( false );
			googleLogout.SetActive ( true );
		} else {
			googleLogin.SetActive ( true );
			googleLogout.SetActive ( false );
		}

	}

	public void Click_GoogleLogin ()
	{
			Singleton<GameSoundManager>.Instance.PlayClick ();
			Singleton<FirebaseGoogleLoginManager>.Instance.Login ();
			Singleton<FirebaseAnalyticsManager>.Instance.LogEvent ("Click_GoogleLogin");
	}

	public void Click_GoogleLogOut ()
	{
			Singleton<GameSoundManager>.Instance.PlayClick ();
			Singleton<FirebaseGoogleLoginManager>.Instance.LogOut ();
			googleLogin.SetActive ( true );
			googleLogout.SetActive ( false );
	}

}
