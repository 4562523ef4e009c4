using UnityEngine;

public static class MapScene
{
	public static void Build ()
	{
	}
}
