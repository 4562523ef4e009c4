/*
 * A popup that shows the gold just granted, reading the same balance key the payer used, wrapped
 * in rich-text bold tags, and then activates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main_RewardGold : MonoBehaviour 
{
    /// <summary>
    /// Free reads the freeRewardGold value and Video reads movieAdsRewardGold.
    /// </summary>
    public enum GetType
    {
        Free,
        Video
    }

	public Text		Text_RewardGold;

	public void Show(GetType getType)
	{
        switch(getType)
        {
            case GetType.Free:
            {
                Text_RewardGold.text            = "<b>" + Singleton<BalanceDataManager>.Instance.GetData("freeRewardGold") + "</b>";
                break;
            }
            case GetType.Video:
            {
                Text_RewardGold.text            = "<b>" + Singleton<BalanceDataManager>.Instance.GetData("movieAdsRewardGold") + "</b>";
                break;
            }
            // A value outside the enum leaves the previous text in place, but the popup still
            // opens.
            default:
                break;
        }
	    
		gameObject.SetActive				(true);
	}

	public void Hide()
	{
		gameObject.SetActive                                (false);
	}
}
