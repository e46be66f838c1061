/// <summary>
/// テキスト情報構造体
/// </summary>
public struct SResourceMessageData
{
	//コンストラクタ
	public SResourceMessageData(EResourceMessage _id, string _path, EResourceDataType _dataType)
	{
		id = _id;
		// The full path is built once, at construction: Message/, then a language folder, then
		// _path.
		path = "Message/";
		//パス加工
		switch(SystemManager.GetLanguage())
		{
		case ELanguage.JAPANESE:
			path += "Japanese/";
			break;
		case ELanguage.ENGLISH:
		// Any language other than Japanese falls back to the English folder.
		default:
			path += "English/";
			break;
		}
		path += _path;
		//サーバー切り替えの時はローカルデータをサーバーからダウンロードしたファイル名である
		if(SystemManager.IsLoadServerData() && _dataType != EResourceDataType.LOCAL)
		{
			// Example: with server data on, the shop entry becomes
			// Message/English/shop/shop_msg.txt, while LOCAL entries such as system never get the
			// suffix.
			path += ".txt";
		}
	}
	
	//メンバ
	public EResourceMessage	id;
	public string			path;
}

/// <summary>
/// ResourceMessagePath
/// </summary>
public static class ResourceMessagePath
{
	//静的変数
	private static readonly SResourceMessageData[] s_m_aData =
	{
		//System
		new SResourceMessageData(EResourceMessage.SYSTEM,		
									"system/system_msg",			EResourceDataType.LOCAL),
		//ショップ画面
		new SResourceMessageData(EResourceMessage.SHOP,		
									"shop/shop_msg",			EResourceDataType.TEXT),
		//アイテム説明テキスト
		new SResourceMessageData(EResourceMessage.ITEM_DESC,		
									"itemDesc/itemDesc_msg",			EResourceDataType.TEXT),

		//ゲーム情報テキスト
		new SResourceMessageData(EResourceMessage.GAME_INFO,		
									"gameInfo/gameInfo_msg",			EResourceDataType.TEXT),

		//友達一覧
		new SResourceMessageData(EResourceMessage.FRIEND,		
									"friend/friend_msg",			EResourceDataType.TEXT),
	};

	/// <summary>
	/// SResourceMessageDataを取得する
	/// </summary>
	/// <param name="msgId">メッセージのID</param>
	public static SResourceMessageData	Get(EResourceMessage msgId)
	{
		// s_m_aData was built when the class was first used, so a later language or server-data
		// change does not alter its paths.
		if(msgId >= EResourceMessage.MAX)
		{
			// Appending the null _path adds nothing, so this entry's path is just Message/ plus
			// the language folder.
			return new SResourceMessageData(EResourceMessage.MAX, null, EResourceDataType.LOCAL);
		}
		// Indexes by (int)msgId, so entries must stay in EResourceMessage order.
		return s_m_aData[(int)msgId];
	}
}
