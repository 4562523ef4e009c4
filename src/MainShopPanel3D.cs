/*
 * Hides its own GameObject as soon as it wakes, so it starts inactive until something activates
 * it.
 */
using UnityEngine;

public class MainShopPanel3D : MonoBehaviour 
{
	private void Awake()
	{
		gameObject.SetActive(false);
	}

	void Start () 
	{
	}
}
