/*
 * When the app is paused during an online match, the master client gives up its role so the room
 * can carry on without it.
 */
using UnityEngine;

public class GamePauseManager : MonoBehaviour
{
    private void OnApplicationPause(bool pauseStatus)
    {
        print("OnApplicationPause / " + pauseStatus);
        if (pauseStatus && Singleton<GameTimelineManager>.Instance.rxPropertyState.Value == GameTimelineManager.State.GamePlay && Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online && PhotonNetwork.isMasterClient)
        {
            var playerList = PhotonNetwork.playerList;
            if (playerList != null && playerList.Length > 1)
            {
                // The master role goes to the first listed player other than this one, and the
                // break stops after one handover.
                for (var i = 0; i < playerList.Length; i++)
                    if (playerList[i].ID != PhotonNetwork.player.ID)
                    {
                        PhotonNetwork.SetMasterClient(playerList[i]);
                        break;
                    }
            }
            else if (playerList != null && playerList.Length == 1)
            {
                // When alone in the room, the client closes and hides it so no one can join or
                // find it while the client is paused.
                PhotonNetwork.room.IsOpen = false;
                PhotonNetwork.room.IsVisible = false;
            }
        }
    }
}
