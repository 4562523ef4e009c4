/*
 * A follow-up popup that opens when forced, or unforced only while "SetComment_2" is 0 and the
 * play count is a positive multiple of ten. Buttons 1 and 3 set the key to 1, which stops unforced
 * reopening; button 3 also opens the store URL.
 */
using UnityEngine;

public class Result_Comment_2_Panel : MonoBehaviour
{
	public Result_Comment_2_Panel()
	{
	}

	public void Show(bool isForce)
    {
		if (isForce)
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			if (PlayerPrefs.GetInt("SetComment_2", 0) == 0 && Singleton<LocalDataManager>.Instance.GetPlayCount() % 10 == 0 && Singleton<LocalDataManager>.Instance.GetPlayCount() > 0)
			{
				this.gameObject.SetActive(true);
			}
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void ClickButton_1()
	{
		PlayerPrefs.SetInt("SetComment_2", 1);

		Hide();
	}

	public void ClickButton_2()
	{
		Hide();
	}

	public void ClickButton_3()
	{
		PlayerPrefs.SetInt("SetComment_2", 1);
		Application.OpenURL((string)Singleton<StaticSet>.Instance.OpenURLStore);
		Hide();
	}
}
