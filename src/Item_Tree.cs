/*
 * Shows one buyable character entry in a shop list and lets the player buy or equip it. OnEnable
 * reads the id from the object's name, looks up the price under a "Character_" balance key and
 * checks the local save. The entry is marked equipped if it is the selected character, unlocked if
 * it is owned, and dimmed and locked otherwise. ClickItem either buys a locked entry when coins
 * cover the price or simply equips an owned one, then reruns the start setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JsonFx.Json;
using MiniGame;

public class Item_Tree : MonoBehaviour
{
	public int								id;

	public GameObject						Checked;
	public GameObject						Locked;

	public Image							img;

	public Text								Text_ItemBuyDiamond;

	private ItemJSONData					costData;
	
    private class ItemJSONData
    {
	    public ItemJSONData_Item Character;
    }	
    
    private class ItemJSONData_Item
    {
	    public int BuyGold;
    }

    private void OnEnable()
    {
	    // The name prefix is "Item_Tree_" but the balance key below uses "Character_". For
	    // example, "Item_Tree_10100" reads "Character_10100".
	    id = int.Parse(gameObject.name.Replace("Item_Tree_", string.Empty));

	    costData = (JsonReader.Deserialize<ItemJSONData>(Singleton<BalanceDataManager>.Instance.GetData("Character_" + id)));

	    // The JSON must hold a Character object; its BuyGold is shown as the price text and later
	    // subtracted on purchase.
	    Text_ItemBuyDiamond.text				= costData.Character.BuyGold + " X";

	    if (Singleton<LocalDataManager>.Instance.SelectCharacterItem() == id)
	    {
		    img.color								= new Color(1, 1, 1, 1);
		    Checked.SetActive						(true);
		    Locked.SetActive						(false);
	    }
	    else
	    {
		    img.color								= new Color32(100, 100, 100, 255);
		    Checked.SetActive						(false);
		    Locked.SetActive						(true);

		    // Ownership is found by a linear search of saved items by ItemID. The first match
		    // stops the loop.
		    List<PData_Item> items					= Singleton<LocalDataManager>.Instance.GetItemList();
		    for (int i = 0; i < items.Count; i++)
		    {
			    if (items[i].ItemID == id)
			    {
				    Checked.SetActive					(false);
				    img.color							= new Color(1, 1, 1, 1);
				    Locked.SetActive					(false);
				    break;
			    }
		    }
	    }
    }
	    
    public void ClickItem()
    {
		Singleton<GameSoundManager>.Instance.PlayClick						();

	    // The Locked overlay state from OnEnable decides between the buy path and the equip-only
	    // path.
	    if (Locked.activeSelf)
	    {
		    int haveCoin								= Singleton<LocalDataManager>.Instance.GetCoin();
		    // For example, with 120 coins and a price of 100, the purchase goes through and
		    // SetCoin stores 20. With 99 coins the click does nothing beyond the sound.
		    if (haveCoin >= costData.Character.BuyGold)
		    {
			    Singleton<LocalDataManager>.Instance.UpdateItem(new PData_Item{ItemID = id, Count = 1});
			    Singleton<LocalDataManager>.Instance.SetCoin(haveCoin - costData.Character.BuyGold);
			    // The item is equipped as the character, not as a flag, so the selected-character
			    // id becomes this id.
			    Singleton<LocalDataManager>.Instance.PutOnCharacterItem(id);
			    img.color										= new Color(1, 1, 1, 1);
			    Checked.SetActive								(true);
			    Locked.SetActive                                (false);
			    Singleton<GameStartManager>.Instance.FirstSetting				();
			    Main.Instance.ForceOnEnable							();
			    if (Singleton<IRVManager>.Instance.IsConnected())
				{
					Protocol_UpdateItem.Request						(null);
				}

			}
	    }
	    else
	    {
		    Singleton<LocalDataManager>.Instance.PutOnCharacterItem(id);
		    img.color										= new Color(1, 1, 1, 1);
		    Checked.SetActive								(true);
		    Locked.SetActive								(false);
		    // The equip-only path skips ForceOnEnable, because the coin count does not change.
		    Singleton<GameStartManager>.Instance.FirstSetting				();
	    }
    }
}
