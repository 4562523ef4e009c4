/*
 * Shows a small cross-promotion button for a random promoted item. Each enable hides the image,
 * picks an item from CrosspromotionManager's data and asks ImagebufferManager for its small image.
 * The returned local path is loaded, turned into a sprite and made visible, which also turns on
 * the download click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UniRx;

public class Button_CrossPromotion : MonoBehaviour
{
	protected Button_CrossPromotion (){}

	public Image crossPromotionImage;
	public bool isLoaded = false;

	public string imageURL_S = string.Empty;
	public string storeURL = string.Empty;

	private void OnEnable ()
	{
		Show ();
	}

	public void Show ()
	{
		crossPromotionImage.color = new Color (1, 1, 1, 0);

		if (CrosspromotionManager.Instance.crossPromotionData != null) {
			if (CrosspromotionManager.Instance.crossPromotionData.CrosspromotionDataList != null) {
				if (CrosspromotionManager.Instance.crossPromotionData.CrosspromotionDataList.Count > 0) {
					MiniGame.PData_CrosspromotionItem _item = 
						CrosspromotionManager.Instance.crossPromotionData.CrosspromotionDataList [UnityEngine.Random.Range (0, CrosspromotionManager.Instance.crossPromotionData.CrosspromotionDataList.Count)];

					imageURL_S = _item.CrossPromotion_ImageURL_S;
					storeURL = _item.CrossPromotion_StoreURL;
				}
			}
		}

		// If no item was picked, the previous imageURL_S and storeURL stay in use. An empty URL
		// skips the image and leaves it transparent.
		string _imageURL = imageURL_S;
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

			// 바로 안읽을 경우 Invisible, 읽어온 경우 Visible
			crossPromotionImage.color = new Color (1, 1, 1, 1);

			isLoaded = true;
		});
	}

	/** Cancel Button */
	public void Click_Cancel ()
	{
		this.gameObject.SetActive (false);
	}

	/** Download Button */
	public void Click_Download ()
	{
		// Clicks are ignored until an image has been loaded.
		if (isLoaded) {
			GameSoundManager.Instance.PlayClick ();
			Application.OpenURL (storeURL);
		}
	}
}
