/*
 * Holds every info entry in a static list built from the "infos" object of kData.dbinit, and
 * refreshes their texts from the current language's data. Initialize builds the list once.
 * CreateInfosArray creates an InfoStruct for each entry, registers it with the text data manager,
 * then calls UpdateTexts. UpdateTexts looks up each entry by id in kData.language.dbinit and sets
 * its text, or an empty text when the language has none. GetInfo compares ids with
 * kUtils.StringsEqual and returns the first match or null.
 */
using System;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/GUI/Infos")]
public class
kInfos
:
kAsset
{
	//
	// Variables
	//
	[System.NonSerialized]
	static public InfoStruct[] infos = new InfoStruct[0];
	
	//
	// Methods
	//
	
	public override void
	Initialize
	( )
	{
		base.Initialize( );
		
		if( !initialized ) {
			CreateInfosArray( );
		
			initialized = true;
		}
	}

	public virtual JsonData
	GetInfoData
	( JsonData jsonData, String id )
	{
		JsonData infoData = null;
		String itemID;
		
		if( kJson.JsonContainsKey( jsonData, "infos" ) ) {
			// Any exception while reading the JSON is swallowed and gives null, the same result as
			// no match.
			try {
				JsonData infosData = jsonData["infos"];
				foreach( KeyValuePair< String, JsonData > infoData2 in infosData ) {
					itemID = infoData2.Key;
					
					if( kUtils.StringsEqual( id, itemID, true ) ) {
						// break if this item's id is a match
						infoData = infoData2.Value;
						break;
					}
				}
			} catch( Exception ) {}
		}
		
		return infoData;
	}
	
	
	public virtual InfoStruct
	GetInfo
	( String id )
	{
		InfoStruct info = null;
		foreach( InfoStruct infoStruct in infos ) {
			if( kUtils.StringsEqual( id, infoStruct.id, true ) ) {
				info = infoStruct;
				break;
			}
		}
		
		return info;
	}
	
	
	public virtual void
	UpdateTexts
	( )
	{
		JsonData infoJsonData;
		
		foreach( InfoStruct infoStruct in infos ) {
			infoJsonData = GetInfoData( kData.language.dbinit, infoStruct.id );
			if( infoJsonData != null ) infoStruct.SetText( kJson.JsonToString( infoJsonData["text"] ) );
			else infoStruct.SetText( String.Empty );
		}
	}
	
	private void
	CreateInfosArray
	( )
	{
		infos = new InfoStruct[0];
		
		if( kJson.JsonContainsKey( kData.dbinit, "infos" ) )
		{
			JsonData infosData = kData.dbinit["infos"];
			
			if( infosData != null ) foreach( KeyValuePair< String, JsonData > d in infosData ) {

				InfoStruct infoStruct = new InfoStruct();
				infoStruct.JsonToObject( d.Key, d.Value );
				
				k.guiTextDataManager.infoPage.AddInfoStructData( infoStruct );

				System.Array.Resize( ref infos, infos.Length + 1 );
				infos[infos.Length - 1] = infoStruct;
			}
			
			UpdateTexts( );
		}
	}
}
