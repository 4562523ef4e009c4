// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): activating it makes it
// Unity's social platform; signing in through Social.localUser answers at once with a fixed local
// user ("local-user"), and SignOut signs that user out. Each call is logged.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build () { return new PlayGamesClientConfiguration (); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		readonly LocalUser user = new LocalUser ("PlayGamesPlatform");

		PlayGamesPlatform () { }

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform ()); }
		}

		public static void InitializeInstance (PlayGamesClientConfiguration configuration)
		{
			Debug.Log ("PlayGamesPlatform.InitializeInstance");
			instance = instance ?? new PlayGamesPlatform ();
		}

		/// <summary>Makes Google Play Games the platform behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate ()
		{
			Debug.Log ("PlayGamesPlatform.Activate");
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut ()
		{
			Debug.Log ("PlayGamesPlatform.SignOut");
			user.SignOut ();
		}
	}
}
