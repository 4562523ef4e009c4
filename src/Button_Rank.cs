/*
 * Shows the player's rank on the button: the server rank when loaded, saved as the best rank, or
 * else the stored best rank. Clicking opens the ranking panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Rank: MonoBehaviour
{
	public Main_Rank_Panel main_Rank_Panel;
	public Text textRank;

	public void Click_Button()
	{
		Singleton<GameSoundManager>.Instance.PlayClick();
		main_Rank_Panel.Show ();
	}

	public void OnEnable()
	{
		if( Singleton<RankingManager>.Instance.rankData != null && Singleton<RankingManager>.Instance.rankData.MyRank != null) {
			if(textRank != null) {
				textRank.GetComponent<LocalizationItem>().SetText(Singleton<RankingManager>.Instance.rankData.MyRank.Rank);
				Singleton<LocalDataManager>.Instance.SetBestRank(Singleton<RankingManager>.Instance.rankData.MyRank.Rank);
			}
		}else{
			if(textRank != null) {

				// A stored best rank of zero or less counts as none, so the label is cleared.
				if( Singleton<LocalDataManager>.Instance.GetBestRank() > 0 ) {
					textRank.GetComponent<LocalizationItem>().SetText(Singleton<LocalDataManager>.Instance.GetBestRank());
				} else {
					textRank.text = string.Empty;
				}
			}
		}
	}
}
