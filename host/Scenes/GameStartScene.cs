using System.Reflection;
using MiniGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "GameStart_MG012": the GameStart object, which readies the save data and loads the menu, and one
/// object kept across scene loads (DontDestroyOnLoadGO) with the managers that the scenes after it
/// reach by Singleton and that need scene objects: the loading view, the network error panel, the
/// update panels, the reachability check, the ad managers and the localization fonts.
/// </summary>
public static class GameStartScene
{
	public static void Build ()
	{
		GameObject kept = Kit.Node ("DontDestroyOnLoad");
		kept.AddComponent<DontDestroyOnLoadGO> ();
		Transform k = kept.transform;

		GameObject loading = Kit.Ui ("LoadingView", k, false);
		loading.AddComponent<Image> ();
		Kit.Label ("Text_Loading", loading.transform, "Loading...");
		Set (kept.AddComponent<MGSceneManager> (), "LoadingView", loading);

		GameObject lost = Kit.Ui ("Main_NetworkError_Panel", k, false);
		var error = lost.AddComponent<Main_NetworkError_Panel> ();
		Kit.Label ("Text_NetworkError", lost.transform, "The server can't be reached.");
		Kit.Button ("Button_NetworkRetry", lost.transform, error.Click_Button);
		kept.AddComponent<NetworkManager> ().NetworkLost = lost;

		var checker = kept.AddComponent<GameVersionChecker> ();
		checker.VersionCheck = Kit.Ui ("VersionCheck", k, false);
		checker.Main_NewUpdateAvailable_Panel = Kit.Ui ("Main_NewUpdateAvailable_Panel", checker.VersionCheck.transform, false);
		var available = checker.Main_NewUpdateAvailable_Panel.AddComponent<Main_NewUpdateAvailable_Panel> ();
		Kit.Label ("Text_UpdateAvailable", available.transform, "A new version is available.");
		Kit.Button ("Button_Update_OK", available.transform, available.Click_OK);
		Kit.Button ("Button_Update_No", available.transform, available.Click_No);
		checker.Main_NewUpdate_Panel = Kit.Ui ("Main_NewUpdate_Panel", checker.VersionCheck.transform, false);
		var forced = checker.Main_NewUpdate_Panel.AddComponent<Main_NewUpdate_Panel> ();
		Kit.Label ("Text_Update", forced.transform, "Update the game to go on playing.");
		Kit.Button ("Button_Update_Store", forced.transform, forced.Click_OK);

		kept.AddComponent<IRVManager> ().irv = kept.AddComponent<InternetReachabilityVerifier> ();
		kept.AddComponent<UnityAdsManager> ();
		kept.AddComponent<AdsMediation> ();
		kept.AddComponent<AdmobManager> ();

		// The server's localization rows use font index 0.
		var localization = kept.AddComponent<LocalizationDataManager> ();
		localization.fonts = new [] { new Font ("Font_0") };
		localization.tmProFonts = new [] { new TMP_FontAsset { name = "Font_0" } };

		Kit.Node ("GameStart").AddComponent<GameStart> ();
	}

	/// <summary>Sets a serialized field the editor would have set, private ones included.</summary>
	public static void Set (object target, string field, object value)
	{
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
	}
}
