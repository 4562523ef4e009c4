/*
 * Captures one camera frame into a screen-sized render texture, then saves it as a JPEG file that
 * the share calls pass to the platform plugin. CaptureScreenshot points the target camera at a new
 * render texture and raises a flag. OnPostRender clears that flag when this component sits on the
 * camera; otherwise Update starts a one-frame coroutine to do it. CheckKeepScreenshot must follow
 * a capture: it reads the kept texture back, writes the file, frees both textures and hands the
 * path to LCSocialShareUtil. The static instance is whichever component last ran Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LCSocialShareCamera : MonoBehaviour
{
    /// <summary>
    /// When left null, Start fills it with a Camera on this object, or else with Camera.main.
    /// </summary>
    [SerializeField]
    private Camera targetCamera = null;
    public Transform ScreenShot;

    private static LCSocialShareCamera instance = null;

    public static LCSocialShareCamera Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Set only inside Start's null-camera branch, so it stays false when targetCamera is assigned
    /// in the inspector, and Update then ends the capture instead of OnPostRender.
    /// </summary>
    private bool IsCameraComponent = false;
    private bool TakeScreenshot = false;

    private RenderTexture keepRenderTexture = null;
    private Texture2D KeepScreenshot = null;

    //  Screenshot画像保存名
	[SerializeField]
	private string screenshotName = "screenshot.png";
	private float TextureScale = 1.0f;

    void Awake()
    {
        // Each Awake overwrites the static reference, so with several components the last one
        // awoken is used.
        instance = this;
    }

    //  Screenshot
    public static string ScreenshotName
    {
        get
        {
            if (instance != null)
            {
                return instance.screenshotName;
            }
            // Fallback equals the serialized default, so callers still get a name when no instance
            // exists.
            return "screenshot.png";
        }
    }

	public RenderTexture GetkeepRenderTexture()
	{
		if (keepRenderTexture != null)
		{
			return keepRenderTexture;
		}
		return null;
	}

	//	キャプチャー
    public void CaptureScreenshot()
    {
        // Frees the previous capture so repeated captures do not pile up render textures.
        if (keepRenderTexture != null) Destroy(keepRenderTexture);

        keepRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        RenderTexture.active = keepRenderTexture;

        targetCamera.targetTexture = keepRenderTexture;
        // The flag is cleared after one frame by OnPostRender or Update, which then send the
        // camera back to rendering to the screen.
        TakeScreenshot = true;
    }

    /// <summary>
    /// Unity calls this only for scripts on a rendering camera; by this point the frame has already
    /// been drawn into keepRenderTexture.
    /// </summary>
    void OnPostRender()
    {
        if (TakeScreenshot)
        {
            TakeScreenshot = false;
            targetCamera.targetTexture = null;
            RenderTexture.active = null;
        }
    }
    /// <summary>
    /// Waits until the frame has finished rendering into the texture before detaching it from the
    /// camera.
    /// </summary>
    IEnumerator WaitRenderTexture()
    {
        yield return new WaitForEndOfFrame();
        targetCamera.targetTexture = null;
        RenderTexture.active = null;
    }

    public string ScreenshotFilePath
    {
        get
        {
            string file = screenshotName;
            // On Android and iOS the file goes under persistentDataPath; elsewhere the bare name
            // is returned, a path relative to the working directory.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    file = System.IO.Path.Combine(Application.persistentDataPath, file);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    file = System.IO.Path.Combine(Application.persistentDataPath, file);
                    break;
            }
            return file;
        }
    }
    public void CheckKeepScreenshot()
    {
        // With no pending capture nothing is written and the plugin is not called.
        if (keepRenderTexture == null) return;

        // Example: a 1080x1920 screen at scale 0.5 gives a 540x960 read region.
        int size_x = (int)(Screen.width * TextureScale);
        int size_y = (int)(Screen.height * TextureScale);

		//  テクスチャサイズを指定する
		RenderTexture previousActive = RenderTexture.active;
        // ReadPixels reads from the active render texture, so the kept one is made active and the
        // previous one restored afterwards.
        RenderTexture.active = keepRenderTexture;

        KeepScreenshot = new Texture2D(size_x, size_y, TextureFormat.RGB24, false);
        KeepScreenshot.ReadPixels(new Rect(0, 0, size_x, size_y), 0, 0);
        KeepScreenshot.Apply();

		RenderTexture.active = previousActive;

        string file = ScreenshotFilePath;

        // 85 is the quality on the 0 to 100 JPEG scale.
        File.WriteAllBytes(file, KeepScreenshot.EncodeToJPG(85));

        Destroy(KeepScreenshot);
        KeepScreenshot = null;

        Destroy(keepRenderTexture);
        keepRenderTexture = null;

        // The plugin receives the path of the file just written.
        LCSocialShareUtil.CreateCaptureFromFile(file);
    }
    public void DeleteScreenshot()
    {
        // Clears the plugin's capture by passing null before the file is removed.
        LCSocialShareUtil.CreateCaptureFromFile(null);

        string file = ScreenshotFilePath;
        if (File.Exists(file))
        {
            System.IO.File.Delete(file);
        }
    }

    public void SetScale(float s)
    {
        TextureScale = s;
    }


    void Start()
    {
		if (targetCamera == null)
		{
	        IsCameraComponent = (GetComponent<Camera>() != null);
	        if (IsCameraComponent)
	        {
	            targetCamera = GetComponent<Camera>();
	        }
	        else
	        {
	            targetCamera = Camera.main;
	        }
		}

		// Start resets the scale, so a SetScale call made before Start has no lasting effect.
		TextureScale = 1.0f;

    }

    void Update()
    {
        //  レンダーカメラではない場合もOnPostRenderが呼ばれるので、フレーム待たずに消しておく
        if (!IsCameraComponent)
        {
            // Clearing the flag here starts the coroutine only once per capture.
            if (TakeScreenshot)
            {
                TakeScreenshot = false;
                StartCoroutine(WaitRenderTexture());
            }
        }
    }
}
