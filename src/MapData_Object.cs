/*
 * Stores a map object's type and prefab name as strings, matching JSON_Map_Object without the
 * transform values.
 */
using UnityEngine;

public class MapData_Object : MonoBehaviour
{
	public string Type;
	public string PrefabName;
}
