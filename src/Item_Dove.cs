/*
 * Shop entry for one character item, whose id comes from the GameObject name after the
 * "Item_Dove_" prefix. On enable it loads the item's price from balance JSON and shows one of
 * three states: selected, owned or locked. Clicking a locked item buys it if coins cover the
 * price, which records the item, deducts the coins, equips it and requests an item update when
 * online. Clicking an unlocked item just equips it.
 */
using MiniGame;
using UnityEngine;
using UnityEngine.UI;

public class Item_Dove : MonoBehaviour
{
    /// <summary>
    /// Mirrors the balance JSON shape {"Character":{"BuyGold":n}} so the price can be deserialized.
    /// </summary>
    private class ItemJSONData
    {
        public ItemJSONData_Item Character;
    }

    private class ItemJSONData_Item
    {
        public int BuyGold;
    }

    public int id;
    
    public GameObject Checked;
    public GameObject Locked;

    public Image img;
    public Text Text_ItemBuyDiamond;

    private ItemJSONData costData;

    private void OnEnable()
    {
        // For example, a GameObject named "Item_Dove_3" gets id 3; int.Parse throws if the rest of
        // the name is not an integer.
        id = int.Parse(this.gameObject.name.Replace("Item_Dove_", string.Empty));

        costData = JsonFx.Json.JsonReader.Deserialize<ItemJSONData>(Singleton<BalanceDataManager>.Instance.GetData("Character_" + id));
        
        Text_ItemBuyDiamond.text = costData.Character.BuyGold + " X";

        if (Singleton<LocalDataManager>.Instance.SelectCharacterItem() == id)
        {
            img.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Checked.SetActive(true);
            Locked.SetActive(false);

            // The equipped item is shown as checked and unlocked, and the ownership scan below is
            // skipped.
            return;
        }

        // The item starts greyed and locked; a matching entry in the owned list unlocks it without
        // checking it.
        img.color = new Color32(100, 100, 100, 255);
        Checked.SetActive(false);
        Locked.SetActive(true);

        var itemDateList = Singleton<LocalDataManager>.Instance.GetItemList();
        for (int i = 0; i < itemDateList.Count; i++)
        {
            if (itemDateList[i].ItemID == id)
            {
                Checked.SetActive(false);
                img.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                Locked.SetActive(false);

                break;
            }
        }
    }

    public void ClickItem()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();

        // The Locked state set in OnEnable decides whether the click buys or only equips.
        if (Locked.activeSelf == true)
        {
            int diamond = Singleton<LocalDataManager>.Instance.GetCoin();

            // For example, 500 coins with a price of 300 leaves 200; with fewer coins than the
            // price, the click does nothing beyond the sound.
            if (diamond >= costData.Character.BuyGold)
            {
                Singleton<LocalDataManager>.Instance.UpdateItem(new PData_Item()
                {
                    ItemID = id,
                    Count = 1
                });

                Singleton<LocalDataManager>.Instance.SetCoin(diamond - costData.Character.BuyGold);

                Singleton<LocalDataManager>.Instance.PutOnCharacterItem(id);

                img.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                Checked.SetActive(true);
                Locked.SetActive(false);

                Singleton<GameStartManager>.Instance.FirstSetting();

                Main.Instance.ForceOnEnable();

                if (Singleton<IRVManager>.Instance.IsConnected())
                {
                    Protocol_UpdateItem.Request(null);
                }
            }
        }
        else
        {
            Singleton<LocalDataManager>.Instance.PutOnCharacterItem(id);

            img.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Checked.SetActive(true);
            Locked.SetActive(false);

            Singleton<GameStartManager>.Instance.FirstSetting();
        }
    }
}
