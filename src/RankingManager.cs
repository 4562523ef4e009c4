/*
 * Loads the leaderboard into rankData and shows the rank panel. When connected, it fetches from
 * the server and caches the raw JSON under RankJSON. Offline, it shows that cached copy instead.
 */
using UnityEngine;
using MiniGame;
using JsonFx.Json;

public class RankingManager : Singleton<RankingManager>
{
    protected RankingManager ()
    {
    }

    public RES_GetRank rankData;

    public void GetRanking ()
    {
        if (Singleton<IRVManager>.Instance.IsConnected ()) {
            Protocol_GetRank.Request (Protocol_GetRank_Complete);
        } else {
            string dataStr = Singleton<LocalDataManager>.Instance.GetData ("RankJSON");
            // Null means no ranking was ever cached, so no panel opens.
            if (dataStr != null) {
                RES_GetRank rTempJsonObject = JsonReader.Deserialize<RES_GetRank> (dataStr);
                rankData = rTempJsonObject;

                Main.Instance.main_Rank_Panel.Show ();

                Main.Instance.button_Rank.OnEnable ();
            }
        }
    }

    public void Protocol_GetRank_Complete (DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success) {
            // Cached before parsing, so the offline path in GetRanking reuses exactly this
            // response.
            Singleton<LocalDataManager>.Instance.SetData ("RankJSON", rDataStr);

            RES_GetRank rTempJsonObject = JsonReader.Deserialize<RES_GetRank> (rDataStr);
            rankData = rTempJsonObject;

            Main.Instance.main_Rank_Panel.Show ();
            Main.Instance.button_Rank.OnEnable ();
        } else if (rCode == DefineType.ResponseCode.Fail) {
        }
    }

    public void SetMyRank (int rank, int score, string nickName)
    {
        // Does nothing until a ranking has been loaded; otherwise overwrites MyRank, or creates it
        // if the response had none.
        if (rankData != null) {
            if (rankData.MyRank != null) {
                rankData.MyRank.Rank = rank;
                rankData.MyRank.BestScore = score;
                rankData.MyRank.NickName = nickName;
            } else {
                rankData.MyRank = new RES_GetRank_Item ();
                rankData.MyRank.Rank = rank;
                rankData.MyRank.BestScore = score;
                rankData.MyRank.NickName = nickName;
            }
        }
    }
}
