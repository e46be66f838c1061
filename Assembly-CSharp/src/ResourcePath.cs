/*
 * Builds and serves a table of resource paths grouped by category, parsed from a text asset list.
 * SetResourcePath reads lines of the form category,path[,type] into per-category lists and stores
 * them as arrays. Get, GetNumResources and the index-based getters then read that table.
 * SetResourcePath must run before any lookup, because the table is null until then.
 */
using System;
using System.Collections.Generic;
using Common;

public struct SResourceData
{
	public string				path;
	public EResourceDataType	type;
	
	public SResourceData( string _path )
	{
		path	= _path;
		type	= EResourceDataType.LOCAL;
	}
	public SResourceData( string _path, EResourceDataType _type )
	{
		path	= _path;
		type	= _type;
	}
}

public static class ResourcePath
{
	private struct SData
	{
		public SData( EResource _id, SResourceData[] _aData )
		{
			id		= _id;
			aData	= _aData;
		}
		public SData( EResource _id, List<SResourceData> _resourceList )
		{
			id		= _id;
			
			int		iCount	= _resourceList.Count;
			aData			= new SResourceData[iCount];
			
			for( int i = 0; i < iCount; i++ )
			{
				aData[i]	= _resourceList[i];
			}
		}
		
		public EResource			id;
		public SResourceData[]		aData;
	}
	
	private struct SList
	{
		public EResource			id;
		public List<SResourceData>	resourceList;
	}
	
	// 情報テーブル作成
	private static SData[]	s_m_aPath	= null;
	
	//---------------------
	// リソースデータ取得
	//---------------------
	public static SResourceData Get( EResource categoryId, uint uiObjId )
	{
		// Returned unchanged, with a null path, when the category is absent or the index is past
		// its end.
		SResourceData	data	= new SResourceData( null );	// エラー値の上書き用
		
		foreach( SData info in s_m_aPath )
		{
			if( info.id == categoryId )
			{
				// Example: a category with 3 entries serves ids 0 to 2, and id 3 gives the
				// null-path result.
				if( uiObjId < info.aData.Length )
				{
					data	= info.aData[uiObjId];
				}

				break;
			}
		}
		
		return data;
	}
	//---------------------
	// リソース数取得
	//---------------------
	public static int GetNumResources( EResource categoryId )
	{
		foreach( SData info in s_m_aPath )
		{
			if( info.id == categoryId )
			{
				return info.aData.Length;
			}
		}

		// An unknown category reports 0 rather than failing.
		return 0;
	}
	
	//---------------------
	// アセットリスト取得先
	//---------------------
	public static string GetAssetListPath()
	{
		if( SystemManager.IsLoadServerData() == false )
		{
			return "AssetList";
		}
		
		// Server data is read from a file in the data folder; otherwise the bare name is returned.
		return SystemIO.GetDataFolder() + "/AssetList.txt";
	}

	//---------------------
	// CharList取得先
	//---------------------
	public static string GetCharListPath()
	{
		return "extract";
	}

	//---------------------
	// リソースパスの割り当て
	//---------------------
	public static void SetResourcePath( string assetList )
	{
		assetList		= Utility.Utf8ToAscii( assetList );
		
		// 改行で分割
		string[]	lines	= assetList.Split( '\n' );
		
		List<SList>	listResourceCategory	= new List<SList>();
		
		SList	info;
		info.id				= EResource.VEHICLE_BODY;
		// These starting values are never compared, because the first record always starts a new
		// category.
		info.resourceList	= null;
		
		foreach( string line in lines )
		{
			if( line.Length == 0 )
			{
				continue;
			}
			
			// ,で分割
			string[]	record	= line.Split( ',' );
			
			EResource	curId	= (EResource)uint.Parse( record[0] );
			
			bool	isNewCategory	= false;
			
			if( listResourceCategory.Count == 0 )
			{
				isNewCategory	= true;
			}
			else if( info.id != curId )
			{
				isNewCategory	= true;
				// A category seen earlier but not on the previous line reuses its list. SList is a
				// struct, but its list is shared, so adding through the copy reaches the stored
				// entry.
				foreach( SList l in listResourceCategory )
				{
					if( l.id == curId )
					{
						info			= l;
						isNewCategory	= false;
						break;
					}
				}
			}
			
			if( isNewCategory )
			{
				info			= new SList();
				info.id			= curId;
				info.resourceList	= new List<SResourceData>();
				
				listResourceCategory.Add( info );
			}
			
			SResourceData	resource;
			resource			= new SResourceData();
			resource.path		= record[1];

			if( SystemManager.IsLoadServerData() == false )
			{
				resource.type	= EResourceDataType.LOCAL;
				// Local paths lose .png and .jpg. For example, the record 3,ui/title.png gives
				// category 3 with path ui/title.
				resource.path	= resource.path.Replace( ".png",   string.Empty );
				resource.path	= resource.path.Replace( ".jpg",   string.Empty );
			}
			else
			{
				// Server records must carry a third column holding the data type.
				resource.type	= (EResourceDataType)uint.Parse( record[2] );
			}
			
			info.resourceList.Add( resource );
		}
		
		int		iCount		= listResourceCategory.Count;
		s_m_aPath			= new SData[iCount];
		
		for( int i = 0; i < iCount; i++ )
		{
			// Categories keep the order in which they first appear in the list.
			s_m_aPath[i]	= new SData( listResourceCategory[i].id, listResourceCategory[i].resourceList );
		}
	}
	
	//---------------------
	// リソースカテゴリ数取得
	//---------------------
	public static int GetNumResourceCategory()
	{
		return s_m_aPath.Length;
	}
	
	//---------------------
	// リソースデータ取得
	//---------------------
	public static SResourceData[] GetResourceDataArray( int iNo )
	{
		if( iNo >= s_m_aPath.Length )
		{
			return null;
		}
		
		// iNo is a position in that order, not an EResource value.
		return s_m_aPath[iNo].aData;
	}
}
