/*
 * Stores a map's level and minimum rescue count as strings in inspector fields, matching
 * JSON_Map_Balance.
 */
using UnityEngine;

public class MapData_Balance : MonoBehaviour
{
	public string Level;
	public string MinimumRescueCount;
}
