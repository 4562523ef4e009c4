/*
 * SetColor picks one of the four ColorType values at random, since Random.Range(0, 4) returns 0 to
 * 3.
 */
using System;
using UnityEngine;

public class UnitColorSetting : MonoBehaviour
{
    public ColorType currentColorType;
	void Start ()
    {
	}
	
	void Update ()
    {
		
	}

    public void SetColor()
    {
        int x_ColorIndex = UnityEngine.Random.Range(0, 4);
        this.currentColorType = (ColorType)x_ColorIndex;
    }

    public enum ColorType
    {
        Blue,
        Green,
        Red,
        Yellow,
    }

}
