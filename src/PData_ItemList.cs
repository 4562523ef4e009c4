/*
 * Wrapper that lets the saved item list serialize as one JSON object.
 */
using System.Collections.Generic;
using System;
using MiniGame;



[Serializable] 
public class PData_ItemList
{
	public List<PData_Item>		ItemList;
}
