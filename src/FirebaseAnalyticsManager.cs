/*
 * Wraps Firebase Analytics logging. A login event is sent at Start, UI views go out as view-item
 * events with a category and a name, and scores go out as post-score events. Every call ends in
 * one of the two LogEvent overloads, which catch any exception and only write it to the debug log,
 * so an analytics failure never reaches the caller.
 */
using UnityEngine;
using Firebase.Analytics;

public class FirebaseAnalyticsManager : Singleton<FirebaseAnalyticsManager>
{
	protected FirebaseAnalyticsManager(){}

    void Start()
    {
        LogEvent(FirebaseAnalytics.EventLogin);
    }

    //---------------------------------------------------
    // UI 이벤트
    public void LogEvent_UI(string parameterItemCategory, string parameterItemName)
    {
        Parameter[] parameters = {
            new Parameter(FirebaseAnalytics.ParameterItemCategory, parameterItemCategory),
            new Parameter(FirebaseAnalytics.ParameterItemName, parameterItemName)
        };
        this.LogEvent(FirebaseAnalytics.EventViewItem, parameters);
    }

    //---------------------------------------------------
    // GamePlay 이벤트
    public void LogEvent_GamePlay_Score(int score)
    {
        // The int score is widened to long for the Parameter constructor.
        Parameter[] parameters = {
            new Parameter(FirebaseAnalytics.ParameterScore, (long)score)
        };
        this.LogEvent(FirebaseAnalytics.EventPostScore, parameters);
    }

    //---------------------------------------------------
    // 기본 이벤트 호출
    public void LogEvent(string eventName)
    {
        // The exception is swallowed here and nothing is rethrown, so callers can't tell whether
        // the event was sent.
        try
        {
            FirebaseAnalytics.LogEvent(eventName);
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception = " + e.ToString());
        }
    }

    public void LogEvent(string eventName, params Parameter[] parameters)
    {
        try
        {
            FirebaseAnalytics.LogEvent(eventName, parameters);
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception = " + e.ToString());
        }
    }
}
