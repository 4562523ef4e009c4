using UnityEngine;

/// <summary>
/// "Map_0", loaded over the Main scene for a match: a walled square field 100 wide, and the
/// loaded map's markers where players, mobs, star points and heal kits spawn. Characters start
/// facing north and walk on, so the players' markers lie along the north wall, away from the mobs.
/// </summary>
public static class MapScene
{
	public static void Build ()
	{
		Map_X map = Kit.Node ("LoadedMap").AddComponent<Map_X> ();
		Transform t = map.transform;
		foreach (var (x, z, w, d) in new [] { (0f, 50f, 100f, 1f), (0f, -50f, 100f, 1f), (50f, 0f, 1f, 100f), (-50f, 0f, 1f, 100f), (0f, 30f, 20f, 1f), (0f, -30f, 20f, 1f) }) {
			GameObject wall = Kit.Node ("Wall", t);
			wall.tag = "Wall";
			wall.transform.position = new Vector3 (x, 1.5f, z);
			wall.AddComponent<BoxCollider> ().size = new Vector3 (w, 3f, d);
		}
		map.ListUser = Markers ("ListUser", t, new [] { -40f, -30f, -20f, -10f, 0f, 10f, 20f, 30f, 40f }, new [] { 44f });
		map.ListMob = Markers ("ListMob", t, new [] { -25f, -12.5f, 0f, 12.5f, 25f }, new [] { -25f, -12.5f, 0f, 12.5f, 25f });
		map.ListItemPoint = Markers ("ListItemPoint", t, new [] { -35f, -21f, -7f, 7f, 21f, 35f }, new [] { -35f, -24f, -13f, -2f, 9f, 20f });
		map.ListItemHeal = Markers ("ListItemHeal", t, new [] { -30f, 30f }, new [] { -15f, 0f, 15f });
	}

	/// <summary>A marker at each grid point.</summary>
	static Transform Markers (string name, Transform parent, float [] xs, float [] zs)
	{
		Transform list = Kit.Node (name, parent).transform;
		foreach (float x in xs)
			foreach (float z in zs)
				Kit.Node ("Point", list).transform.position = new Vector3 (x, 0f, z);
		return list;
	}
}
