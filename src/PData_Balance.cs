/*
 * JSON shape of the bundled balance table: a version number and key/value entries.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable]
public class PData_Balance
{
	public int BalanceDataVersion;
	public List <PData_BalanceItem> BalanceDataList;
}
