/*
 * Stores a gate's data in inspector fields. Every value is a string except the int ID, while
 * JSON_Map_Gate keeps its ID as a string.
 */
using UnityEngine;

public class MapData_Gate : MonoBehaviour
{
	public int ID;
	public string Speed;
	public string AILevel;
	public string AnimationPatternName;
	public string PrefabName;
}
