/*
 * Persists the player's progress as strings in an Easy Save file, scoped by app ID and device ID,
 * and imports the bundled balance and localization tables once. Every getter and setter goes
 * through GetData and SetData, which build the tag. Typed getters parse the stored string and fall
 * back to a default when the tag is absent. ReadyGameStart is the startup sequence: it resolves
 * device and session IDs, imports balance before localization, ensures the starter item and grants
 * starting coins once. Awake wipes saved data when IsReset is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniGame;

public class LocalDataManager : Singleton<LocalDataManager> {

	/// <summary>
	/// When set in the inspector, Awake erases all PlayerPrefs and three save files.
	/// </summary>
	public bool IsReset = false;

	/// <summary>
	/// These names are combined as folder/MG012/file for Resources.Load. Changing them breaks both
	/// imports.
	/// </summary>
	private readonly string resourceFolderKey = "WE15QafgpC";
	private readonly string localizationTXTKey = "ckeuyT1902";
	private readonly string balanceTXTKey = "ptuE310AZt";

	protected LocalDataManager () {}

	/// <summary>
	/// Imports the bundled localization table once. A stored "DataLocalization" marker skips the
	/// work on later calls, so a save that already has the marker never picks up a changed
	/// resource.
	/// </summary>
	public void LoadDataLocalization ()
	{
		string isLoaded = GetData ( "DataLocalization" );

		if ( isLoaded == null ) {
			string raw = Resources.Load <TextAsset> ( resourceFolderKey + "/MG012/"  + localizationTXTKey ).text;
			// The text asset holds an encrypted string. It is decrypted to JSON before JsonFx maps
			// it onto PData_Localization.
			string json = ProtocolUtil.DecryptString ( raw );
			PData_Localization data = JsonFx.Json.JsonReader.Deserialize <PData_Localization> ( json );

			Singleton<LocalizationDataManager>.Instance.SetDatas ( data );

			// The marker is written only after the data has been handed over, so an exception
			// above leaves it unset and the import runs again on the next call.
			SetData ( "DataLocalization", "Loaded" );
		}
	}

	/// <summary>
	/// Uses the same one-time pattern as the localization import, guarded by the "DataBalance"
	/// marker and feeding BalanceDataManager.
	/// </summary>
	public void LoadDataBalance ()
	{
		string isLoaded = GetData ( "DataBalance" );
		
		if ( isLoaded == null ) {

			string raw = Resources.Load <TextAsset> ( resourceFolderKey + "/MG012/"  + balanceTXTKey ).text;
			string json = ProtocolUtil.DecryptString ( raw );
			PData_Balance data = JsonFx.Json.JsonReader.Deserialize <PData_Balance> ( json );

			Singleton<BalanceDataManager>.Instance.SetDatas ( data );

			SetData ( "DataBalance", "Loaded" );
		}
	}

	public void ReadyGameStart ()
	{
		Singleton<InstantDeviceID>.Instance.GetDeviceID();
		Singleton<SessionManager>.Instance.GetSessionID();
		Singleton<SessionManager>.Instance.GetSessionType();

				// Balance must be loaded before the first-coin grant below, which parses
				// "defaultGold" from it.
				LoadDataBalance ();
				LoadDataLocalization ();

				// Runs on every start and resets item 10000 to a count of 1, because UpdateItem
				// replaces counts rather than adding to them.
				UpdateItem ( new PData_Item () { ItemID = 10000, Count = 1 } );

		// Starting gold is granted once. The "FirstCoin" flag stops a repeat even if the player
		// later spends down to 0 coins. The balance value must parse as an integer, or Int32.Parse
		// throws.
		if ( GetCoin () == 0 
		    && GetData ( "FirstCoin" ) == null ) {
			SetData ( "FirstCoin", "Get" );
			SetCoin ( Int32.Parse ( Singleton<BalanceDataManager>.Instance.GetData ( "defaultGold" ) ) );

			PutOnCharacterItem ( 10000 );
		}

	}

	/// <summary>
	/// A null board is written as the "NoData" sentinel, so an earlier saved board is overwritten
	/// instead of left behind.
	/// </summary>
	public void SaveGameData ( Data_GamePan data )
	{
		if ( data == null ) {
			SetData ( "SaveGameData", "NoData" );
			
		} else {
			SetData ( "SaveGameData", JsonFx.Json.JsonWriter.Serialize ( data ) );
		}
	}

	/// <summary>
	/// Returns null when nothing was saved or when the sentinel is stored, so callers must handle a
	/// null board.
	/// </summary>
	public Data_GamePan LoadGameData ( )
	{
		Data_GamePan gamePan = null;

		string gameData = GetData ( "SaveGameData" );
		if ( gameData != null && !gameData.Equals ( "NoData") ) {
			gamePan = JsonFx.Json.JsonReader.Deserialize <Data_GamePan> ( gameData );
		}

		return gamePan;
	}


	/// <summary>
	/// Board snapshot round-tripped through JsonFx. Even the score is kept as a string.
	/// </summary>
	public class Data_GamePan {

		public string[] gamePanColorList;
		public string[] readyBlockList;
		public string currentScore;
	}

	public void PutOnCharacterItem ( int id )
	{
		SetData ( "SelectCharacterItem", id.ToString () );
	}

	/// <summary>
	/// Returns the stored character ID, or 10000 when none has been chosen. int.Parse throws if the
	/// stored text is not a number.
	/// </summary>
	public int SelectCharacterItem ()
	{
		int idx = 10000;
		string id = GetData ( "SelectCharacterItem" );
		if ( id != null ) {
			idx = int.Parse ( id );
		
		}

		return idx;
	}

    public void PutOnFlagItem(int id)
    {
        SetData("SelectFlagItem", id.ToString());
    }

    /// <summary>
    /// Defaults to 200 when no flag has been stored.
    /// </summary>
    public int SelectFlagItem()
    {
        int idx = 200;
        string id = GetData("SelectFlagItem");
        if (id != null)
        {
            idx = int.Parse(id);

        }

        return idx;
    }

	void Awake ()
	{
		// Clears every PlayerPrefs key, including the network queue counters, then deletes both
		// save files for the current AppID and the queue file.
		if ( IsReset ) {
			PlayerPrefs.DeleteAll();
			ES2.Delete ("LocalData_" + Singleton<AppSwitch>.Instance.AppID  + ".es");
			ES2.Delete ("SaveData_" + Singleton<AppSwitch>.Instance.AppID + ".es");
			ES2.Delete ("x12iG.es");
		}
	}

	public void SetLevel ( int count )
	{
		SetData ( "PlayerLevel", count.ToString() );
	}
	
	/// <summary>
	/// Level starts at 1 when nothing is stored. XP, coins, jewels, best score, play count and best
	/// rank start at 0.
	/// </summary>
	public int GetLevel ()
	{
		int count = 1;
		string data = GetData ( "PlayerLevel" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}	
	
	public void SetXP ( int count )
	{
		SetData ( "PlayerXP", count.ToString() );
	}
	
	public int GetXP ()
	{
		int count = 0;
		string data = GetData ( "PlayerXP" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}
	
	/// <summary>
	/// Keeps only a higher score. With 120 stored, 100 leaves it unchanged and 150 replaces it.
	/// </summary>
	public void SetBestScore ( int bestScore )
	{
		if ( GetBestScore () < bestScore ) {
			SetData ( "BestScore", bestScore.ToString() );
		}
	}

	public int GetBestScore ()
	{
		int count = 0;
		string data = GetData ( "BestScore" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}

	public void SetCoin ( int count )
	{
		SetData ( "Coin", count.ToString() );
	}
	
	public int GetCoin ()
	{
		int count = 0;
		string data = GetData ( "Coin" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}

	public void SetJewel ( int count )
	{
		SetData ( "Jewel", count.ToString() );
	}
	
	public int GetJewel ()
	{
		int count = 0;
		string data = GetData ( "Jewel" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}

	public void SetFreeCoinTime ( long count )
	{
		SetData ( "FreeCoinTime", count.ToString() );
	}
	
	/// <summary>
	/// The value is stored as the text of a long, and 0 means nothing has been recorded.
	/// </summary>
	public long GetFreeCoinTime ()
	{
		long count = 0;
		string data = GetData ( "FreeCoinTime" );
		if ( data != null ) {
			count = long.Parse ( data );
		}
		
		return count;
	}


	public void PutOnSkateItem ( int id )
	{
		SetData ( "SelectSkateItem", id.ToString () );
	}

	
	public void PutOnTowerItem ( int id )
	{
		SetData ( "SelectTowerItem", id.ToString () );
	}

	/// <summary>
	/// Defaults to 100 for the skate and, below, 200 for the tower when nothing is stored.
	/// </summary>
	public int SelectSkateItem ()
	{
		int idx = 100;
		string id = GetData ( "SelectSkateItem" );
		if ( id != null ) {
			idx = int.Parse ( id );

		}
		
		return idx;
	}

	public int SelectTowerItem ()
	{
		int idx = 200;
		string id = GetData ( "SelectTowerItem" );
		if ( id != null ) {
			idx = int.Parse ( id );
			
		}
		
		return idx;
	}

	/// <summary>
	/// Upserts one item into the JSON item list. An existing ID has its count replaced, not added
	/// to, and a new ID is appended. With [{10000,1}], passing {10000,5} gives [{10000,5}], while
	/// passing {300,2} gives [{10000,1},{300,2}]. The whole list is rewritten on each call.
	/// </summary>
	public void UpdateItem ( PData_Item item )
	{
		PData_ItemList ItemList = null;

		string itemData = GetData ( "ItemDataList" );
		if ( itemData != null ) {
			ItemList = JsonFx.Json.JsonReader.Deserialize <PData_ItemList> ( itemData );

			bool InList = false;
			// Only the first entry with a matching ID is updated.
			for ( int i=0; i < ItemList.ItemList.Count; i++ ) {
				if ( ItemList.ItemList[i].ItemID == item.ItemID ) {
					ItemList.ItemList[i].Count = item.Count;
					InList = true;
					break;
				}
			}

			if ( !InList ) {
				ItemList.ItemList.Add ( item );
			}

		} else {
			ItemList = new PData_ItemList ();
			ItemList.ItemList = new List <PData_Item>();
			ItemList.ItemList.Add ( item );
		}

		SetData ( "ItemDataList", JsonFx.Json.JsonWriter.Serialize ( ItemList ) );
	}

	/// <summary>
	/// Returns null, not an empty list, when no item has ever been saved.
	/// </summary>
	public List <PData_Item> GetItemList ()
	{
		List <PData_Item> list = null;


		string itemData = GetData ( "ItemDataList" );
		if ( itemData != null ) {
			list = JsonFx.Json.JsonReader.Deserialize <PData_ItemList> ( itemData ).ItemList;
		}

		return list;
	}




	/// <summary>
	/// Tags are scoped by app ID and device ID. Key "Coin" becomes tag
	/// GameData_&lt;deviceID&gt;_Coin in SaveData_&lt;AppID&gt;.es, so values saved under a
	/// different device ID cannot be read. Existence is checked on the bare tag, and the load adds
	/// the encrypt option. Returns null when the tag is absent.
	/// </summary>
	public string GetData ( string key )
	{
		string data = null;
		if ( ES2.Exists ( "SaveData_" + Singleton<AppSwitch>.Instance.AppID 
		                 + ".es?tag=" + "GameData_" + Singleton<InstantDeviceID>.Instance.GetDeviceID() + "_" + key ) ) {
			data = ES2.Load <string> ( "SaveData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "GameData_" 
			                          + Singleton<InstantDeviceID>.Instance.GetDeviceID() + "_"  + key + "&encrypt=true" );
		}


		return data;
	}
	
	/// <summary>
	/// Must build the same path as GetData, including encrypt=true, or values written here will not
	/// load.
	/// </summary>
	public void SetData ( string key, string data )
	{
		ES2.Save ( data, "SaveData_" + Singleton<AppSwitch>.Instance.AppID 
		          + ".es?tag=" + "GameData_"  + Singleton<InstantDeviceID>.Instance.GetDeviceID () + "_" + key + "&encrypt=true" );
	}



	/// <summary>
	/// Read-modify-write: a stored count of 3 becomes 4.
	/// </summary>
	public void AddPlayCount ()
	{
		SetPlayCount ( GetPlayCount () + 1 );
	}

	public void SetPlayCount ( int count )
	{
		SetData ( "PlayCount", count.ToString() );
	}
	
	public int GetPlayCount ()
	{
		int count = 0;
		string data = GetData ( "PlayCount" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}

	public void SetBestRank ( int count )
	{
		SetData ( "BestRank", count.ToString() );
	}
	
	public int GetBestRank ()
	{
		int count = 0;
		string data = GetData ( "BestRank" );
		if ( data != null ) {
			count = int.Parse ( data );
		}
		
		return count;
	}
	
}
