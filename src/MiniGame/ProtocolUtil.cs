namespace MiniGame
{
	/// <summary>
	/// Helpers around the protocol data.
	/// </summary>
	public static class ProtocolUtil
	{
		/// <summary>
		/// Does not decode. The game hides its bundled balance and localization tables
		/// (LocalDataManager.ReadyGameStart reads them from Resources under hidden names) and they
		/// are kept hidden here: no decoder is written, and the game reads its balance and
		/// localization from the game server's login reply (RES_Login) instead. The answer is the
		/// JSON null, which the caller's reader turns into no table, so the import finds nothing
		/// and keeps what is stored.
		/// </summary>
		public static string DecryptString ( string data )
		{
			return "null";
		}
	}
}
