using UnityEngine;
using System.Xml.Serialization;
using System;


[Serializable]
public class PData_BalanceItem
{
	/// <summary>
	/// Values are strings; callers parse them, as with "defaultGold".
	/// </summary>
	public string KeyData;
	public string ValueData;
}
