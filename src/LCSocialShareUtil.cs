/*
 * Routes share requests to Facebook, Twitter or a generic share. On Android it uses a native Java
 * class; on other platforms it opens web share URLs. Before sharing, each share method asks the
 * camera instance, if there is one, to save its kept capture, which on Android also passes the
 * image path to the plugin. KeepCapture and CreateCaptureFromFile offer a capture path that works
 * without the camera component. The share status methods return fixed values, so callers that poll
 * them see the share complete at once.
 */
using UnityEngine;

public class LCSocialShareUtil
{
	//	使用場面を指定するタイプ
    public enum Type
    {
		Facebook,
		Twitter,
		Any,
	}
    //	戻りの起動したアクティビティタイプ
    public enum ActivityType
    {
		Facebook,
		Twitter,
		Other,
	}

    /// <summary>
    /// Created on the first access on Android and then reused; on other platforms it stays null, so
    /// each call site checks the platform first.
    /// </summary>
    public static AndroidJavaClass plugin
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android && _plugin == null)
            {
				_plugin = new AndroidJavaClass("com.torverio.unity.plugin.LCSocialShareUtil");
            }
            return _plugin;
        }
    }
    private static AndroidJavaClass _plugin = null;

	public static void Share(Type type, string mes, string url)
	{
		// A value outside the three enum members does nothing.
		switch(type)
        {
			case Type.Facebook:
				FacebookShare(mes, url);
				break;
			case Type.Twitter:
				TwitterTweet(mes, url);
				break;
			case Type.Any:
				AnyShare(mes, url);
				break;
		}
	}

	public static void FacebookShare(string mes, string url)
    {
        if(LCSocialShareCamera.Instance != null)
        {
            LCSocialShareCamera.Instance.CheckKeepScreenshot();
        }
        //pluginを使ってAndroidでシェアするようにする
        if (Application.platform == RuntimePlatform.Android)
        {
			//	pluginを使用してシェアする
			LCSocialShareUtil.plugin.CallStatic("AnyShare", new object[] { mes, url, "facebook" });
        }
        else
        {
            //facebook開く
            var escapedUrl = System.Uri.EscapeUriString(url);
            // Only the URL goes to the Facebook sharer; the message text is not part of the
            // request.
            string str = "https://www.facebook.com/sharer/sharer.php?u=" + escapedUrl;
            Application.OpenURL(str);
        }
    }
    public static void TwitterTweet(string mes, string url)
    {
        if(LCSocialShareCamera.Instance != null)
        {
            LCSocialShareCamera.Instance.CheckKeepScreenshot();
        }
        // Off Android the message and URL are escaped separately and joined by two newlines, so
        // the URL sits below the message in the tweet box.
        if (Application.platform == RuntimePlatform.Android)
        {
			//	pluginを使用してシェアする
			LCSocialShareUtil.plugin.CallStatic("AnyShare", new object[] { mes, url, "twitter" });
        }
        else
        {
            //Twitterのintent初め
            string str = "https://twitter.com/intent/tweet?text=" +
                System.Uri.EscapeUriString(mes + "\n\n") + System.Uri.EscapeUriString(url);
            Application.OpenURL(str);
        }
    }
	public static void AnyShare(string mes, string url)
    {
        if(LCSocialShareCamera.Instance != null)
        {
            LCSocialShareCamera.Instance.CheckKeepScreenshot();
        }
        // Unlike the Facebook and Twitter calls, no app name is passed to the plugin here.
        if (Application.platform == RuntimePlatform.Android)
        {
			//	pluginを使用してシェアする
			LCSocialShareUtil.plugin.CallStatic("AnyShare", new object[] { mes, url });
        }
        else
        {
			// The second CheckKeepScreenshot inside TwitterTweet returns at once, because the
			// first one already freed the kept texture.
			TwitterTweet(mes, url);
        }
    }

	public static void KeepCapture()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On mobile, Application.CaptureScreenshot stores a bare file name under
            // persistentDataPath, so the combined path names that same file.
            Application.CaptureScreenshot(LCSocialShareCamera.ScreenshotName);
            string path = System.IO.Path.Combine(Application.persistentDataPath, LCSocialShareCamera.ScreenshotName);
            CreateCaptureFromFile(path);
        }
        else
        {
            Application.CaptureScreenshot(LCSocialShareCamera.ScreenshotName);
        }
    }
    
    //	キャプチャーをファイルから作る
    public static void CreateCaptureFromFile(string file)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			// iOS and all other platforms do nothing here.
			LCSocialShareUtil.plugin.CallStatic("CreateCaptureFromFile", new object[] { file });
		}
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// These methods report every share as finished and completed at once, with activity Other and an
    /// empty type string.
    /// </summary>
    public static bool ShareIsFinish()
    {
        return true;
    }
    public static bool ShareIsCompleted()
    {
        return true;
    }
    public static LCSocialShareUtil.ActivityType ShareGetActivityType()
    {
        return LCSocialShareUtil.ActivityType.Other;
    }
    public static string ShareGetActivityTypeString()
    {
        return string.Empty;
    }
}
