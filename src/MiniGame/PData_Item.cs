using System;

namespace MiniGame
{
	/// <summary>
	/// One owned item: its id (a character id such as 10000) and how many are owned.
	/// </summary>
	[Serializable]
	public class PData_Item
	{
		public int ItemID;
		public int Count;
	}
}
