/*
 * Stores a native's speed and prefab name as inspector strings, matching JSON_Map_Native without
 * the position.
 */
using UnityEngine;

public class MapData_Native : MonoBehaviour
{
	public string Speed;
	public string PrefabName;
}
