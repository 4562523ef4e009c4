/*
 * An exit button that ignores clicks for five seconds after each enable and then accepts a single
 * click. During online gameplay on the master client, the click first hands the master role to
 * another player. If no other player is present, it closes and hides the room instead. In every
 * mode, it then kills the local character through Death(null).
 */
using UnityEngine;
using System;
using UniRx;

public class ExitButton : MonoBehaviour
{
    private bool OnlyOne = true;
    private IDisposable enableTimer = Disposable.Empty;

    public void OnEnable()
    {
        OnlyOne = false;
        var source = Observable.Timer(TimeSpan.FromSeconds(5));
        // Disposing the previous timer stops a timer from an earlier enable from unlocking the
        // button early.
        enableTimer.Dispose();
        enableTimer = source.Subscribe(_ =>
        {
            OnlyOne = true;
        });
    }

    public void ClickButton()
    {
        if (OnlyOne)
        {
            OnlyOne = false;

            if (Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay
                && Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online
                && PhotonNetwork.isMasterClient)
            {
                var plist = PhotonNetwork.playerList;
                if (plist != null && plist.Length > 1)
                {
                    // The master role goes to the first listed player who is not the local player.
                    for (int i = 0; i < plist.Length; i++)
                    {
                        if (plist[i].ID != PhotonNetwork.player.ID)
                        {
                            PhotonNetwork.SetMasterClient(plist[i]);
                            break;
                        }
                    }
                }
                else if (plist != null && plist.Length == 1)
                {
                    // Closing the room stops new players joining, and hiding it removes it from
                    // lobby listings.
                    PhotonNetwork.room.IsOpen = false;
                    PhotonNetwork.room.IsVisible = false;
                }
            }

            GamePlay.Instance.gameController.gameCharacter.gameCharacterDeathController.Death(null);
        }
    }
}
