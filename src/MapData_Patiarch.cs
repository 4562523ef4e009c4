/*
 * Stores only a speed string in an inspector field, matching the Speed of JSON_Map_Patriarch.
 */
using UnityEngine;

public class MapData_Patiarch : MonoBehaviour
{
	public string Speed;
}
