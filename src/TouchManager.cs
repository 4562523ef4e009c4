/*
 * An empty MonoBehaviour with only a parameterless constructor.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour
{
	public TouchManager()
	{
	}
}
