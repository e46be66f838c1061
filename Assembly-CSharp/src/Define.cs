using UnityEngine;
/// <summary>
/// Android用ダイアログのコールバックデリゲート
/// </summary>
public delegate void CallBackAndroidDialog(AndroidDialog.ECallBackMsg msg);

/// <summary>
/// 使用BGMID定義
/// </summary>
public enum EBGMId
{
	////---------- 以下ゲームBGM -----------////

	BGMID_000,				// 0: スプラッシュ
	
	////---------- 以下ゲームBGM -----------////
	
	MAX,				// 1
	
	/// <summary>
	/// Every alias is 0, so all scenes play the same track. MAX counts only the one real track.
	/// </summary>
	TITLE = 0,			// エイリアス
	GAME = 0,			// エイリアス
	SHOP = 0,			// エイリアス
	SETTING = 0,		// エイリアス
}

/// <summary>
/// 描画優先度定義
/// </summary>
public enum EDrawOt
{
	BACK,
	NORMAL,
	FRONT,
	SYSTEM,
	FADE,
	LOAD,
	SUBWINDOW,
	DEBUG,
	
	/// <summary>
	/// Number of draw layers.
	/// </summary>
	MAX
}

/// <summary>
/// ふにたんの名前長文字数定義
/// </summary>
public enum EFuniNameLengh
{
	JAPANESE = 6,
	ENGLISH = 8,
}

/// <summary>
/// Each code is its own bit, so codes combine into one mask. For example, RIGHT|DECISION is 17.
/// </summary>
public enum EInputCode
{
	RIGHT		= 1,
	LEFT		= 2,
	UP			= 4,
	DOWN		= 8,
	DECISION	= 16,
	ANDROID_BACK= 32,
	DEBUG		= 128,
}

/// <summary>
/// 表示項目ランゲージ定義
/// </summary>
public enum ELanguage
{
	JAPANESE,
	ENGLISH,
}

/// <summary>
/// Objectレイヤー指定のenum　indexと記述内容が等しくなるように定義してください
/// </summary>
public enum EObjectLayer
{
	/// <summary>
	/// These are Unity layer indices, so the mask is 1 &lt;&lt; value. For example, WATER gives 32.
	/// </summary>
	WATER = 5,		// 水上出現オブジェ
	LIGHT_USE = 8,	// ライト演出処理を行うか否かのフラグ
}


/// <summary>
/// アプリ内購入の商品ID定義
/// ※ 注意!
/// 　　◆Googleのタグ番号は文字列切れない。
/// 　　◆Appleの商品IDと対になるようにタグ番号は入力してください。
/// </summary>
public enum EProductID
{
	/// <summary>
	/// Loops run from HIDE_AD up to MAX, so new products go before MAX. NONE means no selection.
	/// </summary>
	HIDE_AD,				// 0: 広告表示切り替え
	MAX,					// 1:
	NONE = 2,
}

/// <summary>
/// リソース
/// </summary>
public enum EResource
{
	/// <summary>
	/// Groups are spaced so each has room for its own entries. For example, vehicle groups are 256
	/// apart.
	/// </summary>
	VEHICLE_BODY	= 0,
	VEHICLE_TIRE	= 256,
	VEHICLE_PARTS	= 512,
	VEHICLE_DECAL	= 1024,
	FACE_MATERIAL	= 1280,
	OYATSU			= 1536,
	MODEL			= 1792,
	TOY				= 2048,
	ENEMY			= 4096,
	
	EFFECT			= 8192,
	THUMBNAIL_BODY		= 12288,
	THUMBNAIL_TIRE		= 16384,
	THUMBNAIL_PARTS		= 20480,
	THUMBNAIL_ENGINE	= 24576,
	THUMBNAIL_DECAL		= 28672,
	BOSS			= 32768,
	BOSS_CAMERA			= 36864,
	
	/// <summary>
	/// Stages are 256 apart, so STAGE n = 65536 + 256·n. For example, STAGE20 = 70656.
	/// </summary>
	STAGE00		= 65536,
	STAGE01		= 65792,
	STAGE02		= 66048,
	STAGE03		= 66304,
	STAGE04		= 66560,
	STAGE05		= 66816,
	STAGE06		= 67072,
	STAGE07		= 67328,
	STAGE08		= 67584,
	STAGE09		= 67840,
	STAGE10		= 68096,
	STAGE11		= 68352,
	STAGE12		= 68608,
	STAGE13		= 68864,
	STAGE14		= 69120,
	STAGE15		= 69376,
	STAGE16		= 69632,
	STAGE17		= 69888,
	STAGE18		= 70144,
	STAGE19		= 70400,
	STAGE20		= 70656,

	STAGEOBJ	= 131072,
	MISSION		= 196608,
	BGM			= 262144,
	SE			= 327680,
	
	CHARIMG		= 393216,
	OTHER		= 458752,

	HUD			= 1048576,
	MSG			= 1114112,

	//使うものは絶対ここを超えないこと
	AVATAR		= 2097152,
}

/// <summary>
/// リソースのタイプ
/// </summary>
public enum EResourceDataType
{
	LOCAL,			// ローカルライブラリからリソース取得
	BUNDLE,			// AssetBudleから
	TEXTURE,		// ローカルライブラリからリソース取得
	TEXT,			// Textファイル
	EXTERNAL_TEXTURE,// 外部Textureファイル
	BINARY,			// テクスチャなどバイナリファイルのフラグ
}

/// HUDリソース番号
public enum EResourceHud
{
	COMMON,			// 0: システム共通HUD
	/// <summary>
	/// TitleHud returns this from getResourceId.
	/// </summary>
	TITLE,			// 1: タイトルHUD
	SIGNATURE,		// 2: シグネチャHUD
	PAUSE,			// 3: ポーズHUD
	SHOP_BG,		// 4: ショップバックグラウンドHUD
	SHOP_ITEM,		// 5: ショップアイテムHUD
	SHOP_CHECK,		// 6: ショップチェックHUD
	SHOP_TAB,		// 7: ショップタブHUD
	GAME,			// 8: ゲームHUD
	ITEM_SET,		// 9: アイテムセットHUD
	LOADING,		// 10: ローディングHUD
	FRIEND,			// 11: フレンドHUD

	/// <summary>
	/// Number of HUD resources.
	/// </summary>
	MAX,
}

/// Messageリソース番号
public enum EResourceMessage
{
	SYSTEM,
	SHOP,
	ITEM_DESC,
	GAME_INFO,
	FRIEND,

	MAX
}

/// <summary>
/// SE 番号定義
/// </summary>
public enum ESEId
{
	SEID_001,		  // 0: 決定音
	SEID_002,		  // 1: キャンセル音
	SEID_003,		  // 2: ふにたんバウンド小
	SEID_004,		  // 3: ふにたんバウンド大
	SEID_005_a,		  // 4: ふにたんおやつ食べ
	SEID_005_b,		  // 5: ふにたん遊ぶ
	SEID_006_a,		  // 6: ふにたんうれしい1
	SEID_006_b,		  // 7: ふにたんうれしい2
	SEID_006_c,		  // 8: ふにたんうれしい3
	SEID_006_d,		  // 9: ふにたんうれしい4
	SEID_006_e,		  // 10: ふにたんうれしい5
	SEID_007_a,		  // 11: ふにたんよろこび1
	SEID_007_b,		  // 12: ふにたんよろこび2
	SEID_007_c,		  // 13: ふにたんよろこび3
	SEID_007_d,		  // 14: ふにたんよろこび4
	SEID_007_e,		  // 15: ふにたんよろこび5
	SEID_008_a,		  // 16: ふにたんびっくり1
	SEID_008_b,		  // 17: ふにたんびっくり2
	SEID_008_c,		  // 18: ふにたんびっくり3
	SEID_008_d,		  // 19: ふにたんびっくり4
	SEID_008_e,		  // 20: ふにたんびっくり5
	SEID_009_a,		  // 21: ふにたん怒り1
	SEID_009_b,		  // 22: ふにたん怒り2
	SEID_009_c,		  // 23: ふにたん怒り3
	SEID_009_d,		  // 24: ふにたん怒り4
	SEID_010_a,		  // 25: ふにたん不満1
	SEID_010_b,		  // 26: ふにたん不満2
	SEID_010_c,		  // 27: ふにたん不満3
	SEID_010_d,		  // 28: ふにたん不満4
	SEID_010_e,		  // 29: ふにたん不満5
	SEID_011_a,		  // 30: ふにたん悲しみ1
	SEID_011_b,		  // 31: ふにたん悲しみ2
	SEID_011_c,		  // 32: ふにたん悲しみ3
	SEID_011_d,		  // 33: ふにたん悲しみ4
	SEID_011_e,		  // 34: ふにたん悲しみ5
	SEID_012_a,		  // 35: ふにたんひとり言1
	SEID_012_b,		  // 36: ふにたんひとり言2
	SEID_012_c,		  // 37: ふにたんひとり言3
	SEID_012_d,		  // 38: ふにたんひとり言4
	SEID_012_e,		  // 39: ふにたんひとり言5
	SEID_013_a,		  // 40: ふにたん寝息
	SEID_013_b,		  // 41: ふにたんあくび
	SEID_014,		  // 42: ふにたんゲーム開始
	SEID_015,		  // 43: ふにたんゲーム終了
	SEID_016,		  // 44: 桃太郎
	SEID_017,		  // 45: ふにたん生成音
	SEID_018,		  // 46: お買い物

	MAX,
	/// <summary>
	/// The aliases come after MAX, so they reuse existing IDs and MAX stays at 47.
	/// </summary>
	DECISION	=	SEID_001,
	CANCEL		=	SEID_002,
	BuyItem		=	SEID_018,

	HUNI_BOUND_S		= SEID_003,
	HUNI_BOUND_L		= SEID_004,
	HUNI_EAT			= SEID_005_a,
	HUNI_PLEASURE		= SEID_006_a,
	HUNI_HAPPY			= SEID_007_a,
	HUNI_SAD			= SEID_008_a,
	HUNI_SURPRISE		= SEID_009_a,
	HUNI_ANGER			= SEID_010_a,
	HUNI_ANGER2			= SEID_010_b,
	HUNI_PAIN			= SEID_011_a,
	HUNI_MONO			= SEID_012_a,
	HUNI_OYATSU_APPEAR	= SEID_014,
	HUNI_OYATSU_GET		= SEID_015,
	HUNI_SLEEP			= SEID_012_d,
	HUNI_OYATSU_EAT		= SEID_016,
}


/// <summary>
/// セーブデータのバージョン定義
/// PlayerDataManagerと合わせてください
/// </summary>
public enum ESaveDataVer
{
	/// <summary>
	/// Values are explicit and start at 1. Renumbering would change the meaning of versions already
	/// written.
	/// </summary>
	FIRST_TIME		= 1,
	FRIEND_CODE_START= 2,
	ROOM_SELECT_START = 3,
}


/// <summary>
/// テクスチャブレンドのタイプ定義
/// </summary>
public enum ETextureBlendType
{
	NORMAL,	// 通常α合成(不透明度指定のみ)
	ADD,	// 加算
	SUB,	// 減算
}
