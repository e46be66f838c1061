using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HudManager
/// HUDリソースを読み込み管理する
/// </summary>
public class HudManager
{
	/// <summary>
	/// リソースID
	/// </summary>
	private enum EId
	{
		PAN,
		TEX
	}
	/// <summary>
	/// テクスチャのサイズ
	/// </summary>
	private struct STexSize
	{
		public STexSize(int _iOriginalWidth, int _iOriginalHeight)
		{
			iOriginalWidth = _iOriginalWidth;
			iOriginalHeight = _iOriginalHeight;
		}
		/// <summary>
		/// テクスチャの横幅
		/// </summary>
		public int iOriginalWidth;
		/// <summary>
		/// テクスチャの縦幅
		/// </summary>
		public int iOriginalHeight;
	}
	/// <summary>
	/// HUDのデータ
	/// </summary>
	private struct SData
	{
		public EResourceHud hudId;
		public List<STexSize> texSizeList;
	}
	/// <summary>
	/// HUDデータリスト
	/// </summary>
	List<SData> m_DataList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public HudManager()
	{
		m_DataList = new List<SData>();
	}

	/// <summary>
	/// 読み込みリクエスト
	/// </summary>
	/// <param name="hudId">HUDのID</param>
	public void Load(EResourceHud hudId)
	{
		//データ作成
		SData data = new SData();
		data.hudId = hudId;
		data.texSizeList = new List<STexSize>();

		// Returns a record with null paths for ids at or beyond MAX, so the loads below would then
		// fail on those paths.
		SResourceHudData resourceData = ResourceHudPath.Get(hudId);

		//読み込み
		SystemIO systemIO = SystemManager.GetIO();
		// The PAN resource sits at index 0 of this HUD's id block; each texture follows at TEX
		// plus its position in the list.
		systemIO.RequestLoad(GetResourceId(hudId, (uint)EId.PAN), resourceData.panPath, EResourceDataType.LOCAL);

		//リスト取得
		TextAsset assetList = SystemIO.ResourceLoad(resourceData.listPath) as TextAsset;
		//パス作成
		string[] aPath = resourceData.listPath.Split('/');	//ディレクトリ分割
		string strPath = string.Empty;
		// Split always yields at least one element, so this keeps everything before the last
		// slash: "Hud/game/texList" gives "Hud/game".
		if(aPath.Length > 0)
		{
			strPath = string.Join("/", aPath, 0, aPath.Length - 1);	//パスの終りから１つ手前まで結合
		}
		//名前分割
		string[] nameAry = assetList.text.Split('\r', '\n');
		int nameAryNum = nameAry.Length;
		for(uint i = 0; i < nameAryNum; i++)
		{
			if(nameAry[i].Length > 0)
			{
				// Each list line is "file,width,height"; a line with fewer than three fields
				// throws here, and non-numeric sizes throw in int.Parse.
				string[] aText = nameAry[i].Split(',');
				//テクスチャ
				string texPath = strPath + "/" + aText[0];
				// The texture index comes from the list count, not from i, so skipped blank lines
				// leave no gaps in the ids.
				systemIO.RequestLoad(GetResourceId(hudId, (uint)EId.TEX + (uint)data.texSizeList.Count), texPath, EResourceDataType.LOCAL);
				//テクスチャサイズ
				data.texSizeList.Add(new STexSize(int.Parse(aText[1]), int.Parse(aText[2])));
			}
		}

		//リストに加える
		m_DataList.Add(data);
	}

	/// <summary>
	/// すぐ読み込み
	/// </summary>
	public void LoadImmediate(EResourceHud hudId)
	{
		//データ作成
		SData data = new SData();
		data.hudId = hudId;
		data.texSizeList = new List<STexSize>();

		SResourceHudData resourceData = ResourceHudPath.Get(hudId);

		//読み込み
		SystemIO systemIO = SystemManager.GetIO();
		// Same steps as Load, but each resource is read at once instead of being queued.
		systemIO.ResourceLoad(GetResourceId(hudId, (uint)EId.PAN), resourceData.panPath, false);

		//リスト取得
		TextAsset assetList = SystemIO.ResourceLoad(resourceData.listPath) as TextAsset;
		//パス作成
		string[] aPath = resourceData.listPath.Split('/');	//ディレクトリ分割
		string strPath = string.Empty;
		if(aPath.Length > 0)
		{
			strPath = string.Join("/", aPath, 0, aPath.Length - 1);	//パスの終りから１つ手前まで結合
		}
		//名前分割
		string[] nameAry = assetList.text.Split('\r', '\n');
		int nameAryNum = nameAry.Length;
		for(uint i = 0; i < nameAryNum; i++)
		{
			if(nameAry[i].Length > 0)
			{
				string[] aText = nameAry[i].Split(',');
				//テクスチャ
				string texPath = strPath + "/" + aText[0];
				systemIO.ResourceLoad(GetResourceId(hudId, (uint)EId.TEX + (uint)data.texSizeList.Count), texPath, false);
				//テクスチャサイズ
				data.texSizeList.Add(new STexSize(int.Parse(aText[1]), int.Parse(aText[2])));
			}
		}

		//リストに加える
		m_DataList.Add(data);
	}

	/// <summary>
	/// データを取得する
	/// </summary>
	/// <param name="hudId">HUDのID</param>
	public SPatData GetData(EResourceHud hudId)
	{
		// Returns the data of the first entry with a matching id; if none matches, a default
		// SPatData comes back.
		foreach(SData data in m_DataList)
		{
			if(data.hudId == hudId)
			{
				SystemIO systemIO = SystemManager.GetIO();
				TextAsset assetList = systemIO.GetObj(GetResourceId(hudId, (uint)EId.PAN)) as TextAsset;
				//テクスチャ
				int texNum = data.texSizeList.Count;
				List<STextureData> texList = new List<STextureData>();
				for(int i = 0; i < texNum; i++)
				{
					// Textures are read back by the same TEX + index ids that Load assigned, in
					// list order.
					texList.Add(new STextureData(systemIO.GetObj(GetResourceId(hudId, (uint)((int)EId.TEX + i))) as UnityEngine.Texture, data.texSizeList[i].iOriginalWidth, data.texSizeList[i].iOriginalHeight));
				}
				//ローダーへ
				return PatAnmParser.GetData(assetList, texList);
			}
		}
		return new SPatData();
	}

	/// <summary>
	/// 指定したHUDとインデックスからIOManagerのリソースIDを取得する
	/// </summary>
	/// <param name="hudId">HUDのID</param>
	/// <param name="uiId">HUD内のリソース番号</param>
	/// <returns>リソースID</returns>
	private uint GetResourceId(EResourceHud hudId, uint uiId)
	{
		// Layout is EResource.HUD (0x100000) | hudId << 5 | index, so each HUD has 32 slots. Example:
		// hudId 2, index 3 (TEX + 2) gives 0x100043. An index of 32 or more would run into the next
		// HUD's block.
		return (uint)EResource.HUD | ((uint)hudId << 5) | uiId;
	}
}
