//HUDリソース情報構造体
public struct SResourceHudData
{
	//コンストラクタ
	public SResourceHudData(EResourceHud _id, string _panPath, string _listPath)
	{
		// Only this constructor fills the fields, and ResourceHudPath builds one entry per HUD
		// with it.
		id = _id;
		panPath = _panPath;
		listPath = _listPath;
	}
	
	//メンバ
	public EResourceHud id;
	/// <summary>
	/// HudManager loads this path and passes its text to PatAnmParser.
	/// </summary>
	public string panPath;
	/// <summary>
	/// HudManager reads this file's non-empty lines as name,width,height and loads each texture
	/// from the list's own directory.
	/// </summary>
	public string listPath;
}

/// <summary>
/// ResourceHudPath
/// </summary>
public static class ResourceHudPath
{
	//静的変数
	private static readonly SResourceHudData[] s_m_aData =
	{
		//共通
		new SResourceHudData(EResourceHud.COMMON,		
								"Hud/common/common_Text",			
								"Hud/common/texList"		),
		//タイトル
		new SResourceHudData(EResourceHud.TITLE,		
								"Hud/title/title_Text",			
								"Hud/title/texList"		),

		new SResourceHudData(EResourceHud.SIGNATURE,		
			"Hud/signature/signature_Text",			
			"Hud/signature/texList"		),

		//メニュー
		new SResourceHudData(EResourceHud.PAUSE,		
								"Hud/pause/pause_Text",		
								"Hud/pause/texList"		),
		//ショップBG
		new SResourceHudData(EResourceHud.SHOP_BG,		
			"Hud/shop_bg/shop_bg_Text",		
			"Hud/shop_bg/texList"		),
		//ショップアイテム
		new SResourceHudData(EResourceHud.SHOP_ITEM,		
			"Hud/shop_item/shop_item_Text",		
			"Hud/shop_item/texList"		),

		//決定
		new SResourceHudData(EResourceHud.SHOP_CHECK,		
			"Hud/shop_check/shop_check_Text",		
			"Hud/shop_check/texList"		),

		//ショップタブ
		new SResourceHudData(EResourceHud.SHOP_TAB,		
			"Hud/shop_tab/shop_tab_Text",		
			"Hud/shop_tab/texList"		),

		//ゲームHUD
		new SResourceHudData(EResourceHud.GAME,		
								"Hud/game/game_Text",		
								"Hud/game/texList"		),
		//ItemSET
		new SResourceHudData(EResourceHud.ITEM_SET,		
							"Hud/item_set/item_set_Text",		
							"Hud/item_set/texList"		),

		//LOADING
		new SResourceHudData(EResourceHud.LOADING,		
							"Hud/nowloading/nowloading_Text",		
							"Hud/nowloading/texList"		),

		//友達一覧
		new SResourceHudData(EResourceHud.FRIEND,		
										"Hud/friend/friend_Text",		
										"Hud/friend/texList"	),
	};
	
	/// <summary>
	/// SResourceHudDataを取得する
	/// </summary>
	/// <param name="hudId">HUDのID</param>
	public static SResourceHudData Get(EResourceHud hudId)
	{
		// Ids at MAX or above get an entry whose id is MAX and whose paths are null.
		if(hudId >= EResourceHud.MAX)
		{
			return new SResourceHudData(EResourceHud.MAX, null, null);
		}
		// Indexes by (int)hudId, so entries in s_m_aData must stay in the same order as
		// EResourceHud.
		return s_m_aData[(int)hudId];
	}
}
