/*
 * Rate-limits rewarded ad views with counters that ES2 stores as encrypted strings, keyed by the
 * AppSwitch app ID. Each day allows DayTickCount ticks of OneTickCount views, and using up a
 * tick's last view blocks ads for OneTickDelay minutes. SetData() must run before the other
 * methods, since it loads the limits from balance data and refills the stored counters once per
 * day. IsShowAds checks the counters and AddTick spends one view.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AdsTickManager : MonoBehaviour
{
    private ObscuredInt DayTickCount = 1;  // 하루에 가능한 Tick 개수 횟수

    private ObscuredInt OneTickCount = 4;  // 1회 Tick 에 주어지는 광고 시청 기회

    private ObscuredInt OneTickDelay = 30; // 1회 Tick 딜레이 (분)

    public AdsTickManager()
    {
    }
    
    void Start()
    {
    }
    
    void Update()
    {
    }

    public void SetData ()
    {
        DataMovieAds tJson = JsonFx.Json.JsonReader.Deserialize<DataMovieAds> (Singleton<BalanceDataManager>.Instance.GetData ("movieAds"));

        // movieAdsControl needs at least three numeric entries: ticks per day, views per tick, and
        // delay in minutes.
        DayTickCount = int.Parse (tJson.movieAdsControl [0]);
        OneTickCount = int.Parse (tJson.movieAdsControl [1]);
        OneTickDelay = int.Parse (tJson.movieAdsControl [2]);

        if (Singleton<BalanceDataManager>.Instance.CheckDaily ("AdsTick")) {
            SetData ("CurrentOneTickCount", OneTickCount.ToString ());
            SetData ("CurrentDayTickCount", DayTickCount.ToString ());
        }
    }

    public bool IsShowAds ()
    {
        bool tIsShowAds = false;

        // Missing keys read as "0". Before the first daily refill no ads are allowed, and a
        // missing AddTick_Delay never blocks.
        int tCurrentOneTickCount = int.Parse (GetData ("CurrentOneTickCount"));
        int tCurrentDayTickCount = int.Parse (GetData ("CurrentDayTickCount"));

        if (tCurrentDayTickCount > 0 || tCurrentOneTickCount > 0) {
            tIsShowAds = true;
        }

        if (tIsShowAds) {
            long tNow = System.DateTime.UtcNow.Ticks;
            long tAddTickDelay = long.Parse (GetData ("AddTick_Delay"));

            if (tNow < tAddTickDelay) {
                tIsShowAds = false;
            }
        }

        return tIsShowAds;
    }

    public void AddTick ()
    {
        int tCurrentOneTickCount = int.Parse (GetData ("CurrentOneTickCount"));
        int tCurrentDayTickCount = int.Parse (GetData ("CurrentDayTickCount"));

        // After a refill with the defaults (4 and 1), four calls drain the current tick and start
        // the delay. The next call spends the day tick, restores 4 and takes one, leaving 3. That
        // makes eight views per day in all.
        if (tCurrentOneTickCount > 0) {
            tCurrentOneTickCount = tCurrentOneTickCount - 1;

            if (tCurrentOneTickCount == 0) {
                SetData ("AddTick_Delay", System.DateTime.UtcNow.AddMinutes (OneTickDelay).Ticks.ToString ());
            }
        } else if (tCurrentDayTickCount > 0) {
            tCurrentOneTickCount = OneTickCount;
            tCurrentDayTickCount = tCurrentDayTickCount - 1;
            tCurrentOneTickCount = tCurrentOneTickCount - 1;

            if (tCurrentOneTickCount == 0) {
                SetData ("AddTick_Delay", System.DateTime.UtcNow.AddMinutes (OneTickDelay).Ticks.ToString ());
            }
        }

        SetData ("CurrentOneTickCount", tCurrentOneTickCount.ToString ());
        SetData ("CurrentDayTickCount", tCurrentDayTickCount.ToString ());
    }

    #region Setting

    public string GetData (string key)
    {
        string tValue = "0";

        if (ES2.Exists ("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "DataAdsTick_" + key)) {
            tValue = ES2.Load<string> ("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "DataAdsTick_" + key + "&encrypt=true");
        }

        return tValue;
    }

    public void SetData (string key, string data)
    {
        ES2.Save<string> (data, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "DataAdsTick_" + key + "&encrypt=true");
    }

    private class DataMovieAds
    {
        public string[] movieAdsControl;
    }

    #endregion
}
