/*
 * On enable, shows the best score from the ranking data's own entry when there is one. Otherwise
 * it falls back to the local best score, and leaves the text empty when that is 0 or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Best : MonoBehaviour
{
	public Text bestText;
    public Text_Best()
    {
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

	public void OnEnable()
	{
		if (Singleton<RankingManager>.Instance.rankData != null && Singleton<RankingManager>.Instance.rankData.MyRank != null)
		{
			this.bestText.GetComponent<LocalizationItem>().SetText(Singleton<RankingManager>.Instance.rankData.MyRank.BestScore);
		}
		else
		{
			if (Singleton<LocalDataManager>.Instance.GetBestScore() > 0)
			{
				this.bestText.GetComponent<LocalizationItem>().SetText(Singleton<LocalDataManager>.Instance.GetBestScore());
			}
			else
			{
				this.bestText.text = string.Empty;
			}
		}

	}
}
