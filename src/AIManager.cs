/*
 * Keeps the master client's AI-controlled Dove players at ten minus the human players in the
 * Photon room. CheckAIPlay rebuilds AIPlayers from the children of AIPlayerPos. It then calls
 * MakeAIPlayer or the parameterless DeleteAIPlayer to reach that target, and destroys ChildDove
 * objects that have no ParentDove. Online AI names come from NickNames, which AddNickName's
 * buffered RPC fills on every client.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIManager : Photon.PunBehaviour
{
    private int aiNameIndex = 0;
    /// <summary>
    /// Seats shared by humans and AIs: 3 players in the room means a target of 10 - 3 = 7 AIs.
    /// </summary>
    private int maxAICount = 10;

    public List<Dove> AIPlayers = new List<Dove> ();

    public List<string> NickNames = new List<string> ();

    public void CheckAIPlay ()
    {
        if (PhotonNetwork.room != null) {
            if (PhotonNetwork.isMasterClient) {
                AIPlayers.Clear ();
                
                for (int i = 0; i < GamePlay.Instance.AIPlayerPos.childCount; i++) {
                    AIPlayers.Add (GamePlay.Instance.AIPlayerPos.GetChild (i).GetComponent<Dove> ());
                    GamePlay.Instance.AIPlayerPos.GetChild (i).GetComponent<Dove> ().Play_AI (0);
                }
                
                int tAICount = maxAICount - PhotonNetwork.playerList.Length;
                if (AIPlayers.Count < tAICount) {
                    int tAddCount = tAICount - AIPlayers.Count;
                    for (int i = 0; i < tAddCount; i++) {
                        MakeAIPlayer ();
                    }
                } else {
                    // With more than ten humans, tAICount is negative and tDeleteCount exceeds the
                    // list size; the surplus calls return early on the empty list.
                    int tDeleteCount = AIPlayers.Count - tAICount;
                    for (int i = 0; i < tDeleteCount; i++) {
                        DeleteAIPlayer ();
                    }
                }

                for (int i = 0; i < Singleton<GameStartManager>.Instance.PlayerPos.childCount; i++) {
                    ChildDove tChildDove = Singleton<GameStartManager>.Instance.PlayerPos.GetChild(i).GetComponent<ChildDove>();
                    if (tChildDove != null) {
                        if (tChildDove.ParentDove == null) {
                            GamePlay.Instance.tordalio_NetworkManager.DestroyForce (tChildDove.gameObject);
                        }
                    }
                }
            }
        }
    }

    public void AddNickName (string n)
    {
        // AllBuffered delivers the call to every client, this one included, and also to players
        // who join later; each client appends the name, duplicates included.
        photonView.RPC ("AddNickName_RPC", PhotonTargets.AllBuffered, n); 
    }

    [PunRPC]
    public void AddNickName_RPC (string n)
    {
        NickNames.Add (n);
    }

    public void Reset ()
    {
        aiNameIndex = 0;
        AIPlayers.Clear ();
        NickNames.Clear ();
    }

    public void DeleteAIPlayer (Dove d)
    {
        // Only drops the list entry; the GameObject and its ChildDoves stay in the scene.
        AIPlayers.Remove (d);
    }

    public void DeleteAIPlayer ()
    {
        // Works on the last AI in the list and does nothing when the list is empty; the entry is
        // removed only after the child loop, because that loop still reads it.
        if (AIPlayers.Count > 0) {
            AIPlayers [AIPlayers.Count - 1].gameObject.GetComponent<Dove> ().OnDisable ();
            GamePlay.Instance.tordalio_NetworkManager.Destroy (AIPlayers [AIPlayers.Count - 1].gameObject);

            for (int i = 0; i < AIPlayers [AIPlayers.Count - 1].gameObject.GetComponent<Dove> ().ChildDoves.Count; i++) {
                ChildDove tChildDove = AIPlayers [AIPlayers.Count - 1].gameObject.GetComponent<Dove> ().ChildDoves [i];
                GamePlay.Instance.tordalio_NetworkManager.Destroy (tChildDove.gameObject);
            }

            AIPlayers.RemoveAt (AIPlayers.Count - 1);
        }
    }

    public Dove MakeAIPlayer ()
    {
        if (StaticSet.Instance.IsLog) {
            print ("MakeAIPlayer()");
        }

        string tAINickName = string.Empty;

        if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline) {
            tAINickName = "AI_" + aiNameIndex;
        } else {
            // Online naming needs NickNames to hold at least one entry, since aiNameIndex starts
            // at 0 and indexes the list directly.
            tAINickName = NickNames [aiNameIndex];
        }

        Transform tDove = GamePlay.Instance.characterManager.Instantiate_AIDove (Random.Range (0, 1), tAINickName).transform;
        tDove.transform.SetParent (GamePlay.Instance.AIPlayerPos);
        tDove.transform.localPosition = Singleton<GameStartManager>.Instance.GetRandomPosition ();
        tDove.transform.localScale = new Vector3 (1, 1, 1);

        Dove tDoveDove = tDove.GetComponent<Dove> ();
        tDoveDove.NickName = tAINickName;

        AIPlayers.Add (tDoveDove);

        tDoveDove.CharacterRotation.localEulerAngles = new Vector3 (310, 135, 0);

        tDoveDove.SetAIParent ();

        // The Dove was added to the list before this call, so its index is Count - 1: the fourth
        // AI gets 3.
        tDoveDove.Play_AI (AIPlayers.Count - 1);

        tDoveDove.Shield ();

        tDoveDove.NameText.text = tAINickName;

        aiNameIndex += 1;

        if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline) {
        } else {
            // Online, the index wraps: with three names the fourth AI reuses the first. Offline it
            // keeps growing, giving AI_0, AI_1 and so on.
            if (NickNames.Count == aiNameIndex) {
                aiNameIndex = 0;
            }
        }
        
        tDoveDove.SetNickName (tAINickName);

        return tDoveDove;
    }
}
