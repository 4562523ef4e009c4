using UnityEngine;

public static class MainMenu
{
	public static void Build ()
	{
	}
}
