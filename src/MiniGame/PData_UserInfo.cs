using System;

namespace MiniGame
{
	/// <summary>
	/// The user the server keeps for this device, as the login reply gives it.
	/// </summary>
	[Serializable]
	public class PData_UserInfo
	{
		public int UniqueID;
		public string NickName;
	}
}
