/*
 * Stores localization entries in a separate Easy Save file per app ID and serves them to text
 * components by language and key. SetDatas writes the table version and one JSON entry per
 * language and key. Awake copies a stored version into StaticSet. The font arrays are indexed by
 * each entry's font index.
 */
using UnityEngine;
using System;


public class LocalizationDataManager : Singleton<LocalizationDataManager> {

	public Font[] fonts;
	public TMPro.TMP_FontAsset[] tmProFonts;
	
	protected LocalizationDataManager () {}

	void Awake ()
	{
		string data = GetData ( "LocalizationData_Version" );
		if ( data != null ) {
			Singleton<StaticSet>.Instance.LocalizationDataVersion = Convert.ToInt32 ( data );
		}
	}


	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public string GetData ( string key )
	{
		string data = null;
		// The version tag ends up as LocalizationData_LocalizationData_Version, because SetDatas
		// passes an already prefixed key. Awake reads with the same string, so both sides match.
		if ( ES2.Exists ( "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "LocalizationData_" + key ) ) {
			data = ES2.Load <string> ( "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "LocalizationData_" + key + "&encrypt=true" );
		}

		return data;
	}
	
	void SetData ( string key, string data )
	{
		ES2.Save ( data, "LocalData_"  + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "LocalizationData_" + key + "&encrypt=true" );
	}

	/// <summary>
	/// Null input is ignored. Entries with the same language and key overwrite each other, and the
	/// last one wins.
	/// </summary>
	public void SetDatas ( PData_Localization localData )
	{
		if ( localData != null ) {
			SetData ( "LocalizationData_Version", localData.LocalizationDataVersion.ToString () );

			foreach ( PData_LocalizationItem item in localData.LocalizationDataList ) {
				SetData ( item );
			}
		}
	}


	/// <summary>
	/// lang is a SystemLanguage name such as "Korean", so stored Language values must match the
	/// enum names. Returns null when no entry exists.
	/// </summary>
	public PData_LocalizationItem GetData ( string lang, string key )
	{
		PData_LocalizationItem item = null;
		if ( ES2.Exists ( "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "LocalizationData_" + lang + key ) ) {
			string json = ES2.Load <string> ( "LocalData_"  + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "LocalizationData_"  + lang + key + "&encrypt=true" );
			item = JsonFx.Json.JsonReader.Deserialize <PData_LocalizationItem> ( json );
		}
	
		return item;
	}


	void SetData ( PData_LocalizationItem data )
	{
		string json = JsonFx.Json.JsonWriter.Serialize ( data );
		ES2.Save ( json, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "LocalizationData_" + data.Language + data.Localization_Key + "&encrypt=true" );
	}
}
