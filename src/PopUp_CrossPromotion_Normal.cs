/*
 * Fills and shows the full cross-promotion popup from fields that CrosspromotionManager sets
 * before calling Show. The large image is fetched through ImagebufferManager, which passes
 * SetImage a local file path that is then loaded into a sprite. Cancel and download both hide the
 * popup through the manager's reference.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PopUp_CrossPromotion_Normal : MonoBehaviour
{
	public PopUp_CrossPromotion_Normal ()
	{
	}

	public string title;
	public string detail;

	public string imageURL_L;
	public string imageURL_S;
	public string videoURL;
	public string storeURL;

	public Image crossPromotionImage;
	public Text textTitle;
	public Text textDetail;

	public void Show ()
	{
		gameObject.SetActive (true);

		textTitle.text = title;
		textDetail.text = detail;

		string _imageURL = imageURL_L;
		// An empty URL skips loading, so the previous sprite stays on screen.
		if (!_imageURL.Equals (string.Empty)) {
			Uri _imageUri = new Uri (_imageURL);
			string _fileName = Path.GetFileName (_imageUri.LocalPath);
			ImagebufferManager.Instance.GetImage (SetImage, _imageURL, _fileName);
		}
	}

	public void SetImage (string localPath)
	{
		ObservableWWW
			.GetWWW (("file:///" + localPath))
				.Subscribe (www => {
			Texture2D _tex = www.texture;
			Rect _r = new Rect (0, 0, _tex.width, _tex.height);
			crossPromotionImage.sprite = Sprite.Create (_tex, _r, new Vector2 (0.5f, 0.5f), 100);
		});
	}

	/** Cancel Button */
	public void Click_Cancel ()
	{
		CrosspromotionManager.Instance.PopUp_CrossPromotion_Normal.gameObject.SetActive (false);
	}

	/** Download Button */
	public void Click_Download ()
	{
		Application.OpenURL (storeURL);
		CrosspromotionManager.Instance.PopUp_CrossPromotion_Normal.gameObject.SetActive (false);
	}
}
