/// <summary>
/// アイテム定義
/// Item ids, their kinds, the rooms they open and the message/anim numbers the shop and the
/// item window show for them.
/// </summary>
public static class ItemDef
{
	/// <summary>
	/// Item ids. The values are save-data indices ("Item" + id, "RoomItem" + room + "_" + id),
	/// so new ids go before MAX. TOY_BLOCK_A (0) up to EXTRA_BLOCK (25) are the toys, albums and
	/// snacks that a room can hold; the rooms follow.
	/// </summary>
	public enum EId
	{
		TOY_BLOCK_A,		// 0
		TOY_BLOCK_B,		// 1
		TOY_BLOCK_C,		// 2
		TOY_BLOCK_D,		// 3
		TOY_BLOCK_E,		// 4
		TOY_BLOCK_F,		// 5
		TOY_BLOCK_G,		// 6
		TOY_DHARUMA,		// 7
		TOY_SPOON,			// 8
		TOY_ICE_GLASS,		// 9
		TOY_GOLF,			// 10
		TOY_NAME_SEAL,		// 11: はにの名前シール
		TOY_ALBUM_A,		// 12
		TOY_ALBUM_B,		// 13
		TOY_ALBUM_C,		// 14
		TOY_ALBUM_D,		// 15
		TOY_ALBUM_E,		// 16
		TOY_ALBUM_F,		// 17
		SNACK_BANANA,		// 18
		SNACK_DAIFUKU,		// 19
		SNACK_PEACH,		// 20
		SNACK_COOKIES,		// 21
		SNACK_ICE_BAR,		// 22
		SNACK_PETIT_DONUT,	// 23
		SNACK_JUMBO_DONUT,	// 24
		EXTRA_BLOCK,		// 25: end of the room-held items
		ROOM_SALON,			// 26
		ROOM_KINDERGARTEN,	// 27
		ROOM_SPORT,			// 28
		ROOM_REST,			// 29
		ROOM_WORKSHOP,		// 30
		ROOM_GYM,			// 31
		ROOM_MUSIC,			// 32
		ROOM_LIBRARY,		// 33
		ROOM_EVENT,			// 34
		ROOM_WHACK_A_MOLE,	// 35
		ROOM_HANI_LOVER,	// 36: the room a new game starts in (bought from the start)
		RND,				// 37: 自動支給(ハニだけ)
		MAX,				// 38
	}

	/// <summary>
	/// Item kinds. ROOM, TOY and ALBUM are also the tab (row) indices of the shop and the item
	/// window. SNACK is the third tab as well: the tab list draws its third tab as the SNACK tab
	/// and a new save's active tab is SNACK, so both must be tab 2.
	/// </summary>
	public enum EType
	{
		ROOM = 0,
		TOY = 1,
		ALBUM = 2,
		SNACK = ALBUM,
		NONE,				// 3
	}

	/// <summary>
	/// Rooms. The value is the save-data room index; ROOM_SHOP is the room a new game starts in.
	/// </summary>
	public enum ERoomId
	{
		ROOM_SHOP,			// 0: ROOM_HANI_LOVER
		ROOM_SALON,			// 1
		ROOM_KINDERGARTEN,	// 2
		ROOM_SPORT,			// 3
		ROOM_REST,			// 4
		ROOM_WORKSHOP,		// 5
		ROOM_GYM,			// 6
		ROOM_MUSIC,			// 7
		ROOM_LIBRARY,		// 8
		ROOM_EVENT,			// 9
		ROOM_WHACK_A_MOLE,	// 10
		MAX,				// 11
	}

	/// <summary>
	/// Friend tabs. The friend screens have one tab, tab 0: it is created as type 0, drawn with
	/// the friend tab text only for NONE, and opened as FRIEND, so both are 0.
	/// </summary>
	public enum EFriendType
	{
		NONE,
		FRIEND = NONE,
	}

	/// <summary>
	/// Where a toy is put in a room: on the centre line or on a ring around the centre.
	/// </summary>
	public enum EToyPosType
	{
		CENTER,
		RING_RADIUS_1,
		RING_RADIUS_2,
	}

	/// <summary>
	/// How many toys one room may hold at once.
	/// </summary>
	public const int USE_TOY_MAX_COUNT = 5;

	/// <summary>
	/// Anims 0 to 2 of the shop_item layout are the marks (note, sold out, new); the picture of
	/// item id N is anim ANIM_ITEM_TOP + N.
	/// </summary>
	private const int ANIM_ITEM_TOP = 3;

	// The room each ERoomId is, as a room item (ERoomId order).
	private static readonly EId[] s_m_aRoomItem =
	{
		EId.ROOM_HANI_LOVER,
		EId.ROOM_SALON,
		EId.ROOM_KINDERGARTEN,
		EId.ROOM_SPORT,
		EId.ROOM_REST,
		EId.ROOM_WORKSHOP,
		EId.ROOM_GYM,
		EId.ROOM_MUSIC,
		EId.ROOM_LIBRARY,
		EId.ROOM_EVENT,
		EId.ROOM_WHACK_A_MOLE,
	};

	// The scene each ERoomId loads (ERoomId order).
	private static readonly string[] s_m_aSceneName =
	{
		"mainGame",
		"room_salon",
		"room_kindergarten",
		"room_sport",
		"room_rest",
		"room_workshop",
		"room_gym",
		"room_music",
		"room_library",
		"room_event",
		"moguraGame",
	};

	private const int NO_MSG_SHOP = (int)shopMessage.ELabels.MAX;			// no such line: empty text
	private const int NO_MSG_DESC = (int)itemDescMessage.ELabels.MAX;		// no such line: empty text

	// Per item (EId order): shop name, shop price, item description. Each item has its own
	// labels, named after it; the album that is never listed or sold has none.
	private static readonly int[,] s_m_aMsg =
	{
		{ (int)shopMessage.ELabels.TOY_01,	(int)shopMessage.ELabels.TOY_01_PRICE,	(int)itemDescMessage.ELabels.TOY_01_DESC },	// TOY_BLOCK_A
		{ (int)shopMessage.ELabels.TOY_02,	(int)shopMessage.ELabels.TOY_02_PRICE,	(int)itemDescMessage.ELabels.TOY_02_DESC },	// TOY_BLOCK_B
		{ (int)shopMessage.ELabels.TOY_03,	(int)shopMessage.ELabels.TOY_03_PRICE,	(int)itemDescMessage.ELabels.TOY_03_DESC },	// TOY_BLOCK_C
		{ (int)shopMessage.ELabels.TOY_04,	(int)shopMessage.ELabels.TOY_04_PRICE,	(int)itemDescMessage.ELabels.TOY_04_DESC },	// TOY_BLOCK_D
		{ (int)shopMessage.ELabels.TOY_05,	(int)shopMessage.ELabels.TOY_05_PRICE,	(int)itemDescMessage.ELabels.TOY_05_DESC },	// TOY_BLOCK_E
		{ (int)shopMessage.ELabels.TOY_06,	(int)shopMessage.ELabels.TOY_06_PRICE,	(int)itemDescMessage.ELabels.TOY_06_DESC },	// TOY_BLOCK_F
		{ (int)shopMessage.ELabels.TOY_07,	(int)shopMessage.ELabels.TOY_07_PRICE,	(int)itemDescMessage.ELabels.TOY_07_DESC },	// TOY_BLOCK_G
		{ (int)shopMessage.ELabels.TOY_08,	(int)shopMessage.ELabels.TOY_08_PRICE,	(int)itemDescMessage.ELabels.TOY_08_DESC },	// TOY_DHARUMA
		{ (int)shopMessage.ELabels.TOY_09,	(int)shopMessage.ELabels.TOY_09_PRICE,	(int)itemDescMessage.ELabels.TOY_09_DESC },	// TOY_SPOON
		{ (int)shopMessage.ELabels.TOY_10,	(int)shopMessage.ELabels.TOY_10_PRICE,	(int)itemDescMessage.ELabels.TOY_10_DESC },	// TOY_ICE_GLASS
		{ (int)shopMessage.ELabels.TOY_11,	(int)shopMessage.ELabels.TOY_11_PRICE,	(int)itemDescMessage.ELabels.TOY_11_DESC },	// TOY_GOLF
		{ (int)shopMessage.ELabels.TOY_12,	(int)shopMessage.ELabels.TOY_12_PRICE,	(int)itemDescMessage.ELabels.TOY_12_DESC },	// TOY_NAME_SEAL
		{ NO_MSG_SHOP,							NO_MSG_SHOP,							NO_MSG_DESC },									// TOY_ALBUM_A (not sold)
		{ (int)shopMessage.ELabels.HUNI_01,	(int)shopMessage.ELabels.HUNI_01_PRICE,	(int)itemDescMessage.ELabels.HUNI_01_DESC },	// TOY_ALBUM_B
		{ (int)shopMessage.ELabels.HUNI_02,	(int)shopMessage.ELabels.HUNI_02_PRICE,	(int)itemDescMessage.ELabels.HUNI_02_DESC },	// TOY_ALBUM_C
		{ (int)shopMessage.ELabels.HUNI_03,	(int)shopMessage.ELabels.HUNI_03_PRICE,	(int)itemDescMessage.ELabels.HUNI_03_DESC },	// TOY_ALBUM_D
		{ (int)shopMessage.ELabels.HUNI_04,	(int)shopMessage.ELabels.HUNI_04_PRICE,	(int)itemDescMessage.ELabels.HUNI_04_DESC },	// TOY_ALBUM_E
		{ (int)shopMessage.ELabels.HUNI_05,	(int)shopMessage.ELabels.HUNI_05_PRICE,	(int)itemDescMessage.ELabels.HUNI_05_DESC },	// TOY_ALBUM_F
		{ (int)shopMessage.ELabels.SNACK_01,	(int)shopMessage.ELabels.SNACK_01_PRICE,	(int)itemDescMessage.ELabels.SNACK_01_DESC },	// SNACK_BANANA
		{ (int)shopMessage.ELabels.SNACK_02,	(int)shopMessage.ELabels.SNACK_02_PRICE,	(int)itemDescMessage.ELabels.SNACK_02_DESC },	// SNACK_DAIFUKU
		{ (int)shopMessage.ELabels.SNACK_03,	(int)shopMessage.ELabels.SNACK_03_PRICE,	(int)itemDescMessage.ELabels.SNACK_03_DESC },	// SNACK_PEACH
		{ (int)shopMessage.ELabels.SNACK_04,	(int)shopMessage.ELabels.SNACK_04_PRICE,	(int)itemDescMessage.ELabels.SNACK_04_DESC },	// SNACK_COOKIES
		{ (int)shopMessage.ELabels.SNACK_05,	(int)shopMessage.ELabels.SNACK_05_PRICE,	(int)itemDescMessage.ELabels.SNACK_05_DESC },	// SNACK_ICE_BAR
		{ (int)shopMessage.ELabels.SNACK_06,	NO_MSG_SHOP,							(int)itemDescMessage.ELabels.SNACK_06_DESC },	// SNACK_PETIT_DONUT
		{ (int)shopMessage.ELabels.SNACK_07,	NO_MSG_SHOP,							(int)itemDescMessage.ELabels.SNACK_07_DESC },	// SNACK_JUMBO_DONUT
		{ NO_MSG_SHOP,							NO_MSG_SHOP,							NO_MSG_DESC },									// EXTRA_BLOCK
		{ (int)shopMessage.ELabels.ROOM_01,	(int)shopMessage.ELabels.ROOM_01_PRICE,	(int)itemDescMessage.ELabels.ROOM_01_DESC },	// ROOM_SALON
		{ (int)shopMessage.ELabels.ROOM_02,	(int)shopMessage.ELabels.ROOM_02_PRICE,	(int)itemDescMessage.ELabels.ROOM_02_DESC },	// ROOM_KINDERGARTEN
		{ (int)shopMessage.ELabels.ROOM_03,	(int)shopMessage.ELabels.ROOM_03_PRICE,	(int)itemDescMessage.ELabels.ROOM_03_DESC },	// ROOM_SPORT
		{ (int)shopMessage.ELabels.ROOM_04,	(int)shopMessage.ELabels.ROOM_04_PRICE,	(int)itemDescMessage.ELabels.ROOM_04_DESC },	// ROOM_REST
		{ (int)shopMessage.ELabels.ROOM_05,	(int)shopMessage.ELabels.ROOM_05_PRICE,	(int)itemDescMessage.ELabels.ROOM_05_DESC },	// ROOM_WORKSHOP
		{ (int)shopMessage.ELabels.ROOM_06,	(int)shopMessage.ELabels.ROOM_06_PRICE,	(int)itemDescMessage.ELabels.ROOM_06_DESC },	// ROOM_GYM
		{ (int)shopMessage.ELabels.ROOM_07,	(int)shopMessage.ELabels.ROOM_07_PRICE,	(int)itemDescMessage.ELabels.ROOM_07_DESC },	// ROOM_MUSIC
		{ (int)shopMessage.ELabels.ROOM_08,	(int)shopMessage.ELabels.ROOM_08_PRICE,	(int)itemDescMessage.ELabels.ROOM_08_DESC },	// ROOM_LIBRARY
		{ (int)shopMessage.ELabels.ROOM_09,	(int)shopMessage.ELabels.ROOM_09_PRICE,	(int)itemDescMessage.ELabels.ROOM_09_DESC },	// ROOM_EVENT
		{ (int)shopMessage.ELabels.ROOM_10,	(int)shopMessage.ELabels.ROOM_10_PRICE,	(int)itemDescMessage.ELabels.ROOM_10_DESC },	// ROOM_WHACK_A_MOLE
		{ (int)shopMessage.ELabels.ROOM_00,	NO_MSG_SHOP,							(int)itemDescMessage.ELabels.ROOM_00_DESC },	// ROOM_HANI_LOVER
		{ NO_MSG_SHOP,							NO_MSG_SHOP,							NO_MSG_DESC },									// RND
	};

	/// <summary>
	/// Column of the item's row in s_m_aMsg; none for a value that is no item.
	/// </summary>
	private static int getMsg(EId id, int column, int none)
	{
		if (0 <= (int)id && (int)id < (int)EId.MAX)
		{
			return s_m_aMsg[(int)id, column];
		}
		return none;
	}

	/// <summary>
	/// The kind of an item.
	/// </summary>
	public static EType getType(EId id)
	{
		if (id >= EId.TOY_BLOCK_A && id <= EId.TOY_NAME_SEAL)
		{
			return EType.TOY;
		}
		if (id >= EId.TOY_ALBUM_A && id <= EId.TOY_ALBUM_F)
		{
			return EType.ALBUM;
		}
		if (id >= EId.SNACK_BANANA && id <= EId.SNACK_JUMBO_DONUT)
		{
			return EType.SNACK;
		}
		if (id >= EId.ROOM_SALON && id <= EId.ROOM_HANI_LOVER)
		{
			return EType.ROOM;
		}
		return EType.NONE;
	}

	/// <summary>
	/// Where a toy goes in a room: the blocks on the centre line, the other toys on a ring.
	/// </summary>
	public static EToyPosType getToyPosType(EId id)
	{
		switch (id)
		{
		case EId.TOY_DHARUMA:
		case EId.TOY_SPOON:
			return EToyPosType.RING_RADIUS_1;
		case EId.TOY_ICE_GLASS:
		case EId.TOY_GOLF:
			return EToyPosType.RING_RADIUS_2;
		}
		return EToyPosType.CENTER;
	}

	/// <summary>
	/// The scene a room loads; null for a value that is no room.
	/// </summary>
	public static string getSceneName(ERoomId roomId)
	{
		if ((int)roomId < 0 || (int)roomId >= (int)ERoomId.MAX)
		{
			return null;
		}
		return s_m_aSceneName[(int)roomId];
	}

	/// <summary>
	/// True for a room in which toys and blocks cannot be put (the whack-a-mole room shows none).
	/// </summary>
	public static bool isRoomCannotUseItem(ERoomId roomId)
	{
		return roomId == ERoomId.ROOM_WHACK_A_MOLE;
	}

	/// <summary>
	/// True when the item is the room item of that room.
	/// </summary>
	public static bool isRoomIdEqualItemDefId(ERoomId roomId, EId id)
	{
		if (getType(id) != EType.ROOM)
		{
			return false;
		}
		return ConvEIdToERoomId(id) == roomId;
	}

	/// <summary>
	/// The room a room item opens; ERoomId.MAX for an item that is no room.
	/// </summary>
	public static ERoomId ConvEIdToERoomId(EId id)
	{
		for (int i = 0; i < s_m_aRoomItem.Length; ++i)
		{
			if (s_m_aRoomItem[i] == id)
			{
				return (ERoomId)i;
			}
		}
		return ERoomId.MAX;
	}

	/// <summary>
	/// The anim of the item's picture in the shop_item layout.
	/// </summary>
	public static int getAnimID(EId id)
	{
		return ANIM_ITEM_TOP + (int)id;
	}

	/// <summary>
	/// shopMessage line of the item's name.
	/// </summary>
	public static int getItemNameMsgID(EId id)
	{
		return getMsg(id, 0, NO_MSG_SHOP);
	}

	/// <summary>
	/// shopMessage line of the item's price (digits).
	/// </summary>
	public static int getItemPriceMsgID(EId id)
	{
		return getMsg(id, 1, NO_MSG_SHOP);
	}

	/// <summary>
	/// itemDescMessage line of the item's description.
	/// </summary>
	public static int getItemDescriptionMsgID(EId id)
	{
		return getMsg(id, 2, NO_MSG_DESC);
	}
}
