/*
 * On enable, hides every object in objs and then shows one chosen at random. The integer
 * Random.Range excludes its upper bound, so every index can be picked. objs must not be empty.
 */
using UnityEngine;

public class MapPattern : MonoBehaviour 
{
	public GameObject[] objs;

	public void OnEnable()
	{
		for (int i = 0; i < objs.Length; i++)
		{
			objs[i].SetActive(false);
		}

		objs[Random.Range(0, objs.Length)].SetActive(true);
	}
}
