/*
 * An empty MonoBehaviour with only a parameterless constructor.
 */
using UnityEngine;

public class Result_MultiPlay_Panel : MonoBehaviour
{
	public Result_MultiPlay_Panel()
	{
	}
}
