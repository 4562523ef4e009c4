using UnityEngine;

public static class GameStartScene
{
	public static void Build ()
	{
	}
}
