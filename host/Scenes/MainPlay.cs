using UnityEngine;

public static class MainPlay
{
	public static void Build ()
	{
	}
}
