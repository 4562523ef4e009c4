/*
 * Plays a click, then opens the developer's store listing on Android or iOS. On any other platform
 * only the click plays.
 */
using UnityEngine;

public class Button_MoreGames : MonoBehaviour {

	public void Click_Button ()
	{
		Singleton<GameSoundManager>.Instance.PlayClick ();

		
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL( "https://play.google.com/store/apps/developer?id=DorteRia+106");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL( "itms-apps://itunes.apple.com/developer/dorteria-106/id0000000000");
			}     
	}
}
