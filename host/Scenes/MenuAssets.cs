using UnityEngine;

/// <summary>The assets the start and the menu load by name.</summary>
public static class MenuAssets
{
	public static void Register ()
	{
		// LocalDataManager.ReadyGameStart imports the bundled balance and localization tables from
		// these hidden paths. They stay hidden: blank placeholders, and the game reads both tables
		// from the server's login reply instead.
		Resources.Register ("WE15QafgpC/MG012/ptuE310AZt", new TextAsset (""));
		Resources.Register ("WE15QafgpC/MG012/ckeuyT1902", new TextAsset (""));
	}
}
