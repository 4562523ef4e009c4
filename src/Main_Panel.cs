/*
 * Shows the main-screen model of the equipped character, one of three objects for ids 10000, 10100
 * and 10200. It runs on enable, and the character panel calls SetCharacter after equipping.
 */
using UnityEngine;

public class Main_Panel : MonoBehaviour 
{
	public GameObject Character_10000;
	public GameObject Character_10100;
	public GameObject Character_10200;

	public void OnEnable()
	{
		SetCharacter();
	}

	public void SetCharacter()
	{
		int selectItem													= Singleton<LocalDataManager>.Instance.SelectCharacterItem();

		if (selectItem == 10000)
		{
			Character_10000.SetActive(true);
			Character_10100.SetActive(false);
			Character_10200.SetActive(false);
		}
		else if (selectItem == 10100)
		{
			Character_10000.SetActive(false);
			Character_10100.SetActive(true);
			Character_10200.SetActive(false);
		}
		else if (selectItem == 10200)
		{
			Character_10000.SetActive(false);
			Character_10100.SetActive(false);
			Character_10200.SetActive(true);
		}
	}
}
