using System;
using System.Collections.Generic;

namespace MiniGame
{
	/// <summary>
	/// Cross-promotion table from the login reply; CrosspromotionManager stores it as JSON.
	/// </summary>
	[Serializable]
	public class PData_Crosspromotion
	{
		public int CrossPromotionDataVersion;
		public List<PData_CrosspromotionItem> CrosspromotionDataList;
	}
}
