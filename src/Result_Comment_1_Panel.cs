/*
 * A rating popup with five radio images. Show resets the choice to 5 and decides whether to open.
 * Click_OK stores the rate under "SetComment_1", logs a matching analytics event and, for 4 or 5,
 * forces the second comment panel open. If a 4 or 5 is already stored, this panel stays closed and
 * the second panel gets an unforced Show. Otherwise the panel opens only when no rating is stored
 * and either the play count is a positive multiple of ten or the current score beats a positive
 * best score.
 */
using UnityEngine;

public class Result_Comment_1_Panel : MonoBehaviour
{
    public GameObject[] radioImgs;
    public int rate = 5;

    public Result_Comment_1_Panel()
    {
    }

	public void Show()
	{
        Click_Rate_5();

		if (PlayerPrefs.GetInt("SetComment_1", 0) == 4 || PlayerPrefs.GetInt("SetComment_1", 0) == 5)
		{
			Main.Instance.result_Comment_2_Panel.Show(false);
		}
		else
		{
			bool isFirstPlay = true;
			bool isOnTenPlayed = true;
			bool isBestRecord = true;

			if (PlayerPrefs.GetInt("SetComment_1", 0) == 0)
			{
			}
			else
			{
				isFirstPlay = false;
			}

			if (Singleton<LocalDataManager>.Instance.GetPlayCount() % 10 == 0 && Singleton<LocalDataManager>.Instance.GetPlayCount() > 0)
			{
			}
			else
			{
				isOnTenPlayed = false;
			}

			// A best score of 0 counts as no record, so the very first game never sets this flag.
			if (Singleton<LocalDataManager>.Instance.GetBestScore() > 0 && (int)Singleton<GameScoreManager>.Instance.currentScore > Singleton<LocalDataManager>.Instance.GetBestScore())
			{
			}
			else
			{
				isBestRecord = false;
			}

			// For example, with nothing stored and a play count of 20 the panel opens; with a
			// stored 2 it never opens, because isFirstPlay is false.
			if ((isFirstPlay && isOnTenPlayed) || (isFirstPlay && isBestRecord)) 
			{
				this.gameObject.SetActive(true);
			}
		}
	}

	public void Click_OK()
	{
        PlayerPrefs.SetInt("SetComment_1", rate);
        this.gameObject.SetActive(false);

        if (rate == 4 || rate == 5)
        {
            Main.Instance.result_Comment_2_Panel.Show(true);
        }
        if (rate == 1)
        {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("Rate_1");
        }
        else if (rate == 2)
        {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("Rate_2");
        }
        else if (rate == 3)
        {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("Rate_3");
        }
        else if (rate == 4)
        {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("Rate_4");
        }
        else if (rate == 5)
        {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("Rate_5");
        }
    }

    public void Click_Rate_1()
    {

        // Each Click_Rate_N clears every radio image and lights index N-1, so radioImgs needs at
        // least five entries.
        foreach (GameObject x_Img in radioImgs)
        {
            x_Img.SetActive(false);
        }

        radioImgs[0].SetActive(true);

        rate = 1;
    }

    public void Click_Rate_2()
    {
        foreach (GameObject x_Img in radioImgs)
        {
            x_Img.SetActive(false);
        }

        radioImgs[1].SetActive(true);

        rate = 2;
    }

    public void Click_Rate_3()
    {
        foreach (GameObject x_Img in radioImgs)
        {
            x_Img.SetActive(false);
        }

        radioImgs[2].SetActive(true);

        rate = 3;
    }


    public void Click_Rate_4()
    {
        foreach (GameObject x_Img in radioImgs)
        {
            x_Img.SetActive(false);
        }

        radioImgs[3].SetActive(true);

        rate = 4;
    }

    public void Click_Rate_5()
    {
        foreach (GameObject x_Img in radioImgs)
        {
            x_Img.SetActive(false);
        }

        radioImgs[4].SetActive(true);

        rate = 5;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
