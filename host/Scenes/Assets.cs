using UnityEngine;

/// <summary>The prefabs and other assets the scripts load by name.</summary>
public static class Assets
{
	public static void Register ()
	{
		MenuAssets.Register ();
		MatchAssets.Register ();
	}
}
