/*
 * Keeps a ranked score board in step across every client in a Photon room. Each change is sent as
 * an RPC to all players, and each client rebuilds its board from the text it currently shows.
 * Names, Ranks and Score are parallel slot arrays in which "Blank" marks an empty slot. A rebuild
 * reads the filled slots into a list, edits it, sorts it by descending score and writes it back.
 */
using System;
using UniRx;
using UnityEngine.UI;

public class GamePlayRank : Photon.PunBehaviour
{
    public Text[] Names;

    public Text[] Ranks;

    public Text[] Score;

    public Text MyName;

    public Text MyRank;

    public Text MyScore;

    public Text KillMessage;
    private IDisposable RPC_ShowKillMessageTimer = Disposable.Empty;

    public void ShowKillMessage(string srcName, string dstName)
    {
        // Only the owner of this photon view broadcasts, so one call per kill reaches everyone.
        if (photonView.isMine)
            gameObject.GetPhotonView()
                .RPC("RPC_ShowKillMessage", PhotonTargets.All, srcName, dstName);
    }

    [PunRPC]
    public void RPC_ShowKillMessage(string srcName, string dstName)
    {
        KillMessage.gameObject.SetActive(true);
        KillMessage.GetComponent<LocalizationItem>().SetText(srcName, dstName);
        // The old hide timer is disposed so that a newer message gets its full 5 seconds instead
        // of being hidden by the previous message's timer.
        RPC_ShowKillMessageTimer.Dispose();
        RPC_ShowKillMessageTimer = Disposable.Empty;
        RPC_ShowKillMessageTimer = Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            KillMessage.gameObject.SetActive(false);
        });
    }

    public void OnEnable()
    {
        KillMessage.gameObject.SetActive(false);
        Reset();
        MyName.text = string.Empty;
        MyRank.text = string.Empty;
        MyScore.text = string.Empty;
    }

    public void Reset()
    {
        // This assumes Ranks and Score are at least as long as Names.
        for (var i = 0; i < Names.Length; i++)
        {
            Names[i].text = "Blank";
            Ranks[i].text = (i + 1).ToString();
            Score[i].text = "0";
        }
    }

    public void DeleteText(string name)
    {
        gameObject.GetPhotonView().RPC("RPC_DeleteText", PhotonTargets.All, name);
    }

    [PunRPC]
    public void RPC_DeleteText(string name)
    {
        var entries = new System.Collections.Generic.List<DataRank>();
        for (var i = 0; i < Names.Length; i++)
            if (!Names[i].text.Equals("Blank") && !Names[i].text.Equals(name))
                entries.Add(new DataRank
                {
                    Name = Names[i].text,
                    Score = int.Parse(Score[i].text)
                });

        // Clearing first matters because the list is one entry shorter when name was on the board.
        // Without it, the last filled slot would keep its stale row.
        Reset();
        // An exchange sort puts entries in descending score order, and equal scores are not
        // swapped.
        for (var j = 0; j < entries.Count; j++)
        for (var k = j + 1; k < entries.Count; k++)
            if (entries[j].Score < entries[k].Score)
            {
                var value = entries[j];
                entries[j] = entries[k];
                entries[k] = value;
            }

        for (var l = 0; l < Names.Length; l++)
            if (entries.Count > l)
            {
                Names[l].text = entries[l].Name;
                Ranks[l].text = (l + 1).ToString();
                Score[l].text = entries[l].Score.ToString();
            }
    }

    public void SetText(string name, string score)
    {
        gameObject.GetPhotonView().RPC("PunRPC_SetText", PhotonTargets.All, name, score);
    }

    [PunRPC]
    public void PunRPC_SetText(string name, string score)
    {
        int scoreValue;
        // A null name or a non-integer score is dropped before the board is touched.
        if (name == null || !int.TryParse(score, out scoreValue)) return;

        var entries = new System.Collections.Generic.List<DataRank>();
        for (var i = 0; i < Names.Length; i++)
            if (!Names[i].text.Equals("Blank"))
                entries.Add(new DataRank
                {
                    Name = Names[i].text,
                    Score = int.Parse(Score[i].text)
                });

        var found = false;
        for (var j = 0; j < entries.Count; j++)
            if (entries[j].Name.Equals(name))
            {
                found = true;
                // An existing name's score only ever rises, and a lower incoming score is ignored.
                if (entries[j].Score < scoreValue) entries[j].Score = scoreValue;
            }

        if (!found)
            entries.Add(new DataRank
            {
                Name = name,
                Score = scoreValue
            });

        for (var k = 0; k < entries.Count; k++)
        for (var l = k + 1; l < entries.Count; l++)
            if (entries[k].Score < entries[l].Score)
            {
                var value = entries[k];
                entries[k] = entries[l];
                entries[l] = value;
            }

        // The local row is looked up across the whole list, so it can show a rank beyond the
        // board. Example: with 3 slots holding A 10, B 7 and C 5, adding D 8 sorts to A, D, B, C.
        // The board shows the first three, and a local player C sees rank 4.
        for (var m = 0; m < entries.Count; m++)
            if (GamePlay.Instance.gameController.gameCharacter != null &&
                GamePlay.Instance.gameController.gameCharacter.gameCharacterStatusInfo.Name.text.Equals(entries[m].Name))
            {
                MyName.text = entries[m].Name;
                MyRank.text = (m + 1).ToString();
                MyScore.text = entries[m].Score.ToString();
                break;
            }

        // No Reset is needed here because the list holds at least as many entries as there were
        // filled slots, so every old row is overwritten.
        for (var n = 0; n < Names.Length; n++)
            if (entries.Count > n)
            {
                Names[n].text = entries[n].Name;
                Ranks[n].text = (n + 1).ToString();
                Score[n].text = entries[n].Score.ToString();
            }
    }

    private class DataRank
    {
        public string Name;

        public int Score;
    }
}
