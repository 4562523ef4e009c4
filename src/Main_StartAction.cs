/*
 * A component whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class Main_StartAction : MonoBehaviour 
{
	void Start () {
		
	}
	
	void Update () {
		
	}
}
