using System;

namespace MiniGame
{
	/// <summary>
	/// The player's money as the server keeps it.
	/// </summary>
	[Serializable]
	public class PData_GameMoney
	{
		public int Coin;
		public int Jewel;
	}
}
