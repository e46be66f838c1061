/// <summary>
/// フレンドメッセージのラベル
/// </summary>
public static class friendMessage
{
	/// <summary>
	/// Each label's value is its position in the list, so MAX equals the label count (13 here).
	/// Inserting a label anywhere but just before MAX shifts the value of every label after it.
	/// </summary>
	public enum ELabels
	{
		DESC_FRIEND,
		TAB_F,
		BUTTON_00,
		BUTTON_01,
		BUTTON_02,
		BUTTON_03,
		BUTTON_04,
		MSG_00,
		MSG_01,
		MSG_02,
		MSG_03,
		MSG_04,
		MSG_05,
		MAX,
	}
}

/// <summary>
/// ゲーム情報メッセージのラベル
/// </summary>
public static class gameInfoMessage
{
	/// <summary>
	/// Values follow declaration order: INFO_TIPS01..INFO_TIPS14 are 7..20 and MAX is 24.
	/// </summary>
	public enum ELabels
	{
		INFO_SLEEP,
		INFO_SLEEP2,
		INFO_PLUS_1,
		INFO_PLUS_2,
		INFO_ANGRY,
		INFO_START,
		INFO_NAME,
		INFO_TIPS01,
		INFO_TIPS02,
		INFO_TIPS03,
		INFO_TIPS04,
		INFO_TIPS05,
		INFO_TIPS06,
		INFO_TIPS07,
		INFO_TIPS08,
		INFO_TIPS09,
		INFO_TIPS10,
		INFO_TIPS11,
		INFO_TIPS12,
		INFO_TIPS13,
		INFO_TIPS14,
		/// <summary>
		/// INFO_TIPSMAX is a label in its own right with value 21, one past INFO_TIPS14, and more
		/// labels follow it; it is not the enum's count.
		/// </summary>
		INFO_TIPSMAX,
		INFO_PLUS_3,
		INFO_FRIEND_1,
		MAX,
	}
}

/// <summary>
/// アイテム説明メッセージのラベル
/// </summary>
public static class itemDescMessage
{
	/// <summary>
	/// Description labels are mixed with button and sold-out texts in one sequence: BUTTON_BUY is
	/// 22, DESC_SOLDOUT is 24, BUTTON_SOLD_OUT is 35 and MAX is 41.
	/// </summary>
	public enum ELabels
	{
		SNACK_01_DESC,
		SNACK_02_DESC,
		SNACK_03_DESC,
		SNACK_04_DESC,
		SNACK_05_DESC,
		TOY_01_DESC,
		TOY_02_DESC,
		TOY_03_DESC,
		TOY_04_DESC,
		TOY_05_DESC,
		TOY_06_DESC,
		TOY_07_DESC,
		TOY_08_DESC,
		TOY_09_DESC,
		TOY_10_DESC,
		TOY_11_DESC,
		TOY_12_DESC,
		HUNI_01_DESC,
		HUNI_02_DESC,
		HUNI_03_DESC,
		HUNI_04_DESC,
		HUNI_05_DESC,
		BUTTON_BUY,
		BUTTON_USE,
		DESC_SOLDOUT,
		SNACK_06_DESC,
		SNACK_07_DESC,
		SNACK_08_DESC,
		SNACK_09_DESC,
		ROOM_00_DESC,
		ROOM_01_DESC,
		ROOM_02_DESC,
		ROOM_03_DESC,
		ROOM_04_DESC,
		ROOM_05_DESC,
		BUTTON_SOLD_OUT,
		ROOM_06_DESC,
		ROOM_07_DESC,
		ROOM_08_DESC,
		ROOM_09_DESC,
		ROOM_10_DESC,
		MAX,
	}
}

/// <summary>
/// ショップメッセージのラベル
/// </summary>
public static class shopMessage
{
	public enum ELabels
	{
		DESC_SHOP,
		DESC_ITEMUSE,
		TAB_L,
		TAB_CEN,
		TAB_R,
		SNACK_01,
		SNACK_02,
		SNACK_03,
		SNACK_04,
		SNACK_05,
		TOY_01,
		TOY_02,
		TOY_03,
		TOY_04,
		TOY_05,
		TOY_06,
		TOY_07,
		TOY_08,
		TOY_09,
		TOY_10,
		TOY_11,
		TOY_12,
		HUNI_01,
		HUNI_02,
		HUNI_03,
		HUNI_04,
		SNACK_01_PRICE,
		SNACK_02_PRICE,
		SNACK_03_PRICE,
		SNACK_04_PRICE,
		SNACK_05_PRICE,
		TOY_01_PRICE,
		TOY_02_PRICE,
		TOY_03_PRICE,
		TOY_04_PRICE,
		TOY_05_PRICE,
		TOY_06_PRICE,
		TOY_07_PRICE,
		TOY_08_PRICE,
		TOY_09_PRICE,
		TOY_10_PRICE,
		TOY_11_PRICE,
		TOY_12_PRICE,
		HUNI_01_PRICE,
		HUNI_02_PRICE,
		HUNI_03_PRICE,
		HUNI_04_PRICE,
		DESC_ITEM,
		SNACK_06,
		SNACK_07,
		SNACK_08,
		SNACK_09,
		TAB_ROOM,
		ROOM_00,
		ROOM_01,
		ROOM_02,
		ROOM_03,
		ROOM_04,
		ROOM_05,
		/// <summary>
		/// Price labels for rooms begin at ROOM_01; ROOM_00 has a name label but no price label.
		/// </summary>
		ROOM_01_PRICE,
		ROOM_02_PRICE,
		ROOM_03_PRICE,
		ROOM_04_PRICE,
		ROOM_05_PRICE,
		ROOM_06,
		ROOM_07,
		ROOM_08,
		ROOM_09,
		ROOM_10,
		ROOM_06_PRICE,
		ROOM_07_PRICE,
		ROOM_08_PRICE,
		ROOM_09_PRICE,
		ROOM_10_PRICE,
		HUNI_05,
		HUNI_05_PRICE,
		MAX,
	}
}

/// <summary>
/// システムメッセージのラベル
/// </summary>
public static class systemMessage
{
	/// <summary>
	/// TitleHud passes BUTTON_00 and BUTTON_01 to createText as the label texts of its play and
	/// more buttons.
	/// </summary>
	public enum ELabels
	{
		BUTTON_00,
		BUTTON_01,
		BUTTON_02,
		BUTTON_03,
		BUTTON_04,
		BUTTON_05,
		DEFAULT_NAME,
		TWEET_TEXT,
		TWEET_TEXT_ANDROID,
		DIALOG_TITLE,
		BUTTON_06,
		BUTTON_07,
		BUTTON_08,
		BUTTON_09,
		RESTORE_00,
		RESTORE_01,
		DIALOG_TITLE_01,
		BUTTON_10,
		MAX,
	}
}
