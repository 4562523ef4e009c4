/*
 * CaptureScreenshot activates the object and writes the device nickname into the creator line and
 * the current score into the top label. It then rebuilds every mesh in Texts and only after that
 * asks LCSocialShareCamera to capture.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
	public LocalizationItem Label_Top_1;
	public LocalizationItem Label_Top_2;
    public LocalizationItem Label_Bottom_1;
    public EasyFontTextMesh AppName;
	public EasyFontTextMesh CreateBy;
	public EasyFontTextMesh[] Texts;

	public ScreenShot()
	{
	}

	public void CaptureScreenshot()
	{
		this.gameObject.SetActive(true);

		this.CreateBy.Text = "Created by " + Singleton<InstantDeviceID>.Instance.GetNickName();

		this.Label_Top_2.SetText((int)Singleton<GameScoreManager>.Instance.currentScore);

		this.RefreshText();

		LCSocialShareCamera.Instance.CaptureScreenshot();
	}

	public void RefreshText()
	{
		foreach (EasyFontTextMesh x_Text in Texts)
		{
			x_Text.RefreshMesh(true);
		}
	}
}
