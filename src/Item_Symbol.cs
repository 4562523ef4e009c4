/*
 * Shows one buyable flag item in a shop list and lets the player buy or equip it. On enable, the
 * object's name gives the item id, the balance table gives its price, and local save data picks
 * one of three looks: equipped (Checked shown), owned (no overlay, full colour) or locked (dimmed
 * with the Locked overlay). Clicking a locked item spends coins when there are enough, records
 * ownership, equips the item and refreshes the main screen. Clicking an owned item only equips it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JsonFx.Json;
using MiniGame;

public class Item_Symbol : MonoBehaviour
{
	public int								id;

	public GameObject						Checked;
	public GameObject						Locked;

	public Image							img;

	public Text								Text_ItemBuyDiamond;

	private ItemJSONData					costData;
	
    private class ItemJSONData
    {
	    public ItemJSONData_Item Symbol;
    }	
    
    private class ItemJSONData_Item
    {
	    public int BuyGold;
    }

    private void OnEnable()
    {
	    // The GameObject must be named "Item_Symbol_" plus a number. For example, "Item_Symbol_3"
	    // gives id 3. Any other suffix makes int.Parse throw.
	    id = int.Parse(gameObject.name.Replace("Item_Symbol_", string.Empty));

	    // Balance entries are keyed "Symbol_" plus the id, and the JSON must hold a Symbol object
	    // with BuyGold, or costData.Symbol is unusable below.
	    costData = (JsonReader.Deserialize<ItemJSONData>(Singleton<BalanceDataManager>.Instance.GetData("Symbol_" + id)));

	    Text_ItemBuyDiamond.text				= costData.Symbol.BuyGold + " X";

	    if (Singleton<LocalDataManager>.Instance.SelectFlagItem() == id)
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

		    // A flag that is not equipped starts out locked and dimmed. It is unlocked here only
		    // if the saved item list contains this id.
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

	    // Locked.activeSelf, set in OnEnable, stands for "not owned", so OnEnable must have run
	    // before a click is handled.
	    if (Locked.activeSelf)
	    {
		    int haveCoin								= Singleton<LocalDataManager>.Instance.GetCoin();
		    // The exact price is enough: 50 coins buys a 50-coin item and leaves 0. With fewer
		    // coins nothing happens and no message is shown.
		    if (haveCoin >= costData.Symbol.BuyGold)
		    {
			    Singleton<LocalDataManager>.Instance.UpdateItem(new PData_Item{ItemID = id, Count = 1});
			    Singleton<LocalDataManager>.Instance.SetCoin(haveCoin - costData.Symbol.BuyGold);
			    Singleton<LocalDataManager>.Instance.PutOnFlagItem(id);
			    img.color										= new Color(1, 1, 1, 1);
			    Checked.SetActive								(true);
			    Locked.SetActive                                (false);
			    // After the purchase, the start setup is rerun and ForceOnEnable redraws the gold
			    // text, so the lower coin count is shown.
			    Singleton<GameStartManager>.Instance.FirstSetting				();
			    Main.Instance.ForceOnEnable							();
			    // The item list is sent to the server only while connected. Offline, the purchase
			    // stays in local data only.
			    if (Singleton<IRVManager>.Instance.IsConnected())
				{
					Protocol_UpdateItem.Request						(null);
				}

			}
	    }
	    else
	    {
		    Singleton<LocalDataManager>.Instance.PutOnFlagItem(id);
		    img.color										= new Color(1, 1, 1, 1);
		    Checked.SetActive								(true);
		    Locked.SetActive								(false);
		    Singleton<GameStartManager>.Instance.FirstSetting				();
	    }
    }
}
