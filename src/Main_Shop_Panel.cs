/*
 * A shop panel that plays the click sound and turns its own GameObject on in Show and off in Hide.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class Main_Shop_Panel : MonoBehaviour 
{
	public GameObject						MainShopPanel3D;
	public EnhancedScrollerCellView cellViewPrefab;
	
	public EnhancedScroller ScrollView_Character;
	
	private class Data_Character
	{
		public int itemIndex;
		public UnityEngine.UI.Image characterImage;
	}
	
	/// <summary>
	/// Holds Data_Character entries, each pairing an item index with an image, in an EnhancedUI
	/// SmallList.
	/// </summary>
	private EnhancedUI.SmallList<Data_Character> characterDataList			= new EnhancedUI.SmallList<Data_Character>();
	
	public void Show()
	{		
		Singleton<GameSoundManager>.Instance.PlayClick		();

		gameObject.SetActive								(true);
	}

	public void Hide()
	{
		Singleton<GameSoundManager>.Instance.PlayClick		();
		
		gameObject.SetActive								(false);
	}
}
