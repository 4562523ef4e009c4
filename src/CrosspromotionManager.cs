/*
 * Keeps cross-promotion data and shows its popup at most once per instance. Awake restores the
 * data version and JSON from an encrypted ES2 file named after AppID. SetDatas replaces the data
 * in memory and saves it back. Show copies a random item into the popup and activates it, but only
 * while IRVManager reports a connection and data exists.
 */
using System;
using JsonFx.Json;
using UnityEngine;

public class CrosspromotionManager : Singleton<CrosspromotionManager>
{
	protected CrosspromotionManager (){}

	public GameObject Crosspromotion;
	public PopUp_CrossPromotion_Normal PopUp_CrossPromotion_Normal;
	public GameObject PopUp_CrossPromotion_Rewarded;

	public MiniGame.PData_Crosspromotion crossPromotionData;

	private bool onlyOne;

	private void Awake ()
	{
		onlyOne = false;

		string _version = GetData ("Crosspromotion_Normal_Version");
		if (_version != null) {
			// A stored version that is not numeric makes Convert.ToInt32 throw.
			StaticSet.Instance.CrossPromotionDataVersion = Convert.ToInt32 (_version);
		}

		string _str = GetData ("Crosspromotion_Normal_Data");
		if (_str != null) {
			crossPromotionData = JsonReader.Deserialize<MiniGame.PData_Crosspromotion> (_str);
		} else {
			crossPromotionData = null;
		}
	}

	public void Show ()
	{
		if (IRVManager.Instance.IsConnected () && (crossPromotionData != null) && (!onlyOne)) {
			// The single chance is used up here, before the list is checked, so an empty or null
			// list means the popup never appears for this instance.
			onlyOne = true;

			if (crossPromotionData.CrosspromotionDataList != null) {
				if (crossPromotionData.CrosspromotionDataList.Count > 0) {
					MiniGame.PData_CrosspromotionItem _item = 
						crossPromotionData.CrosspromotionDataList [UnityEngine.Random.Range (0, crossPromotionData.CrosspromotionDataList.Count)];

					PopUp_CrossPromotion_Normal.title = _item.CrossPromotion_Title;
					PopUp_CrossPromotion_Normal.detail = _item.CrossPromotion_Detail;
					PopUp_CrossPromotion_Normal.imageURL_L = _item.CrossPromotion_ImageURL_L;
					PopUp_CrossPromotion_Normal.imageURL_S = _item.CrossPromotion_ImageURL_S;
					PopUp_CrossPromotion_Normal.videoURL = _item.CrossPromotion_VideoURL;
					PopUp_CrossPromotion_Normal.storeURL = _item.CrossPromotion_StoreURL;

					Crosspromotion.SetActive (true);
					PopUp_CrossPromotion_Normal.Show ();
				}
			}
		}
	}

	public void SetDatas (MiniGame.PData_Crosspromotion data)
	{
		if (data != null) {
			crossPromotionData = data;
			SetData ("Crosspromotion_Normal_Version", data.CrossPromotionDataVersion.ToString ());
			string _str = JsonWriter.Serialize (data);
			SetData ("Crosspromotion_Normal_Data", _str);
		}
	}

	// ES2
	public string GetData (string key)
	{
		string _sReturn = null;

		// With AppID 23 and key Crosspromotion_Normal_Data this gives
		// LocalData_23.es?tag=DataCrosspromotion_Crosspromotion_Normal_Data. A missing tag returns
		// null, which Awake treats as no data.
		string _PATH = "LocalData_" + AppSwitch.Instance.AppID + ".es?tag=DataCrosspromotion_";

		if (ES2.Exists (_PATH + key)) {
			_sReturn = ES2.Load<string> (_PATH + key + "&encrypt=true");
		}

		return _sReturn;
	}

	// ES2
	private void SetData (string key, string data)
	{
		string _PATH = "LocalData_" + AppSwitch.Instance.AppID + ".es?tag=DataCrosspromotion_";

		// Saved with encryption; GetData loads with the same encrypt parameter.
		ES2.Save<string> (data, _PATH + key + "&encrypt=true");
	}
}
