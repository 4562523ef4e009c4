/*
 * One localized string. Its storage tag joins Language and Localization_Key.
 */
using UnityEngine;
using System;


[Serializable]
public class PData_LocalizationItem
{
	public string Language;
	public string Localization_Key;
	public string Localization_Data;
	public int Localization_Size;
	public int Localization_FontIndex;
}
