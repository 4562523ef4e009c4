/*
 * A share popup that shows the last screenshot, launches a share through LCSocialShareUtil and
 * watches in Update for the share to end. Show opens the popup only when the current score exceeds
 * the stored best. ShowForce skips that check and, two frames later, loads the screenshot file
 * into image as a square sprite one screen width on a side. Both share buttons take the URL and
 * text from StaticSet before sharing. Update then polls until the util reports the share finished,
 * records whether it completed and its activity type, and hides the panel.
 */
using System;
using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Share_PanelPopUp : MonoBehaviour
{
	public Image image;

	private string shareUrl = "http://www.sample-studio.example/";
	private string shareText = "share test";
	private bool ShareIsPending;
	private bool ShareIsCompleted;
	/// <summary>
	/// This is reset to Other at every finish and replaced only when the share completed.
	/// </summary>
	LCSocialShareUtil.ActivityType ShareActivityType = LCSocialShareUtil.ActivityType.Other;

    public Share_PanelPopUp()
    {
    }

	public void Show()
	{
		if ((int)Singleton<GameScoreManager>.Instance.currentScore > Singleton<LocalDataManager>.Instance.GetBestScore())
		{
			ShowForce();
		}
	}

    public void ShowForce()
    {
        Observable.TimerFrame(2, FrameCountType.Update).Subscribe<long>(delegate (long _)
        {
			this.gameObject.SetActive(true);

			LCSocialShareCamera.Instance.CheckKeepScreenshot();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D texture2D = new Texture2D(width, width, TextureFormat.RGB24, false);
			byte[] data = File.ReadAllBytes(LCSocialShareCamera.Instance.ScreenshotFilePath);
			texture2D.LoadImage(data);
			this.image.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, Screen.width, Screen.width), Vector2.zero);
		});

    }

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void ShareImage_Facebook()
	{
		Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("ShareImage_Facebook");

		shareUrl = (string)Singleton<StaticSet>.Instance.OpenURLStore;
		shareText = (string)Singleton<StaticSet>.Instance.AppName;

		LCSocialShareUtil.Share(LCSocialShareUtil.Type.Facebook, shareText, shareUrl);
		this.ShareStart();
	}

	public void Click_Share()
	{
		this.gameObject.SetActive(true);
		shareUrl = (string)Singleton<StaticSet>.Instance.OpenURLStoreForShare;
		shareText = (string)Singleton<StaticSet>.Instance.AppName;
		LCSocialShareUtil.Share(LCSocialShareUtil.Type.Any, shareText, shareUrl);
		this.ShareStart();
	}
	void ShareStart()
	{
		// ShareIsPending here means waiting for the share to end; Update polls until the util
		// reports it finished.
		this.ShareIsPending = true;
		this.ShareIsCompleted = false;
	}

	void Update()
	{
		if (ShareIsPending)
		{
			if (LCSocialShareUtil.ShareIsFinish())
			{
				ShareIsPending = false;

				ShareActivityType = LCSocialShareUtil.ActivityType.Other;

				// A share that finished without completing still hides the panel and leaves
				// ShareIsCompleted false.
				if (LCSocialShareUtil.ShareIsCompleted())
				{
					Debug.Log("Share Is Completed.");
					this.ShareIsCompleted = true;
					ShareActivityType = LCSocialShareUtil.ShareGetActivityType();
				}

				this.gameObject.SetActive(false);
			}
		}
	}
}
