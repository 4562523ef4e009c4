/*
 * Signs the player in with Google Play Games and records the result in SessionManager. Start
 * configures and activates Play Games before Login authenticates through Social.localUser. On
 * success, Login stores session type Google and the user id, sends a social-login request and
 * refreshes the login button. LogOut clears the stored session type and signs out.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using JsonFx.Json;
using MiniGame;

public class FirebaseGoogleLoginManager : Singleton<FirebaseGoogleLoginManager>
{
    protected FirebaseGoogleLoginManager() { }

    void Start()
	{
        // Google Play Configuration
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // Google Play DebugLog
        PlayGamesPlatform.DebugLogEnabled = false;
        // Google Play Start
        PlayGamesPlatform.Activate();
	}

    public void LogOut()
    {
        Singleton<SessionManager>.Instance.Reset();
        PlayGamesPlatform.Instance.SignOut();
    }

    // 로그인 되어 있는가
    public bool IsLogin()
    {
        // On iPhone this reports logged out whatever the stored session says.
        if (Application.platform == RuntimePlatform.IPhonePlayer) return false;

        // GetSessionType yields Guest when nothing is stored, so only a stored Google type counts
        // as logged in.
        if (Singleton<SessionManager>.Instance.GetSessionType().Equals("Google")) return true;

        return false;
    }

    public void Login()
    {
        Social.localUser.Authenticate((bool success) => {
            // handle success or failure
            if (Singleton<StaticSet>.Instance.IsLog) print("GooglePlayServiceManager / Login / " + success);
            if (success)
            {
                Singleton<SessionManager>.Instance.SetSessionType("Google");
                Singleton<SessionManager>.Instance.SetSessionID(Social.localUser.id);
                MiniGame.Protocol_SocialLogin.Request(Protocol_SocialLogin_Complete);
                // Needs a scene object named Button_GoogleLogin that carries this component.
                GameObject.Find("Button_GoogleLogin").GetComponent<Button_GoogleLogin>().CheckButton();
            }
        });
    }

    public void Protocol_SocialLogin_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        switch (rCode)
        {
            case DefineType.ResponseCode.Success:
                RES_SocialLogin datas = JsonReader.Deserialize<RES_SocialLogin>(rDataStr);
                break;
            case DefineType.ResponseCode.AlreadyUser:
                // An existing account falls back to the regular device login flow in LoginManager.
                Singleton<MiniGame.LoginManager>.Instance.FirstCheck();
                break;
            case DefineType.ResponseCode.Fail:
                break;
        }
    }
}
