/*
 * SetImg waits two Update frames, then activates the object and has LCSocialShareCamera check its
 * stored screenshot. It reads that file and shows it in img as a sprite cut from the image's
 * bottom-left square, one screen width on each side.
 */
using System;
using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class SharePhoto : MonoBehaviour
{
    public Image img;

    public SharePhoto()
    {
    }

	public void SetImg()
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
			this.img.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, Screen.width, Screen.width), Vector2.zero);
		});
	}
}
