// Stand-in for UnityEngine.Social and its local user (UnityEngine.SocialPlatforms): the active
// social platform, which a plug-in may replace (Google Play Games does when activated). The
// built-in platform signs in at once with a fixed local user and logs what it was asked.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new LocalSocialPlatform ()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	/// <summary>A user of this device: signing in always succeeds, and signing out forgets it.</summary>
	public class LocalUser : ILocalUser
	{
		public const string LocalId = "local-user";
		public const string LocalName = "Local User";

		readonly string platform;

		public LocalUser (string platform) { this.platform = platform; }

		public bool authenticated { get; private set; }

		public string id { get { return authenticated ? LocalId : "0"; } }

		public string userName { get { return authenticated ? LocalName : ""; } }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Debug.Log (platform + ": signed in as " + LocalName + " (" + LocalId + ")");
			if (callback != null) callback (true);
		}

		public void SignOut ()
		{
			if (authenticated) Debug.Log (platform + ": signed out " + LocalName + " (" + LocalId + ")");
			authenticated = false;
		}
	}

	public class LocalSocialPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser ("Social");

		public ILocalUser localUser { get { return user; } }
	}
}
