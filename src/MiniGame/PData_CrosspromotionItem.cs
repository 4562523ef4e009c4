using System;

namespace MiniGame
{
	/// <summary>
	/// One promoted game: its texts, its large and small image URLs and its store link.
	/// </summary>
	[Serializable]
	public class PData_CrosspromotionItem
	{
		public string CrossPromotion_Title;
		public string CrossPromotion_Detail;
		public string CrossPromotion_ImageURL_L;
		public string CrossPromotion_ImageURL_S;
		public string CrossPromotion_VideoURL;
		public string CrossPromotion_StoreURL;
	}
}
