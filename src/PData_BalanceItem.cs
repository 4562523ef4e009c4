/*
 * One balance setting. The value stays a string, and callers parse it.
 */
using UnityEngine;
using System;


[Serializable]
public class PData_BalanceItem
{
	public string KeyData;
	public string ValueData;
}
