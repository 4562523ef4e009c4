/*
 * Picks spawn positions on the loaded map. Each getter picks a random child of one of Map_X's
 * lists (users, mobs, heal items, star points) and returns that child's world position with y
 * forced to 1. If LoadedMap is not assigned, it is looked up on first use by the object name
 * "LoadedMap".
 */
using System;
using UnityEngine;

public class SpawnPointManager : MonoBehaviour
{
    public Map_X LoadedMap;
    public SpawnPointManager()
    {
    }

	public Vector3 GetUserPoint_WorldPosition()
	{
		if (this.LoadedMap == null)
		{
			this.LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
		}

		Vector3 ret_Pos = Vector3.zero;
        // The int overload of Random.Range excludes the max, so 4 children give indices 0 to 3; a
        // list with no children makes GetChild fail.
        ret_Pos = this.LoadedMap.ListUser.GetChild(UnityEngine.Random.Range(0, this.LoadedMap.ListUser.childCount)).position;
        ret_Pos = new Vector3(ret_Pos.x, 1f, ret_Pos.z);
		return ret_Pos;
	}

	public Vector3 Get_MobPoint_WorldPosition()
	{
		if (this.LoadedMap == null)
		{
			this.LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
		}

		Vector3 ret_Pos = Vector3.zero;
        ret_Pos = this.LoadedMap.ListMob.GetChild(UnityEngine.Random.Range(0, this.LoadedMap.ListMob.childCount)).position;
        ret_Pos = new Vector3(ret_Pos.x, 1f, ret_Pos.z);
		return ret_Pos;
	}

	public Vector3 Get_HealKit_WorldPosition()
	{
		if (this.LoadedMap == null)
		{
			this.LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
		}

		Vector3 ret_Pos = Vector3.zero;
        ret_Pos = this.LoadedMap.ListItemHeal.GetChild(UnityEngine.Random.Range(0, this.LoadedMap.ListItemHeal.childCount)).position;
        ret_Pos = new Vector3(ret_Pos.x, 1f, ret_Pos.z);
		return ret_Pos;
	}

	public Vector3 Get_StarPoint_WorldPosition()
	{
		if (this.LoadedMap == null)
		{
			this.LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
		}

		Vector3 ret_Pos = Vector3.zero;
        ret_Pos = this.LoadedMap.ListItemPoint.GetChild(UnityEngine.Random.Range(0, this.LoadedMap.ListItemPoint.childCount)).position;
        ret_Pos = new Vector3(ret_Pos.x, 1f, ret_Pos.z);
		return ret_Pos;
	}
}
