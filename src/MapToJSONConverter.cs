/*
 * A component that only stores a JSON string in a public inspector field.
 */
using UnityEngine;

public class MapToJSONConverter : MonoBehaviour
{
	public string JSONString;
}
