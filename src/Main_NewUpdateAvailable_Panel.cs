/*
 * Buttons of the optional-update panel. Both buttons hide the panel and its VersionCheck backdrop,
 * then call GameVersionChecker.NextStep so startup continues; OK first opens the store page from
 * StaticSet.OpenURLStore.
 */
using UnityEngine;

using MiniGame;

public class Main_NewUpdateAvailable_Panel : MonoBehaviour
{
    public Main_NewUpdateAvailable_Panel ()
    {
    }

    public void Click_No ()
    {
        Singleton<GameVersionChecker>.Instance.Main_NewUpdateAvailable_Panel.SetActive (false);
        Singleton<GameVersionChecker>.Instance.VersionCheck.SetActive (false);
        Singleton<GameVersionChecker>.Instance.NextStep ();
    }

    public void Click_OK ()
    {
        Application.OpenURL (Singleton<StaticSet>.Instance.OpenURLStore);
        Singleton<GameVersionChecker>.Instance.Main_NewUpdateAvailable_Panel.SetActive (false);
        Singleton<GameVersionChecker>.Instance.VersionCheck.SetActive (false);
        Singleton<GameVersionChecker>.Instance.NextStep ();
    }
}
