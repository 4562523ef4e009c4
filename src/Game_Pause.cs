/*
 * Pause panel. Show brings up the banner ad and the menu shell without its main panel, and blocks
 * touch input. Resume reverses those changes and returns the timeline to GamePlay. Home
 * disconnects Photon, resets the game to the menu and shows an interstitial ad.
 */
using UnityEngine;

public class Game_Pause : MonoBehaviour
{
    public Game_Pause()
    {
    }

    public void Show()
    {
        AdmobManager.Instance.ShowBanner();

        Singleton<GameStartManager>.Instance.gamePlay_UI.gameObject.SetActive(true);
        Singleton<GameStartManager>.Instance.main.gameObject.SetActive(true);
        Singleton<GameStartManager>.Instance.main_Panel.gameObject.SetActive(false);
        // Disabling the touch manager stops gameplay input while the pause panel is up;
        // Click_Resume turns it back on.
        GamePlay.Instance.touchManager.gameObject.SetActive(false);

        this.gameObject.SetActive(true);
    }

    public void Click_Replay()
    {
    }

    public void Click_Home()
    {
        this.gameObject.SetActive(false);

        Singleton<GameSoundManager>.Instance.PlayClick();

        // The disconnect happens before ResetGame unloads the map.
        PhotonNetwork.Disconnect();

        Singleton<GameStartManager>.Instance.ResetGame();

        GamePlay.Instance.Camera_0_FSM.SetState("Set_Camera");

        // Any exception from showing the interstitial is logged and goes no further than this
        // click handler, so the return home already done above is unaffected.
        try
        {
            Singleton<AdmobManager>.Instance.ShowInterstitial();
        }
        catch (System.Exception ex)
        {
            Debug.Log("Exception = " + ex.ToString());
        }
    }

    public void Click_Resume()
    {
        Singleton<AdmobManager>.Instance.HideBanner();

        Singleton<GameSoundManager>.Instance.PlayClick();

        Singleton<GameTimelineManager>.Instance.SetState(GameTimelineManager.State.GamePlay);

        Singleton<GameStartManager>.Instance.main.SetActive(false);
        Main.Instance.game_Pause.gameObject.SetActive(false);
        Singleton<GameStartManager>.Instance.gamePlay_UI.SetActive(true);

        this.gameObject.SetActive(false);

        GamePlay.Instance.touchManager.gameObject.SetActive(true);
    }
}
