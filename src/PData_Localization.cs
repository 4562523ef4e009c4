/*
 * JSON shape of the bundled localization table: a version number and its entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class PData_Localization
{
	public int LocalizationDataVersion;
	public List <PData_LocalizationItem> LocalizationDataList;
}
