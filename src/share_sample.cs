/*
 * Draws an immediate-mode test screen with a text box, buttons for the three share types, capture
 * and clear buttons, a cube reset and a status label. Each share button calls
 * LCSocialShareUtil.Share and raises a pending flag, which Update then polls through the share
 * status methods. The capture button uses the camera component when its instance exists and falls
 * back to LCSocialShareUtil.KeepCapture otherwise.
 */
using UnityEngine;

public class share_sample : MonoBehaviour
{
    //	cube位置変更用
    [SerializeField]
    private GameObject Cube1 = null;
    [SerializeField]
    private GameObject Cube2 = null;

    //	シェアを起動したかのフラグ
    private bool ShareIsFinish = false;
    /// <summary>
    /// Set only when a polled share reports completion, and cleared again by each new share.
    /// </summary>
    private bool ShareIsCompleted = false;

	//	シェア情報
	private string shareUrl = "http://share-demo.example/";
	private string shareText = "share test";

	//	戻りでのアクティビティ情報
	LCSocialShareUtil.ActivityType ShareActivityType = LCSocialShareUtil.ActivityType.Other;

    //	シェアの起動
    private void ShareStart()
    {
        ShareIsFinish = true;
        ShareIsCompleted = false;
    }

	void OnGUI()
	{
		// GUI.TextArea returns the edited text on every GUI pass, so shareText always holds what
		// is typed.
		shareText = GUI.TextArea(new Rect(10, 10, 200, 90), shareText);
		
		if (GUI.Button(new Rect(10, 110, 200, 90), "facebook share"))
		{
			//	共有
			LCSocialShareUtil.Share(LCSocialShareUtil.Type.Facebook, shareText, shareUrl);

			//	シェアフラグ
			ShareStart();
		}
		if (GUI.Button(new Rect(10, 210, 200, 90), "twitter tweet"))
		{
			//	共有
			LCSocialShareUtil.Share(LCSocialShareUtil.Type.Twitter, shareText, shareUrl);

			//	シェアフラグ
			ShareStart();
		}
		if (GUI.Button(new Rect(10, 310, 200, 90), "any share"))
		{
			//	共有
			LCSocialShareUtil.Share(LCSocialShareUtil.Type.Any, shareText, shareUrl);

			//	シェアフラグ
			ShareStart();
		}

		//	キャプチャー
	    if (LCSocialShareCamera.Instance != null)
	    {
			if (GUI.Button(new Rect(10, 410, 200, 90), "capture screenshot"))
			{
				LCSocialShareCamera.Instance.CaptureScreenshot();
			}
			// The clear button appears only when the camera instance exists, since deleting the
			// file goes through it.
			if (GUI.Button(new Rect(10, 510, 200, 90), "clear   screenshot"))
			{
                LCSocialShareCamera.Instance.DeleteScreenshot();
			}
	    }
	    else
	    {
			if (GUI.Button(new Rect(10, 410, 200, 90), "capture screenshot"))
			{
				LCSocialShareUtil.KeepCapture();
			}
	    }

	    //	リセット
		if (GUI.Button(new Rect(300, 10, 200, 90), "cube reset"))
		{
			if (Cube1 != null)
			{
                Cube1.transform.localPosition = new Vector3(-3, 6, 0);
				// Zeroing the velocity stops the moved cube from keeping its old fall speed; each
				// cube needs a Rigidbody for this line.
				Cube1.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
			if (Cube2 != null)
			{
				Cube2.transform.localPosition = new Vector3(0, 10, 0);
				Cube2.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}

		// A pending share takes priority over a completed one; otherwise the label says not
		// completed, which is also what shows before any share.
		if (ShareIsFinish)
		{
			GUI.Label(new Rect(300, 210, 400, 90), "share start");
		}
		else if (ShareIsCompleted)
		{
			GUI.Label(new Rect(300, 210, 400, 90), "share is completed. type=" + ShareActivityType);
		}
		else
		{
			GUI.Label(new Rect(300, 210, 400, 90), "share is not completed.");
		}
	}

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update () 
    {
        //	シェアのチェック
        //	起動したらCheckで直接判定する
        if (ShareIsFinish)
        {
            //	ShareIsFinish():
            //		-共有終了判定
            if (LCSocialShareUtil.ShareIsFinish())
            {
                //	起動フラグを落とす
                ShareIsFinish = false;
                //	各タイプ初期化
                ShareActivityType = LCSocialShareUtil.ActivityType.Other;
                //	ShareIsCompleted()
                //	:シェアには参加したか
                if (LCSocialShareUtil.ShareIsCompleted())
                {
                    // With the fixed status values, the first Update after a button press reaches
                    // this point, so the label switches from share start to completed with type
                    // Other almost at once.
                    Debug.Log("Share Is Completed.");
                    ShareIsCompleted = true;
                    ShareActivityType = LCSocialShareUtil.ShareGetActivityType();
                }
            }
        }
	}
}
