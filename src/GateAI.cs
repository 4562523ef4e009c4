/*
 * A MonoBehaviour with empty Start and Update methods, so it adds no behaviour when attached.
 */
using UnityEngine;

public class GateAI : MonoBehaviour
{
    public GateAI ()
	{
	}
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
