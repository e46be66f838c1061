/*
 * Keeps the game's persistent settings and progress in memory and moves them to and from Unity
 * PlayerPrefs: audio volumes, score, the Huni name, state, scale and three RGB colours, per-item
 * shop flag words, per-room in-use flags, purchase flags, and a friend list with display slots.
 * The constructor sizes the item, purchase and room arrays from the enum MAX values and then calls
 * Load, which reads every key with a default, runs a version-based migration and pins the version
 * to 3. The public setters and flag methods change only the fields, and nothing reaches storage
 * until Save writes every field back and calls PlayerPrefs.Save. Delete wipes PlayerPrefs and
 * reloads, so the object holds defaults until the next Save.
 */
using UnityEngine;
using System;

public class SaveData
{
	/// <summary>
	/// Default friend-list length, used by the field initializer, as the Load fallback when no
	/// FriendMax key exists, and by SetKey.
	/// </summary>
	private const int SAVE_FRIEND_MAX = 10;
	/// <summary>
	/// Upper bound applied by SetScore; Load does not clamp, so a stored value above it is kept
	/// until the next SetScore call.
	/// </summary>
	private const int m_kMaxScore = 9999;
	/// <summary>
	/// The strings from here on are PlayerPrefs key names; changing one makes existing saves
	/// invisible under that key, and Load then falls back to its default.
	/// </summary>
	private const string m_kVer = "Ver";
	private const string m_KBGM = "BGMVol";
	private const string m_kSE = "SEVol";
	private const string m_kScore = "Score";
	private const string m_kHuniName = "HuniName";
	private const string m_kHuniState = "HuSt";
	private const string m_kHuniColor = "HuColor";
	private const string m_kActiveTab = "NowTab";
	private const string m_kHuniBaseColorR = "HuBaseColorR";
	private const string m_kHuniBaseColorG = "HuBaseColorG";
	private const string m_kHuniBaseColorB = "HuBaseColorB";
	private const string m_kHuniRefColorR = "HuRefColorR";
	private const string m_kHuniRefColorG = "HuRefColorG";
	private const string m_kHuniRefColorB = "HuRefColorB";
	private const string m_kHuniAmbiColorR = "HuAmbiColorR";
	private const string m_kHuniAmbiColorG = "HuAmbiColorG";
	private const string m_kHuniAmbiColorB = "HuAmbiColorB";
	private const string m_kDispFriendMax = "DispFriendMax";
	private const string m_kFriendMax = "FriendMax";

	/// <summary>
	/// Held as an int so Save and Load can pass it to SetInt and GetInt; SetActiveTab and
	/// GetActiveTab cast to and from ItemDef.EType.
	/// </summary>
	private int m_iActiveTab;

	/// <summary>
	/// Used as prefixes with the index appended, e.g. item 5 is stored under "Item5" and purchase 2
	/// under "Purchase2".
	/// </summary>
	private readonly string m_kShopSt		= "Item";
	private readonly string m_kLaunched		= "Launched";
	private readonly string m_kPurchase		= "Purchase";
	private readonly string m_kHuniScale	= "HuScale";
	private readonly string m_kFriendCode	= "FriendCode";
	private readonly string m_kDispFriend	= "DispFriend";

	private readonly string m_kActiveRoomNo = "ActiveRoomNo";
	/// <summary>
	/// Room item keys combine room and item as prefix, room, "_", item, e.g. room 1 and item 12
	/// give "RoomItem1_12".
	/// </summary>
	private readonly string m_kRoomItem = "RoomItem";

	/// <summary>
	/// Bit flags packed into one ushort per item in m_i_aryShopItem, so several can be set at once,
	/// e.g. BUY|ENTRY is 3.
	/// </summary>
	private enum EItemFlg
	{
		BUY				= 1,		// 購入フラグ
		ENTRY			= 1 << 1,	// 取説を聴いたフラグ
		NEW_ITEM		= 1 << 2,	// ショップ画面の新商品フラグ
		ITEMBOX_NEW_ITEM= 1 << 3,	// 玩具箱の新しいものフラグ
		NOW_USE			= 1 << 4	// 今使っているフラグ
	};

	/// <summary>
	/// Held per room and per item in m_i_aryRoomItem, so the same item can be in use in one room
	/// and not in another.
	/// </summary>
	private enum ERoomItemFlg
	{
		NOW_USE			= 1			// 今使っているフラグ
	}

	/// <summary>
	/// Fallback for Load when no Ver key exists: a new object reads 1, so the migration in LoadData
	/// runs on data that has never been saved, and Load then sets the value to 3.
	/// </summary>
	public int m_iVer = 1;

	public float m_fBGMVolume;
	public float m_fSEVolume;
	public int m_iScore;
	public string m_HuniName;
	public int m_iHuniState;
	public int m_iHuniColor;

	/// <summary>
	/// Indexed by ItemDef.EId; each entry holds EItemFlg bits.
	/// </summary>
	public ushort[] m_i_aryShopItem;
	public int m_iLaunched;
	/// <summary>
	/// Overwritten by Load, so the initializer matters only before the constructor's Load call.
	/// </summary>
	public int m_iHuniScale = 3;
	/// <summary>
	/// Indexed by EProductID; 0 means not owned and any other value means owned.
	/// </summary>
	public ushort[] m_i_aryPurcahse;

	/// <summary>
	/// Colour channels kept as 0-255 ints; the Get...ColorRGB methods divide by 255 to build Unity
	/// Colors.
	/// </summary>
	public int m_iHuniBaseColorR;
	public int m_iHuniBaseColorG;
	public int m_iHuniBaseColorB;
	public int m_iHuniRefColorR;
	public int m_iHuniRefColorG;
	public int m_iHuniRefColorB;
	public int m_iHuniAmbiColorR;
	public int m_iHuniAmbiColorG;
	public int m_iHuniAmbiColorB;

	public int m_iDispFriendMax = 2;
	public int m_iFriendMax		= SAVE_FRIEND_MAX;
	/// <summary>
	/// Friend codes; string.Empty marks a free slot for AddFriend and is what RemoveFriend writes
	/// back.
	/// </summary>
	public string[] m_s_aryFriendCode;
	/// <summary>
	/// Each entry is an index into m_s_aryFriendCode, or -1 for an empty display slot.
	/// </summary>
	public short[] m_i_aryDispFriend;

	/// <summary>
	/// m_iActiveRoomNo is the room in use; m_iSaveRoomNo is the room Save writes, which
	/// SetActiveRoomId keeps off ROOM_WHACK_A_MOLE.
	/// </summary>
	private int m_iActiveRoomNo;
	private int m_iSaveRoomNo;
	/// <summary>
	/// First index is ItemDef.ERoomId and second is ItemDef.EId; entries hold ERoomItemFlg bits.
	/// </summary>
	public ushort[,] m_i_aryRoomItem;


	//----------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//----------------------------------------------------
	public SaveData()
	{
		// The arrays are allocated before Load because LoadData writes into them by index rather
		// than creating them.
		m_i_aryShopItem = new ushort[(int)ItemDef.EId.MAX];
		m_i_aryPurcahse = new ushort[(int)EProductID.MAX];
		m_i_aryRoomItem = new ushort[(int)ItemDef.ERoomId.MAX, (int)ItemDef.EId.MAX];
		Load();
	}

	//----------------------------------------------------
	/// <summary>
	/// データ読み込み
	/// </summary>
	//----------------------------------------------------
	public void Load()
	{
		// The current m_iVer is the fallback: 1 on a new object, 3 after an earlier Load such as
		// the reload in Delete, so a wiped store goes through the migration only on the first Load
		// of a new object.
		m_iVer = PlayerPrefs.GetInt( m_kVer, m_iVer );
		LoadData();

		// Pinning the value to 3 after LoadData means the next Save stores 3, and later loads skip
		// the version-1 and version-2 branches.
		m_iVer = 3;	// 3固定
	}
	
	/// <summary>
	/// データ読み込み
	/// </summary>
	private void LoadData()
	{
		// Every read supplies a default, so missing keys, as on a first run or after Delete, give
		// volumes 1.0, score 0, an empty name, state 1, colour 0 and tab 1.
		m_fBGMVolume		= PlayerPrefs.GetFloat( m_KBGM , 1.0f);
		m_fSEVolume			= PlayerPrefs.GetFloat( m_kSE , 1.0f);
		m_iScore			= PlayerPrefs.GetInt( m_kScore , 0 );
		m_HuniName			= PlayerPrefs.GetString( m_kHuniName , string.Empty );
		m_iHuniState		= PlayerPrefs.GetInt( m_kHuniState , 1 );
		m_iHuniColor		= PlayerPrefs.GetInt( m_kHuniColor , 0 );
		m_iActiveTab		= PlayerPrefs.GetInt( m_kActiveTab , 1 );

		// Reads each item's flag word from its "Item" key; a missing key gives 0, meaning no
		// flags.
		for( int i = 0; i < (int)ItemDef.EId.MAX; i++ )
		{
			m_i_aryShopItem[i]	= (ushort)PlayerPrefs.GetInt( m_kShopSt + i , 0 );
			// For the listed items NEW_ITEM is set on every load, so IsShopNewItem, which returns
			// true only while that bit is clear, reports them as not new.
			switch(( ItemDef.EId )i )
			{
			case ItemDef.EId.SNACK_DAIFUKU:
			case ItemDef.EId.SNACK_BANANA:
			case ItemDef.EId.SNACK_PEACH:
			case ItemDef.EId.TOY_BLOCK_A:
			case ItemDef.EId.TOY_BLOCK_B:
			case ItemDef.EId.TOY_BLOCK_C:
			case ItemDef.EId.TOY_BLOCK_D:
			case ItemDef.EId.TOY_BLOCK_E:
			case ItemDef.EId.TOY_NAME_SEAL:
			case ItemDef.EId.TOY_DHARUMA:
			case ItemDef.EId.TOY_SPOON:
			case ItemDef.EId.TOY_ICE_GLASS:
			case ItemDef.EId.TOY_GOLF:				
				ShopItemEndNew(( ItemDef.EId )i );
				break;
			}
		}

		// These two items default to 1, the BUY bit, instead of 0 when no key exists, so they
		// count as bought on a fresh save, while a stored value is read back unchanged.
		int[] initHaniLover = new int[]{
			(int)ItemDef.EId.ROOM_HANI_LOVER
			, (int)ItemDef.EId.RND		// 自動支給(ハニだけ)
		};

		foreach (int idx in initHaniLover) 
		{
			// This read replaces the value taken in the loop above, so an id listed here and also
			// in the switch would lose the NEW_ITEM bit set there whenever its key is missing.
			m_i_aryShopItem[idx] = (ushort)PlayerPrefs.GetInt(m_kShopSt + idx, 1);
		}

		m_iLaunched			= PlayerPrefs.GetInt(m_kLaunched , 0 );

		// Scale defaults to 3, and every colour channel to 255, so all three colours start as
		// white.
		m_iHuniScale		= PlayerPrefs.GetInt( m_kHuniScale , 3 );

		m_iHuniBaseColorR	= PlayerPrefs.GetInt( m_kHuniBaseColorR , 255 );
		m_iHuniBaseColorG	= PlayerPrefs.GetInt( m_kHuniBaseColorG , 255 );
		m_iHuniBaseColorB	= PlayerPrefs.GetInt( m_kHuniBaseColorB , 255 );

		m_iHuniRefColorR	= PlayerPrefs.GetInt( m_kHuniRefColorR , 255 );
		m_iHuniRefColorG	= PlayerPrefs.GetInt( m_kHuniRefColorG , 255 );
		m_iHuniRefColorB	= PlayerPrefs.GetInt( m_kHuniRefColorB , 255 );

		m_iHuniAmbiColorR	= PlayerPrefs.GetInt( m_kHuniAmbiColorR , 255 );
		m_iHuniAmbiColorG	= PlayerPrefs.GetInt( m_kHuniAmbiColorG , 255 );
		m_iHuniAmbiColorB	= PlayerPrefs.GetInt( m_kHuniAmbiColorB , 255 );

		// FriendMax is read before the friend arrays are created because it sets their length; a
		// stored 0 gives an empty list.
		m_iFriendMax			= PlayerPrefs.GetInt( m_kFriendMax , SAVE_FRIEND_MAX );
		m_iDispFriendMax		= PlayerPrefs.GetInt( m_kDispFriendMax , 2 );

		// Purchase flags default to 0, not owned.
		for( int i = 0; i < (int)EProductID.MAX; i++ )
		{
			m_i_aryPurcahse[i]	= (ushort)PlayerPrefs.GetInt( m_kPurchase + i , 0 );
		}

		// The array is sized from the stored FriendMax; SetFriendMax resizes it with the count.
		m_s_aryFriendCode		=  new string[m_iFriendMax];

		for( int i = 0; i < m_iFriendMax; i++ )
		{
			// A missing code reads as string.Empty, which AddFriend treats as a free slot.
			m_s_aryFriendCode[i]	= PlayerPrefs.GetString( m_kFriendCode + i , string.Empty );
		}

		// The display slots are sized from the stored DispFriendMax, and -1 marks an empty slot.
		// SetDispFriendMax resizes the array with the count.
		m_i_aryDispFriend		=  new short[m_iDispFriendMax];

		for( int i = 0; i < m_iDispFriendMax; i++ )
		{
			m_i_aryDispFriend[i]	= (short)PlayerPrefs.GetInt( m_kDispFriend + i , -1 );
		}

		/* Room */
		m_iActiveRoomNo		= PlayerPrefs.GetInt( m_kActiveRoomNo , (int)ItemDef.ERoomId.ROOM_SHOP );
		// Both start from the stored room, so a Save without any SetActiveRoomId call writes back
		// the same room.
		m_iSaveRoomNo		= m_iActiveRoomNo;

		// Reads every room and item pair, R rooms times N items keys in all, each defaulting to 0,
		// not in use.
		for(int i = 0;i < (int)ItemDef.ERoomId.MAX;++i)
		{
			for(int j = 0;j < (int)ItemDef.EId.MAX;++j)
			{
				m_i_aryRoomItem[i,j] = (ushort)PlayerPrefs.GetInt(m_kRoomItem + i + "_" + j , 0);
			}
		}

		// Only logs; no data is changed for version 1 in this branch.
		if(m_iVer < 2)
		{
			Debug.Log("Version1 Loaded !!!");
		}

		// Saves older than version 3 kept the in-use flag on the shop item itself. Here it is
		// moved to room 0 for every non-room item and then cleared from the shop bits, so the shop
		// value of a non-room item never carries NOW_USE after this load.
		if(m_iVer < 3)
		{
			for(int j = 0;j < (int)ItemDef.EId.MAX; ++j)
			{
				// Room-type items are skipped, so any NOW_USE bit they carry stays in their shop
				// value.
				if(ItemDef.getType((ItemDef.EId)j) == ItemDef.EType.ROOM) continue;
				ushort bitFlg = (ushort)EItemFlg.NOW_USE;
				if((m_i_aryShopItem[j] & bitFlg) != 0)
				{
					// Example: a shop value of 17 (BUY|NOW_USE) becomes 1, and room 0's entry for
					// that item gains bit 1.
					m_i_aryRoomItem[0,j] |= (ushort)ERoomItemFlg.NOW_USE;
					// ~ on a ushort yields an int, hence the cast back to ushort for the mask.
					m_i_aryShopItem[j] &= (ushort)~bitFlg;
				}
			}
		}

		if (Debug.isDebugBuild) { Debug.Log("SaveData Load ! "); }
	}

	//----------------------------------------------------
	/// <summary>
	/// データを保存
	/// </summary>
	//----------------------------------------------------
	public void Save()
	{
		// Writes m_iVer, which is 3 after any Load.
		PlayerPrefs.SetInt( m_kVer , m_iVer ); 
		
		// Fields are written under the same keys LoadData reads, so a field added to one method
		// must be added to the other with the same key.
		PlayerPrefs.SetFloat(	m_KBGM , 	m_fBGMVolume ); 
		PlayerPrefs.SetFloat(	m_kSE , 	m_fSEVolume ); 
		PlayerPrefs.SetInt(		m_kScore ,	m_iScore );
		PlayerPrefs.SetString(	m_kHuniName , m_HuniName);
		PlayerPrefs.SetInt(		m_kHuniState ,  m_iHuniState);
		PlayerPrefs.SetInt(		m_kHuniColor , m_iHuniColor);
		PlayerPrefs.SetInt(		m_kActiveTab ,m_iActiveTab);

		for( int i = 0; i < (int)ItemDef.EId.MAX; i++ )
		{
			PlayerPrefs.SetInt( m_kShopSt + i , (int)m_i_aryShopItem[i] );
		}

		PlayerPrefs.SetInt( m_kLaunched , m_iLaunched );

		PlayerPrefs.SetInt( m_kHuniScale , m_iHuniScale);

		PlayerPrefs.SetInt( m_kHuniBaseColorR , m_iHuniBaseColorR);
		PlayerPrefs.SetInt( m_kHuniBaseColorG , m_iHuniBaseColorG);
		PlayerPrefs.SetInt( m_kHuniBaseColorB , m_iHuniBaseColorB);

		PlayerPrefs.SetInt( m_kHuniRefColorR , m_iHuniRefColorR);
		PlayerPrefs.SetInt( m_kHuniRefColorG , m_iHuniRefColorG);
		PlayerPrefs.SetInt( m_kHuniRefColorB , m_iHuniRefColorB);

		PlayerPrefs.SetInt( m_kHuniAmbiColorR , m_iHuniAmbiColorR);
		PlayerPrefs.SetInt( m_kHuniAmbiColorG , m_iHuniAmbiColorG);
		PlayerPrefs.SetInt( m_kHuniAmbiColorB , m_iHuniAmbiColorB);

		PlayerPrefs.SetInt( m_kFriendMax ,	m_iFriendMax );
		PlayerPrefs.SetInt( m_kDispFriendMax  , m_iDispFriendMax );

		for( int i = 0; i < (int)EProductID.MAX; i++ )
		{
			PlayerPrefs.SetInt( m_kPurchase + i , (int)m_i_aryPurcahse[i] );
		}

		// Only the first m_iFriendMax codes are written; keys for higher indices left by an
		// earlier larger count stay in PlayerPrefs but Load does not read them.
		for( int i = 0; i < m_iFriendMax; i++ )
		{
			PlayerPrefs.SetString( m_kFriendCode + i , m_s_aryFriendCode[i] );
		}

		for( int i = 0; i < m_iDispFriendMax; i++ )
		{
			PlayerPrefs.SetInt( m_kDispFriend + i , (int)m_i_aryDispFriend[i] );
		}

		/* room*/
		PlayerPrefs.SetInt( m_kActiveRoomNo , m_iSaveRoomNo );

		// The room stored just before this loop is m_iSaveRoomNo, so while ROOM_WHACK_A_MOLE is
		// active the next Load starts in the last other room; the loop then writes every room and
		// item flag word.
		for(int i = 0;i < (int)ItemDef.ERoomId.MAX;++i)
		{
			for(int j = 0;j < (int)ItemDef.EId.MAX;++j)
			{
				PlayerPrefs.SetInt(m_kRoomItem + i + "_" + j , (int)m_i_aryRoomItem[i,j]);
			}
		}

		// Flushes the values set above to disk instead of leaving them pending until Unity writes
		// PlayerPrefs itself.
		PlayerPrefs.Save();

		if (Debug.isDebugBuild) { Debug.Log("SaveData Save ! "); }
	}

	//----------------------------------------------------
	/// <summary>
	/// データを削除
	/// </summary>
	//----------------------------------------------------
	public void Delete()
	{
		saveDataDelete();
	}

	//----------------------------------------------------
	/// <summary>
	/// BGM ボリューム設定
	/// </summary>
	/// <param name="vol">ボリューム(0.0f〜1.0f)</param>
	//----------------------------------------------------
	public void SetBGMVolume(float vol)
	{
		// Clamped to 0.0-1.0, e.g. 1.3 is stored as 1.0 and -0.2 as 0.0.
		m_fBGMVolume = vol;
		
		if( m_fBGMVolume > 1.0f )
		{
			m_fBGMVolume = 1.0f;
		}
		else
		if( m_fBGMVolume < 0.0f )
		{
			m_fBGMVolume = 0.0f;
		}
	}

	//----------------------------------------------------
	/// <summary>
	/// BGM ボリューム取得
	/// </summary>
	/// <returns>
	/// ボリューム(0.0f〜1.0f)
	/// </returns>
	//----------------------------------------------------
	public float GetBGMVolume()
	{
		return m_fBGMVolume;
	}

	//----------------------------------------------------
	/// <summary>
	/// Se ボリューム設定
	/// </summary>
	/// <param name="vol">ボリューム(0.0f〜1.0f)</param>
	//----------------------------------------------------
	public void SetSEVolume(float vol)
	{
		// Same clamping as SetBGMVolume.
		m_fSEVolume = vol;
		
		if( m_fSEVolume > 1.0f )
		{
			m_fSEVolume = 1.0f;
		}
		else
		if( m_fSEVolume < 0.0f )
		{
			m_fSEVolume = 0.0f;
		}
	}

	//----------------------------------------------------
	/// <summary>
	/// Se ボリューム取得
	/// </summary>
	/// <returns>
	/// ボリューム(0.0f〜1.0f)
	/// </returns>
	//----------------------------------------------------
	public float GetSEVolume()
	{
		return m_fSEVolume;
	}

	//----------------------------------------------------
	/// <summary>
	/// スコア設定(スコア可能数 0 - 9999)
	/// </summary>
	/// <param name="val">スコア</param>
	//----------------------------------------------------
	public void SetScore( int val )
	{
		// Clamped to 0 through m_kMaxScore: -5 becomes 0 and 12000 becomes 9999.
		m_iScore = val;
		if( m_iScore < 0 )
		{
			m_iScore = 0;
		}
		else
		if( m_iScore > m_kMaxScore )
		{
			m_iScore = m_kMaxScore;
		}
	}

	//----------------------------------------------------
	/// <summary>
	/// スコア取得
	/// </summary>
	/// <returns>
	/// スコア
	/// </returns>
	//----------------------------------------------------

	public int GetScore()
	{
		return m_iScore;
	}

	//----------------------------------------------------
	/// <summary>
	/// ハニー名を設定する
	/// </summary>
	/// <param name="val">ハニー名</param>
	//----------------------------------------------------
	public void SetHuniName( string val )
	{
		// Null and empty names are ignored and the previous name is kept, so this method cannot
		// clear the name.
		if( val == null )
		{
			return;
		}
		if( val == string.Empty )
		{
			return;
		}

		m_HuniName = val;
	}

	//----------------------------------------------------
	/// <summary>
	/// ハニー名
	/// </summary>
	/// <returns>
	/// ハニー名
	/// </returns>
	//----------------------------------------------------
	public string GetHuniName()
	{
		return m_HuniName;
	}

	//----------------------------------------------------
	/// <summary>
	/// ハニー状態設定
	/// </summary>
	/// <param name = "val">ハニー状態</param>
	//----------------------------------------------------
	public void SetHuniState(int val)
	{
		// Stored as given, without any range check.
		m_iHuniState = val;
	}
	//----------------------------------------------------
	/// <summary>
	/// ハニー状態取得
	/// </summary>
	/// <returns>ハニー状態</returns>
	//----------------------------------------------------
	public int GetHuniState()
	{
		return m_iHuniState;
	}
	//----------------------------------------------------
	/// <summary>
	/// ハニーのカラー設定
	/// </summary>
	/// <param name="val">ハニーのカラー</param>
	//----------------------------------------------------
	public void SetHuniColor( int val)
	{
		m_iHuniColor = val;
	}
	//----------------------------------------------------
	/// <summary>
	/// ハニーのカラー取得
	/// </summary>
	/// <returns>ハニーのカラー</returns>
	//----------------------------------------------------
	public int GetHuniColor()
	{
		return m_iHuniColor;
	}
	
	//----------------------------------------------------
	/// <summary>
	/// ベースカラーを設定
	/// </summary>
	//----------------------------------------------------
	public void SetHuniBaseColorRGB( Color color)
	{
		// Each 0-1 channel is scaled and truncated, so r = 0.5 gives 127 and 1.0 gives 255; alpha
		// is not stored, and channels outside 0-1 give ints outside 0-255.
		m_iHuniBaseColorR = (int)(color.r * 255.0f);
		m_iHuniBaseColorG = (int)(color.g * 255.0f);
		m_iHuniBaseColorB = (int)(color.b * 255.0f);
	}
	//----------------------------------------------------
	/// <summary>
	/// ベースカラーを取得
	/// </summary>
	//----------------------------------------------------
	public Color GetHuniBaseColorRGB()
	{
		// Divides by 255 and fixes alpha at 1, so 127 reads back as about 0.498; a set and get
		// round trip can lower a channel by up to one step.
		return new Color(){r = m_iHuniBaseColorR/255.0f,g = m_iHuniBaseColorG/255.0f
			,b = m_iHuniBaseColorB/255.0f,a = 1.0f};
	}
	//----------------------------------------------------
	/// <summary>
	/// 裏カラーを設定
	/// </summary>
	//----------------------------------------------------
	public void SetHuniRefColorRGB( Color color)
	{
		// Same truncating conversion as SetHuniBaseColorRGB.
		m_iHuniRefColorR = (int)(color.r * 255.0f);
		m_iHuniRefColorG = (int)(color.g * 255.0f);
		m_iHuniRefColorB = (int)(color.b * 255.0f);
	}
	//----------------------------------------------------
	/// <summary>
	/// 裏カラーを取得
	/// </summary>
	//----------------------------------------------------
	public Color GetHuniRefColorRGB()
	{
		return new Color(){r = m_iHuniRefColorR/255.0f,g = m_iHuniRefColorG/255.0f,
			b = m_iHuniRefColorB/255.0f,a = 1.0f};
	}
	//----------------------------------------------------
	/// <summary>
	/// 目や口などのカラーを設定
	/// </summary>
	//----------------------------------------------------
	public void SetHuniAmbiColorRGB( Color color)
	{
		// Same truncating conversion as SetHuniBaseColorRGB.
		m_iHuniAmbiColorR = (int)(color.r * 255.0f);
		m_iHuniAmbiColorG = (int)(color.g * 255.0f);
		m_iHuniAmbiColorB = (int)(color.b * 255.0f);
	}
	//----------------------------------------------------
	/// <summary>
	/// 目や口などのカラーを取得
	/// </summary>
	//----------------------------------------------------
	public Color GetHuniAmbiColorRGB()
	{
		return new Color(){r = m_iHuniAmbiColorR/255.0f,g = m_iHuniAmbiColorG/255.0f
			,b = m_iHuniAmbiColorB/255.0f,a = 1.0f};
	}

	//----------------------------------------------------
	/// <summary>
	/// アクティブなタブを設定する
	/// </summary>
	/// <param name="type">商品の種類</param>
	//----------------------------------------------------
	public void SetActiveTab( ItemDef.EType type )
	{
		// Stored as an int so Save can write it with SetInt.
		m_iActiveTab = (int)type;
	}

	//----------------------------------------------------
	/// <summary>
	/// アクティブなタブを取得する
	/// </summary>
	/// <returns>アクティブ商品種類</returns>
	//----------------------------------------------------
	public ItemDef.EType GetActiveTab()
	{
		// Cast back without validation, so any stored int, including the load default 1, becomes
		// an EType value.
		return (ItemDef.EType)m_iActiveTab;
	}

	/////////////////////////////
	// ショップアイテム
	//

	//----------------------------------------------------
	/// <summary>
	/// アイテム購入済みかどうか
	/// </summary>
	/// <param name="id">アイテムID</param>
	/// <returns>true 購入済み</returns>
	//----------------------------------------------------
	public bool IsShopItemBuy( ItemDef.EId id )
	{
		// An out-of-range id returns false instead of throwing.
		if( check( id ) == false )
		{
			return false;
		}

		// Tests only the BUY bit; the item's other flags do not affect the result.
		if(( m_i_aryShopItem[(int)id] & (int)EItemFlg.BUY ) == 0 )
		{
			return false;
		}
		return true;
	}

	//----------------------------------------------------
	/// <summary>
	/// アイテム購入
	/// </summary>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ShopItemBuy( ItemDef.EId id )
	{
		if( check( id ) == false )
		{
			return;
		}

		// OR keeps the item's other flags.
		m_i_aryShopItem[(int)id] |= (ushort)EItemFlg.BUY;
	}

	//----------------------------------------------------
	/// <summary>
	/// アイテム購入フラグをリセット
	/// </summary>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ShopItemBuyReset(ItemDef.EId id )
	{
		if( check( id ) == false )
		{
			return;
		}
		// ~ on a ushort yields an int, hence the cast back; e.g. 3 (BUY|ENTRY) becomes 2.
		ushort flg = (ushort)EItemFlg.BUY;
		
		m_i_aryShopItem[(int)id] &= (ushort)~flg;
	}

	//----------------------------------------------------
	/// <summary>
	/// アイテムの取説聴いたかどうか
	/// </summary>
	/// <param name="id">アイテムID</param>
	/// <returns>true 聴いた済み</returns>
	//----------------------------------------------------
	public bool IsShopItemEntry( ItemDef.EId id )
	{
		if( check( id ) == false )
		{
			return false;
		}

		if(( m_i_aryShopItem[(int)id] & (int)EItemFlg.ENTRY ) == 0 )
		{
			return false;
		}
		return true;
	}

	//----------------------------------------------------
	/// <summary>
	/// アイテム取説聴いた
	/// </summary>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ShopItemEntry(ItemDef.EId id )
	{
		if( check( id ) == false )
		{
			return;
		}

		m_i_aryShopItem[(int)id] |= (ushort)EItemFlg.ENTRY;
	}

	//----------------------------------------------------
	/// <summary>
	/// 新商品フラグ取得
	/// </summary>
	/// <param name="id">アイテムID</param>
	/// <returns>true 新商品フラグ</returns>
	//----------------------------------------------------
	public bool IsShopNewItem( ItemDef.EId id )
	{
		if( check( id ) == false )
		{
			return false;
		}

		// Returns true while the NEW_ITEM bit is clear; once ShopItemEndNew sets it, the item is
		// no longer reported as new.
		if(( m_i_aryShopItem[(int)id] & (int)EItemFlg.NEW_ITEM ) == 0 )
		{
			return true;
		}
		return false;
	}

	//----------------------------------------------------
	/// <summary>
	/// 玩具箱新商品フラグ取得
	/// </summary>
	/// <param name="id">アイテムID</param>
	/// <returns>true 新商品フラグ</returns>
	//----------------------------------------------------
	public bool IsItemBoxNewItem( ItemDef.EId id )
	{
		if( check( id ) == false )
		{
			return false;
		}

		// Same sense as IsShopNewItem: a clear ITEMBOX_NEW_ITEM bit means new in the item box
		// until ItemBoxItemEndNew sets it.
		if(( m_i_aryShopItem[(int)id] & (int)EItemFlg.ITEMBOX_NEW_ITEM ) == 0 )
		{
			return true;
		}
		return false;
	}

	//----------------------------------------------------
	/// <summary>
	/// 玩具(新しいもの)確認設定
	/// </summary>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ItemBoxItemEndNew( ItemDef.EId id)
	{
		if( check( id ) == false )
		{
			return;
		}

		m_i_aryShopItem[(int)id] |= (ushort)EItemFlg.ITEMBOX_NEW_ITEM;
	}


	//----------------------------------------------------
	/// <summary>
	/// 新商品確認設定
	/// </summary>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ShopItemEndNew( ItemDef.EId id)
	{
		if( check( id ) == false )
		{
			return;
		}

		m_i_aryShopItem[(int)id] |= (ushort)EItemFlg.NEW_ITEM;
	}

	/////////////////////////////
	//	部屋のアイテム状態に関する設定
	////
	//----------------------------------------------------
	/// <summary>
	/// アイテムを使用中に設定
	/// </summary>
	/// <param name="roomId">部屋ID</param>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ItemBoxItemUse(ItemDef.ERoomId roomId,ItemDef.EId id)
	{
		// The room and the item are both range-checked, and an invalid one leaves all data
		// unchanged.
		if( checkRoomId( roomId ) == false )
		{
			return;
		}

		if( check( id ) == false )
		{
			return;
		}

		m_i_aryRoomItem[(int)roomId,(int)id] |= (ushort)ERoomItemFlg.NOW_USE;

	}

	//----------------------------------------------------
	/// <summary>
	/// アイテムを使用していないに設定
	/// </summary>
	/// <param name="roomId">部屋ID</param>
	/// <param name="id">アイテムID</param>
	//----------------------------------------------------
	public void ItemBoxItemNoUse(ItemDef.ERoomId roomId,ItemDef.EId id)
	{
		if( checkRoomId( roomId ) == false )
		{
			return;
		}

		if( check( id ) == false )
		{
			return;
		}

		// The enum goes through int and is held as a ushort so ~ can build the mask that clears
		// only that bit.
		ushort flg = (int)ERoomItemFlg.NOW_USE;
		
		m_i_aryRoomItem[(int)roomId,(int)id] &= (ushort)~flg;
	}

	//----------------------------------------------------
	/// <summary>
	/// アイテムが使われているか確認
	/// </summary>
	/// <param name="roomId">部屋ID</param>
	/// <param name="id">アイテムID</param>
	/// <returns>
	/// true　アイテムが設置されている
	/// false アイテムが設置されていない
	/// </returns>
	//----------------------------------------------------
	public bool IsItemBoxItemUse(ItemDef.ERoomId roomId,ItemDef.EId id)
	{
		if( checkRoomId( roomId ) == false )
		{
			return false;
		}

		if( check( id ) == false )
		{
			return false;
		}

		if(( m_i_aryRoomItem[(int)roomId,(int)id] & (int)ERoomItemFlg.NOW_USE ) == 0 )
		{
			return false;
		}
		return true;
	}


	//----------------------------------------------------
	/// <summary>
	/// 玩具の設置数を取得する
	/// </summary>
	/// <param name="roomId">部屋ID</param>
	//----------------------------------------------------
	public int GetUsingToyNum(ItemDef.ERoomId roomId)
	{
		// Counts only TOY-type items whose NOW_USE flag is set in the given room; an out-of-range
		// room gives 0 because IsItemBoxItemUse returns false for it.
		int res = 0;
		for( int i = 0; i < (int)ItemDef.EId.MAX; i++ )
		{
			if(ItemDef.getType((ItemDef.EId)i) == ItemDef.EType.TOY && IsItemBoxItemUse(roomId,(ItemDef.EId)i))
			{
				res++;
			}
		}
		return res;
	}

	//----------------------------------------------------
	/// <summary>
	/// アクティブ部屋IDを取得する
	/// </summary>
	//----------------------------------------------------
	public ItemDef.ERoomId GetActiveRoomId()
	{
		return (ItemDef.ERoomId)m_iActiveRoomNo;
	}

	//----------------------------------------------------
	/// <summary>
	/// アクティブ部屋IDを設定する
	/// </summary>
	/// <param name="roomId">部屋ID</param>
	//----------------------------------------------------
	public void SetActiveRoomId(ItemDef.ERoomId roomId)
	{
		// Out-of-range rooms are ignored, leaving both room numbers as they were.
		if( checkRoomId( roomId ) == false )
		{
			return;
		}

		m_iActiveRoomNo = (int)roomId;

		// Example: with ROOM_SHOP active, SetActiveRoomId(ROOM_WHACK_A_MOLE) changes the active
		// room, but m_iSaveRoomNo stays ROOM_SHOP, and Save writes that.
		if(checkSaveRoomId(roomId))
		{
			m_iSaveRoomNo = (int)roomId;
		}
	}

	/// <summary>
	/// Valid ids run from 0 to ItemDef.EId.MAX - 1, matching the length of m_i_aryShopItem and the
	/// second dimension of m_i_aryRoomItem; each public method taking an item id calls this before
	/// indexing.
	/// </summary>
	private bool check( ItemDef.EId id )
	{
		if(((int)id < 0 )
			||(((int)id) >= (int)ItemDef.EId.MAX ))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Valid rooms run from 0 to ItemDef.ERoomId.MAX - 1, the first dimension of m_i_aryRoomItem.
	/// </summary>
	private bool checkRoomId( ItemDef.ERoomId roomId )
	{
		if(((int)roomId < 0 )
			||(((int)roomId) >= (int)ItemDef.ERoomId.MAX ))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only ROOM_WHACK_A_MOLE is kept from becoming the saved room.
	/// </summary>
	private bool checkSaveRoomId( ItemDef.ERoomId roomId )
	{
		if(roomId == ItemDef.ERoomId.ROOM_WHACK_A_MOLE) return false;
		return true;
	}

	//----------------------------------------------------
	/// <summary>
	/// データを全削除
	/// </summary>
	//----------------------------------------------------
	private void saveDataDelete()
	{
		// DeleteAll removes every PlayerPrefs key of the application, not only those used here;
		// Load then refills the fields with defaults, with m_iVer already 3 as the Ver fallback so
		// the migration is skipped, and storage stays empty until Save.
		PlayerPrefs.DeleteAll();
		Load();
		
		if (Debug.isDebugBuild) { Debug.Log("SaveData Delete ! "); }
	}

	//----------------------------------------------------
	/// <summary>
	/// キー設定
	/// </summary>
	//----------------------------------------------------
	private void SetKey()
	{
		// Writes defaults straight into PlayerPrefs and changes no field other than m_iVer, so the
		// loaded values stay as they are until the next Load.
		m_iVer = 2;
		PlayerPrefs.SetInt( m_kVer , 2 ); 

		PlayerPrefs.SetFloat(	m_KBGM ,	1.0f ); 
		PlayerPrefs.SetFloat(	m_kSE ,		1.0f ); 

		PlayerPrefs.SetInt(		m_kScore ,		0 );				// スコア
		PlayerPrefs.SetString(	m_kHuniName ,	string.Empty);		// ハニー名
		PlayerPrefs.SetInt(		m_kHuniState ,	1);		// ハニー状態
		PlayerPrefs.SetInt(		m_kHuniColor ,	0);		// ハニーカラー

		PlayerPrefs.SetInt(		m_kActiveTab ,	(int)ItemDef.EType.SNACK);	// アクティブタブ

		// Every item is reset to 0, and the line after the loop gives ROOM_HANI_LOVER the BUY bit.
		for( int i = 0; i < (int)ItemDef.EId.MAX; i++ )
		{
			PlayerPrefs.SetInt( m_kShopSt + i , 0 );	// 未購入
																		// 取説未再生
																		// 新アイテム
																		// 未使用
		}

		// ハニラバの初期状態は購入済み
		PlayerPrefs.SetInt( m_kShopSt + (int)ItemDef.EId.ROOM_HANI_LOVER , 1 );

		PlayerPrefs.SetInt( m_kLaunched , 0 );												// 未再生

		PlayerPrefs.SetInt( m_kHuniScale , 3 );					// 大きさ
		PlayerPrefs.SetInt( m_kHuniBaseColorR , 255 );		// ハニーの基本色
		PlayerPrefs.SetInt( m_kHuniBaseColorG , 255 );		// ハニーの基本色
		PlayerPrefs.SetInt( m_kHuniBaseColorB , 255 );		// ハニーの基本色
		PlayerPrefs.SetInt( m_kHuniRefColorR , 255 );			// ハニーの照り返し色
		PlayerPrefs.SetInt( m_kHuniRefColorG , 255 );			// ハニーの照り返し色
		PlayerPrefs.SetInt( m_kHuniRefColorB , 255 );			// ハニーの照り返し色
		PlayerPrefs.SetInt( m_kHuniAmbiColorR , 255 );		// ハニーの目や口の色
		PlayerPrefs.SetInt( m_kHuniAmbiColorG , 255 );		// ハニーの目や口の色
		PlayerPrefs.SetInt( m_kHuniAmbiColorB , 255 );		// ハニーの目や口の色
		PlayerPrefs.SetInt( m_kFriendMax , SAVE_FRIEND_MAX );								// フレンド最大数
		PlayerPrefs.GetInt( m_kDispFriendMax  , 2 );					// 表示フレンド最大

		// Purchase, friend-code and display-slot keys are written only when missing, so owned
		// products and existing friend codes survive.
		for( int i = 0; i < (int)EProductID.MAX; i++ )
		{
			if(!PlayerPrefs.HasKey(m_kPurchase + i))
			{
				PlayerPrefs.SetInt( m_kPurchase + i , 0 );								// 購入確認
			}
		}

		// The loop counts come from the in-memory fields, not from the values written above.
		for( int i = 0; i < m_iFriendMax; i++ )
		{
			if(!PlayerPrefs.HasKey(m_kFriendCode + i))
			{
				PlayerPrefs.SetString( m_kFriendCode + i , string.Empty );				// 未使用
			}
		}

		for( int i = 0; i < m_iDispFriendMax; i++ )
		{
			if(!PlayerPrefs.HasKey(m_kDispFriend + i))
			{
				PlayerPrefs.SetInt( m_kDispFriend + i , -1 );							// 未使用
			}
		}

		PlayerPrefs.Save();
	}

	//----------------------------------------------------
	/// <summary>
	/// Version取得
	/// </summary>
	//----------------------------------------------------
	public int GetVersion()
	{
		return m_iVer;
	}

	//----------------------------------------------------
	/// <summary>
	/// 起動済み判定設定/判定
	/// @param val		1:起動済み/0:未起動
	/// @retval	true  未起動
	/// @retval false 起動済み
	/// </summary>
	//----------------------------------------------------
	public bool IsLaunch()
	{
		// Returns true while the stored value is 0, which is also the load default when the key is
		// missing.
		if (m_iLaunched == 0) {
			return true;
		}
		return false;
	}
	
	public void SetLaunch( int val)
	{
		// Any value other than 0 makes IsLaunch return false.
		m_iLaunched = val;
	}

	/////////////////////////////
	// 課金アイテム
	//
	
	//----------------------------------------------------
	/// <summary>
	/// チェック
	/// </summary>
	//----------------------------------------------------
	private bool checkPurcahse(EProductID id)
	{
		if(((int)id < 0 )
			||(((int)id) >= (int)EProductID.MAX ))
		{
			return false;
		}
		return true;
	}

	//----------------------------------------------------
	/// <summary>
	/// 課金アイテムを持っているかの返答
	/// </summary>
	//----------------------------------------------------
	public bool IsPurchaseItemBuy(EProductID id)
	{
		if( checkPurcahse( id ) == false )
		{
			return false;
		}

		// Any nonzero value counts as owned.
		return m_i_aryPurcahse[(int)id] != 0;
	}

	//----------------------------------------------------
	/// <summary>
	/// 課金アイテムの購入設定
	/// </summary>
	//----------------------------------------------------
	public void PurchaseItemBuy(EProductID id)
	{
		if( checkPurcahse( id ) == false )
		{
			return;
		}

		m_i_aryPurcahse[(int)id] = 1;	// 持っている
	}



	/////////////////////////////
	// ハニサイズ
	//

	//----------------------------------------------------
	/// <summary>
	/// ハニーの大きさを設定
	/// </summary>
	//----------------------------------------------------
	public void SetHuniScale(int val)
	{
		m_iHuniScale = val;
	}

	//----------------------------------------------------
	/// <summary>
	/// ハニーの大きさを取得
	/// </summary>
	//----------------------------------------------------
	public int GetHuniScale()
	{
		return m_iHuniScale;
	}

	/////////////////////////////
	// フレンド
	//

	//----------------------------------------------------
	/// <summary>
	/// 表示最大数の取得
	/// </summary>
	//----------------------------------------------------
	public int GetDispFriendMax()
	{
		return m_iDispFriendMax;
	}

	//----------------------------------------------------
	/// <summary>
	/// 表示最大数の設定
	/// </summary>
	//----------------------------------------------------
	public void SetDispFriendMax(int val)
	{
		// Array.Resize keeps existing entries up to the new length; growing fills new slots with
		// -1 (e.g. 2 to 4 sets slots 2 and 3), while shrinking drops the highest slots and the
		// loop does not run, and a negative value makes Array.Resize throw before the count
		// changes.
		Array.Resize( ref m_i_aryDispFriend, val );
		for( int i = m_iDispFriendMax; i < val; i++ )
		{
			m_i_aryDispFriend[i] = -1;
		}
		m_iDispFriendMax = val;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドリスト最大数の取得
	/// </summary>
	//----------------------------------------------------
	public int GetFriendMax()
	{
		return m_iFriendMax;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドリスト最大数の設定
	/// </summary>
	//----------------------------------------------------
	public void SetFriendMax(int val)
	{
		// Same resize rules as SetDispFriendMax, with new slots set to string.Empty so AddFriend
		// sees them as free.
		Array.Resize( ref m_s_aryFriendCode, val );
		for( int i = m_iFriendMax; i < val; i++ )
		{
			m_s_aryFriendCode[i] = string.Empty;
		}
		m_iFriendMax = val;
	}

	//----------------------------------------------------
	/// <summary>
	/// IDが出力最大値を超えていないか判定
	/// </summary>
	//----------------------------------------------------
	private bool checkDispFriend(int id)
	{
		// The bound comes from the count field, which SetDispFriendMax keeps equal to the array
		// length.
		if(0 <= id && id < m_iDispFriendMax)
		{
			return true;
		}
		return false;
	}

	//----------------------------------------------------
	/// <summary>
	/// IDがフレンドリスト最大数を超えていないか判定
	/// </summary>
	//----------------------------------------------------
	private bool checkFriend(int id)
	{
		if(0 <= id && id < m_iFriendMax)
		{
			return true;
		}
		return false;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンド表示(IDはフレンドリストのアドレス)
	/// </summary>
	//----------------------------------------------------
	public void DisplayFriend(int id)
	{
		if(checkFriend(id) == false) return;

		// Puts the friend index into the first -1 slot, and with no free slot nothing changes; an
		// index already shown is not searched for, so calling twice fills two slots.
		for(int i = 0;i < m_iDispFriendMax;++i)
		{
			if(m_i_aryDispFriend[i] == -1)
			{
				m_i_aryDispFriend[i] = (short)id;
				Debug.Log("Display Friend Index " + id);
				break;
			}
		}
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドに登録されている表示全データを取得
	/// </summary>
	//----------------------------------------------------
	public short [] GetDisplayFriendAll()
	{
		// Returns the field itself, so changes a caller makes to the array change what Save
		// writes.
		return m_i_aryDispFriend;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドリストの表示ID取得 返り値はフレンドリストのアドレス。-1は未登録
	/// </summary>
	/// <param name="index">ID</param>
	//----------------------------------------------------
	public int GetDisplayFriend(int index)
	{
		// An out-of-range slot and an empty slot both return -1.
		if(checkDispFriend(index) == false) return -1;

		return m_i_aryDispFriend[index];
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンド表示解除
	/// </summary>
	//----------------------------------------------------
	public void NotDisplayFriend(int id)
	{
		if(checkFriend(id) == false) return;

		// Clears only the first slot holding the index.
		for(int i = 0;i < m_iDispFriendMax;++i)
		{
			if(id == m_i_aryDispFriend[i] )
			{
				m_i_aryDispFriend[i] = -1;
				Debug.Log("NoDisplay Friend Index " + id);
				break;
			}
		}
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドが表示しているか判定
	/// </summary>
	//----------------------------------------------------
	public bool IsFriendDisplay(int id)
	{
		if(checkFriend(id) == false) return false;

		for(int i = 0;i < m_iDispFriendMax;++i)
		{
			if(id == m_i_aryDispFriend[i] )
			{
				return true;
			}
		}
		return false;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドコードを設定
	/// </summary>
	//----------------------------------------------------
	public void SetFriendCode(int index, string str)
	{
		// The array is indexed directly, so index must lie between 0 and GetFriendMax() - 1 or an
		// IndexOutOfRangeException is thrown.
		m_s_aryFriendCode[index] = str;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドリストの文字列を取得
	/// </summary>
	//----------------------------------------------------
	public string GetFriendCode(int index)
	{
		// Same index precondition as SetFriendCode.
		return m_s_aryFriendCode[index];
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドリストか全データを取得
	/// </summary>
	//----------------------------------------------------
	public string [] GetFriendCodeAll()
	{
		// Returns the field itself, as GetDisplayFriendAll does, so caller changes reach Save.
		return m_s_aryFriendCode;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドIDの削除 (IDはフレンドリストのアドレス)
	/// </summary>
	//----------------------------------------------------
	public bool RemoveFriend(int id)
	{
		if(checkFriend(id) == false) return false;

		// An already empty slot returns false without touching the display slots; otherwise the
		// code is cleared and the index is taken off the display.
		if(string.Empty != m_s_aryFriendCode[id])
		{
			m_s_aryFriendCode[id] = string.Empty;
			NotDisplayFriend(id);
			Debug.Log("Remove FriendCode is Success");
			return true;
		}

		Debug.Log("Remove FriendCode is Failed");
		return false;
	}

	//----------------------------------------------------
	/// <summary>
	/// フレンドコード追加 返り値はフレンドリストのアドレス ( -1 は失敗)
	/// </summary>
	//----------------------------------------------------
	public int AddFriend(string code)
	{
		// Fills the first slot holding string.Empty and returns its index, e.g. slots "A", "", "B"
		// put the code at 1; the code is not compared with existing ones, so it can occupy several
		// slots, and a full list returns -1.
		for(int i = 0;i < m_iFriendMax;++i)
		{
			Debug.Log("Add FriendCode is " + m_s_aryFriendCode[i]);
			if(string.Empty == m_s_aryFriendCode[i])
			{
				m_s_aryFriendCode[i] = code;
				Debug.Log("FriendList Index is " + i);
				return i;
			}
		}
		Debug.Log("It is not empty to add FriendCode");
		return -1;
	}

	//----------------------------------------------------
	/// <summary>
	/// ハニーのカラーの値変更
	/// </summary>
	//----------------------------------------------------
	private void SetHuniColorUpdate()
	{
		// Five preset rows, one for each m_iHuniColor value 0-4, each holding nine 0-1 channels in
		// the order base RGB, Ref RGB, Ambi RGB.
		var table = new float[,] 
		{
			// Base	R	G	B			Ref	R	G	B			Ambi  R	G	B
			{ 
				1.0f,	1.0f,	1.0f,		1.0f,	1.0f,	1.0f,		1.0f,	1.0f,	1.0f//標準・ハニーベージュ
			},
			{ 
				254.0f / 255.0f,	183.0f / 255.0f,	199.0f / 255.0f, //標準・ピュアピンク　
				1.0f,				209.0f / 255.0f,	219.0f / 255.0f,
				233.0f / 255.0f,	109.0f / 255.0f,	137.0f / 255.0f
			},
			{ 
				169.0f / 255.0f,	134.0f / 255.0f,	219.0f / 255.0f,	//標準・モカバイオレット
				227.0f / 255.0f,	211.0f / 255.0f,	251.0f / 255.0f,
				145.0f / 255.0f,	 90.0f / 255.0f,	233.0f / 255.0f,
			},
			{ 
				120.0f / 255.0f,	232.0f / 255.0f,	122.0f / 255.0f,	//標準・モスグリーン
				191.0f / 255.0f,	255.0f / 255.0f,	 192.0f / 255.0f,
				 42.0f / 255.0f,	166.0f / 255.0f,	 75.0f / 255.0f,
			},
			{ 
				255.0f / 255.0f,	229.0f / 255.0f,	112.0f / 255.0f,	//標準・セロリイエロー
				255.0f / 255.0f,	237.0f / 255.0f,	155.0f / 255.0f,
				242.0f / 255.0f,	191.0f / 255.0f,	 64.0f / 255.0f,
			},
		};

		// Used directly as the row index, so a value outside 0-4 makes the table access throw
		// IndexOutOfRangeException.
		int huniColorType = m_iHuniColor;
		Debug.Log("Huni Color is " + huniColorType);

		var color0 = new Color(table[huniColorType,0],table[huniColorType,1],table[huniColorType,2]);
		var color1 = new Color(table[huniColorType,3],table[huniColorType,4],table[huniColorType,5]);
		var color2 = new Color(table[huniColorType,6],table[huniColorType,7],table[huniColorType,8]);
		// Channels are scaled back to 0-255 ints by truncation; row 0 gives 255 for all nine
		// fields.
		m_iHuniBaseColorR	= (int)(color0.r * 255);
		m_iHuniBaseColorG	= (int)(color0.g * 255);
		m_iHuniBaseColorB	= (int)(color0.b * 255);
		m_iHuniRefColorR	= (int)(color1.r * 255);
		m_iHuniRefColorG	= (int)(color1.g * 255);
		m_iHuniRefColorB	= (int)(color1.b * 255);
		m_iHuniAmbiColorR	= (int)(color2.r * 255);
		m_iHuniAmbiColorG	= (int)(color2.g * 255);
		m_iHuniAmbiColorB	= (int)(color2.b * 255);
	}
}
