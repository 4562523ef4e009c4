/*
 * Character select panel. Show opens it on the saved character, and SelectCharacter sends "in" to
 * the matching list entry and "out" to every other entry. SetInfo then fills the stats, comment
 * and price from the character balance tables. When the shown character is owned, SetInfo also
 * equips it and updates the main panel, so browsing an owned character equips it. Buy spends coins
 * and reruns SelectCharacter, which switches the panel to the owned state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Main_Character_Panel : MonoBehaviour 
{
	public Transform ScrollContent;
	
	private class Data_Character
	{
		public int itemIndex;
		public Image characterImage;
	}
	
	public Text Var_Attack;
	public Text Var_Stemina;
	public Text Var_MoveSpeed;
	public Text Var_Life;
	public Text Var_Defence;
	public Text Text_Comment;// Character Comment
	public Image StatusImage; //Character Status Image
	
	public GameObject StatusImg_10000;
	public GameObject StatusImg_10100;
	public GameObject StatusImg_10200;
	
	public GameObject BuyButton;//Buy Button
	public Text Var_Gold; // Character Gold
	public Text_Gold text_Gold;	
	public GameObject UpgradeButton;
	
	/// <summary>
	/// Holds the id of the character on display. It is also the item id in save data and the
	/// balance key, for example 10000, 10100 or 10200.
	/// </summary>
	private int selectedIdx;

	public void Buy()
	{
		var data = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterBase(selectedIdx).Character_Base;
		// BuyGold is a string in the balance data and is parsed on each use. A non-numeric value
		// throws.
		if (Singleton<LocalDataManager>.Instance.GetCoin() >= Int32.Parse(data.BuyGold))
		{
			Singleton<LocalDataManager>.Instance.UpdateItem(new MiniGame.PData_Item{ItemID = selectedIdx, Count = 1});
			// Reads the coin count again rather than reusing the value checked above. For example,
			// 300 coins minus a price of 200 stores 100.
			Singleton<LocalDataManager>.Instance.SetCoin(Singleton<LocalDataManager>.Instance.GetCoin() - Int32.Parse(data.BuyGold));
			text_Gold.OnEnable();
			// Reselecting runs SetInfo, which now finds the item, swaps the Buy button for Upgrade
			// and equips the character.
			SelectCharacter(selectedIdx);
			if (Singleton<IRVManager>.Instance.IsConnected())
			{
				MiniGame.Protocol_UpdateItem.Request										(null);
			}
		}
	}

	public void Upgrage()
	{
	}
	
	public void SelectCharacter(int idx)
	{
		selectedIdx = (idx); 
		
		for (int i = 0; i < ScrollContent.childCount; i++)
		{
			Transform rootChild											= ScrollContent.GetChild(i);

			// Every child of ScrollContent must be named "CharacterItem_" plus its id and must
			// carry a CharacterItem. Each child gets an event, so only the match plays "in".
			if (idx == Int32.Parse(rootChild.name.Replace("CharacterItem_", string.Empty)))
			{
				rootChild.GetComponent<CharacterItem>().characterFsm.SendEvent("in");
			}
			else
			{
				rootChild.GetComponent<CharacterItem>().characterFsm.SendEvent("out");
			}
		}
		SetInfo();
	}
	
	public void SetInfo()
	{
		var data = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterBase(selectedIdx).Character_Base;
		// The stats shown are the first status entry for level 1, not the player's current level.
		var data_Status = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterStatus(selectedIdx, 1).Character_Status[0];

		// The key is built from the id, for example "Character_Comment_10100", and SetText applies
		// it right away.
		Text_Comment.GetComponent<LocalizationItem>().key								=	"Character_Comment_" + selectedIdx;
		Text_Comment.GetComponent<LocalizationItem>().SetText							();

		Var_Attack.text																	=	data_Status.ATK_Base.ToString();
		Var_Defence.text																=	data_Status.DEF_Base.ToString();
		Var_Life.text																	=	data_Status.HP_Base.ToString();
		Var_Stemina.text																=	data_Status.DashGauge_Base.ToString();
		Var_MoveSpeed.text																=	data_Status.MOV_Base.ToString();
		Var_Gold.text																	=	data.BuyGold;

		// Only these three ids have status images. Any other id leaves the three objects as they
		// were.
		if (selectedIdx == 10000)
		{
			StatusImg_10000.SetActive													(true);
			StatusImg_10100.SetActive													(false);
			StatusImg_10200.SetActive													(false);
		}
		else if (selectedIdx == 10100)
		{
			StatusImg_10000.SetActive													(false);
			StatusImg_10100.SetActive													(true);
			StatusImg_10200.SetActive													(false);
		}
		else if (selectedIdx == 10200)
		{
			StatusImg_10000.SetActive													(false);
			StatusImg_10100.SetActive													(false);
			StatusImg_10200.SetActive													(true);
		}

		bool haveItem																	= false;
		List<MiniGame.PData_Item> items													= Singleton<LocalDataManager>.Instance.GetItemList();
		// The loop does not break, so it reads the whole list. Any entry with a matching ItemID
		// marks the character as owned.
		foreach (MiniGame.PData_Item item in items)
		{
			if (item.ItemID == selectedIdx)
			{
				haveItem																= true;
			}
		}

		if (haveItem)
		{
			BuyButton.SetActive															(false);
			UpgradeButton.SetActive														(true);
			// Equipping happens here on display, not in Buy. The main panel is redrawn so its
			// model matches the new choice.
			Singleton<LocalDataManager>.Instance.PutOnCharacterItem						(selectedIdx);
			Main.Instance.Main_Panel.SetCharacter										();
		}
		else
		{
			BuyButton.SetActive															(true);
			UpgradeButton.SetActive														(false);
		}
	}

	public void Show()
	{
		Singleton<GameSoundManager>.Instance.PlayClick			();

		gameObject.SetActive								(true);
		// The panel opens on the character that is currently equipped in local data.
		SelectCharacter(Singleton<LocalDataManager>.Instance.SelectCharacterItem());
	}

	public void Hide()
	{
		Singleton<GameSoundManager>.Instance.PlayClick			();

		gameObject.SetActive								(false);
	}

	
}
