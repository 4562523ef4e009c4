/*
 * Handles a character's death on its owner and replays it on the other clients. Death acts only
 * where photonView is mine. It shows a kill message, sends RPC_Death to others, applies the same
 * local effects and drops stars. A Player schedules GameOver after 3 s, an AI is stopped and after
 * 5 s parked at x = 1000 under DestroyBufferPos and destroyed on the network, and any other type
 * only sinks. IsDeath lets a new master client destroy dead non-player characters.
 */
using System;
using UniRx;
using UnityEngine;
using DG.Tweening;

public class GameCharacterDeathController : Photon.PunBehaviour
{
    public GameCharacter gameCharacter;

    public Animator animator;

    /// <summary>
    /// Set by both Death and RPC_Death.
    /// </summary>
    private bool IsDeath = false;

    public void Start()
    {
    }

    /// <summary>
    /// Holds the game-over or AI removal timer; OnDestroy disposes it.
    /// </summary>
    IDisposable GameOverTimer = Disposable.Empty;

    /// <summary>
    /// A new master client destroys dead characters it has taken over, but no player's character:
    /// its owner's game-over timer runs on it.
    /// </summary>
    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (PhotonNetwork.isMasterClient && IsDeath) {
            if(gameCharacter.CurrentPlayerType != GameCharacter.PlayerType.Player){
                PhotonNetwork.Destroy (gameObject);
            }
        }
    }

    [PunRPC]
    public void RPC_Death()
    {
        IsDeath = true;

        gameCharacter.CurrentState = GameCharacter.State.Death;

        gameCharacter.boxCollider.enabled = false;
        PlayMotion_Death ();

        gameCharacter.gameCharacterStatusInfo.gameObject.SetActive (false);
        gameCharacter.Arrow.gameObject.SetActive (false);

        // Sinks 5 units over 3 seconds after a 2-second delay.
        transform.DOLocalMoveY (transform.localPosition.y - 5f, 3f).SetDelay (2f);
    }

    public void Death(string srcName)
    {
        if (photonView.isMine) {
            {
                if (srcName != null) {
                    // The killer is found by GameObject name; the message appears only if the
                    // object and its GameCharacter both exist.
                    GameObject srcGO = GameObject.Find (srcName);

                    if (srcGO != null) {
                        GameCharacter gc = srcGO.GetComponent <GameCharacter> ();

                        if (gc != null) {
                            GamePlay.Instance.gamePlayRank.ShowKillMessage (gc.gameCharacterStatusInfo.Name.text, gameCharacter.gameCharacterStatusInfo.Name.text);
                        }
                    }
                }

                IsDeath = true;

                // Others only; the owner applies the same effects directly below.
                photonView.RPC ("RPC_Death", PhotonTargets.Others);

                gameCharacter.CurrentState = GameCharacter.State.Death;

                gameCharacter.boxCollider.enabled = false;
                PlayMotion_Death ();

                gameCharacter.gameCharacterStatusInfo.gameObject.SetActive (false);
                gameCharacter.Arrow.gameObject.SetActive (false);

                // Only the owner drops stars, so the drop happens once.
                gameCharacter.DropStars ();

                if (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.Player) {
                    GamePlay.Instance.gamePlayRank.DeleteText (gameCharacter.gameCharacterStatusInfo.Name.text);

                    GameOverTimer = Observable.Timer (TimeSpan.FromSeconds (3)).Subscribe ((_) => {
                        Singleton<GameClearManager>.Instance.GameOver ();
                    });
                } else if (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.AI) {

                    gameCharacter.user_AIAgent.StopAI ();

                    GamePlay.Instance.gamePlayRank.DeleteText (gameCharacter.gameCharacterStatusInfo.Name.text);

                    transform.DOLocalMoveY (transform.localPosition.y - 5f, 3f).SetDelay (2f);

                    GameOverTimer = Observable.Timer (TimeSpan.FromSeconds (5)).Subscribe ((_) => {
                        // Parked past x = 999, the threshold FoodItemManager's sweep uses, before
                        // being destroyed on the network.
                        gameObject.transform.position = new Vector3 (1000f, 0f, 0f);
                        gameObject.transform.SetParent (GamePlay.Instance.DestroyBufferPos);
                        PhotonNetwork.Destroy (gameObject);
                    });
                } else {
                    transform.DOLocalMoveY (transform.localPosition.y - 5f, 3f).SetDelay (2f);
                }
            }
        }
    }

    public void OnDestroy()
    {
        // Stops a pending game-over or removal callback from running after destruction.
        GameOverTimer.Dispose ();
    }

    public void PlayMotion_Death()
    {
        animator.Play ("Death");
    }
}
