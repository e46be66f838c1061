/*
 * Keeps one process-wide friend list and the user's own friend code, and converts a
 * friend_code_data value to and from a Base64 text code. Encoding goes from the struct to
 * marshalled bytes, then to Base64 through StringEncoder, then strips '='. Decoding reads a
 * version from the first two bytes, picks a byte size from it, and marshals that many bytes back
 * into the struct. Friend slots are freed by setting id to -1 and are reused by SetFriendData, so
 * the list length stays fixed while occupancy changes. The file also holds per-slot HuniMem
 * entries and CTimer, a float counter that steps by Time.deltaTime.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using System.Runtime.InteropServices;

namespace Common
{
	public static class GlobalWork
	{
		/// <summary>
		/// Runs before first use of any member, so friendListMax starts at 10 and friendDispMax at
		/// 2. A version of 1 sends SetUserFriendCodeData to the version 1 layout.
		/// </summary>
		static GlobalWork( )
		{
			m_friendList = new List<FriendData>( );
			friendListMax = FRIEND_LIST_MAX;
			friendDispMax = FRIEND_DISP_MAX;
			userFriendCode = new friend_code_data( );
			friend_mem_list_ = new List<huni_script.HuniMem>( );
			m_fcodeVersion = 1;
		}

		static friend_code_data m_userFriendCode;
		public static friend_code_data userFriendCode
		{
			get { return m_userFriendCode; }
			set { m_userFriendCode = value; }
		}

		static int m_friendListMax;
		public static int friendListMax
		{
			get { return m_friendListMax; }
			set { m_friendListMax = value; }
		}

		static int m_friendDispMax;
		public static int friendDispMax
		{
			get { return m_friendDispMax; }
			set { m_friendDispMax = value; }
		}

		static List<FriendData> m_friendList;
		public static List<FriendData> friendList
		{
			get { return m_friendList; }
		}

		static List<huni_script.HuniMem>	friend_mem_list_;

		static short m_fcodeVersion;
		public static short fcodeVersion
		{
			get { return m_fcodeVersion; }
		}

		public static void SetFriendList(List<FriendData> dataList)
		{
			// Stores the caller's list object itself, so the in-place id and fdata changes made
			// later here are visible through the caller's reference.
			m_friendList = dataList;
		}

		public static void SortFriendList()
		{
			// Sorts by id in descending order, so freed slots (id -1) end up last. For example,
			// with friend1.id 3 and friend2.id 7 the comparer returns 4, which puts 7 ahead of 3.
			friendList.Sort((FriendData friend1, FriendData friend2) => {
				return (friend2.id - friend1.id);
			});
		}

		public static string GetFriendCode(friend_code_data data)
		{
			return StructToBase64String(data);
		}

		/// <summary>
		/// An empty code still adds an entry, with id -1, so it becomes a free slot that
		/// SetFriendData can fill later.
		/// </summary>
		public static void SetFriendCodeData(string str, friend_code_data fdata, int index)
		{
			FriendData fd = new FriendData();
			if (string.Empty == str)
			{
				Debug.Log("FriendCode is Null");
				fd.id = -1;
				AddFriendList(fd);
				return;
			}
			// If the code cannot be decoded or is shorter than the expected size, BinaryToStruct
			// throws ArgumentException. IsValidFriendCode is the check that does not throw.
			fdata = Base64StringToStruct(str);
			fd.id = index;
			fd.fdata = fdata;
			AddFriendList(fd);
		}

		public static void AddFriendList(FriendData data)
		{
			friendList.Add(data);
		}

		public static void ClearFriendList()
		{
			friendList.Clear();
		}

		public static void RemoveFriendList(FriendData data)
		{
			friendList.Remove(data);
		}

		/// <summary>
		/// Does not shrink the list. It marks the first entry with a matching id as free (-1) in
		/// place, which works because FriendData entries are objects held by reference.
		/// </summary>
		public static bool RemoveFriendData(int index)
		{
			for (int i = 0; i < friendList.Count; i++)
			{
				if (index == friendList[i].id)
				{
					Debug.Log("FriendList Index " + i);
					Debug.Log("FriendData Id " + index);
					friendList[i].id = -1;
					return true;
				}
			}
			Debug.Log("You cannot Remove data from FriendList");
			return false;
		}

		/// <summary>
		/// Fills the first free slot (id -1) and returns its position, or -1 when none is free. The
		/// list never grows here. For example, ids [5,-1,-1] with index 8 becomes [5,8,-1] and the
		/// call returns 1.
		/// </summary>
		public static int SetFriendData(string code, int index)
		{
			for (int i = 0; i < friendList.Count; i++)
			{
				if (-1 == friendList[i].id)
				{
					friendList[i].id = index;
					friendList[i].fdata = Base64StringToStruct(code);
					Debug.Log("FriendList Index " + i);
					Debug.Log("FriendData Id " + index);
					return i;
				}
			}
			Debug.Log("You cannot Add data to FriendList");
			return -1;
		}

		/// <summary>
		/// Returns the first entry whose id matches, or null. Passing -1 returns the first free
		/// slot.
		/// </summary>
		public static FriendData GetFriendListData(int index)
		{
			FriendData fd = null;
			for (int i = 0; i < friendList.Count; i++)
			{
				if (index == friendList[i].id)
				{
					fd = friendList[i];
					return fd;
				}
			}
			return fd;
		}

		/// <summary>
		/// Returns true when no entry has id -1, which includes an empty list (0 == 0). For
		/// example, 3 entries with one freed give count 2 &lt; 3, so it returns false.
		/// </summary>
		public static bool CheckFriendListMax()
		{
			int count = 0;
			for (int i = 0; i < m_friendList.Count; i++)
			{
				if (-1 == m_friendList[i].id)
				{
					continue;
				}
				count++;
			}
			if (count < m_friendList.Count)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when no entry holds a friend, meaning the list is empty or every id is -1.
		/// </summary>
		public static bool CheckFriendListNull()
		{
			int count = 0;
			for (int i = 0; i < m_friendList.Count; i++)
			{
				if (-1 == m_friendList[i].id)
				{
					continue;
				}
				count++;
			}
			if (count > 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every version value currently falls to the default branch and builds the version 1
		/// layout.
		/// </summary>
		public static void SetUserFriendCodeData()
		{
			switch (m_fcodeVersion)
			{
				default:
				SetUserFriendCodeDataVersion1();
				break;
			}
		}

		private static void SetUserFriendCodeDataVersion1()
		{
			SaveData save = SystemManager.GetSaveData();
			m_userFriendCode.version = m_fcodeVersion;
			m_userFriendCode.name = save.GetHuniName();
			if (string.Empty == m_userFriendCode.name)
			{
				// A user with no saved name gets system message 6 as the name in the code.
				m_userFriendCode.name = SystemManager.GetSystemMessageNo(6);
			}
			m_userFriendCode.scale = (short)save.GetHuniScale();
			Color baseColor = save.GetHuniBaseColorRGB();
			// Turns each 0..1 channel into 0..255 by scaling, adding 0.5 to round, and casting to
			// short. For example, 0.5 becomes 127.5 + 0.5 = 128.
			m_userFriendCode.base_color = m_userFriendCode.RGB32((short)(baseColor.r * 255f + 0.5f), (short)(baseColor.g * 255f + 0.5f), (short)(baseColor.b * 255f + 0.5f));
			Color refColor = save.GetHuniRefColorRGB();
			m_userFriendCode.ref_color = m_userFriendCode.RGB32((short)(refColor.r * 255f + 0.5f), (short)(refColor.g * 255f + 0.5f), (short)(refColor.b * 255f + 0.5f));
			Color ambiColor = save.GetHuniAmbiColorRGB();
			m_userFriendCode.ambi_color = m_userFriendCode.RGB32((short)(ambiColor.r * 255f + 0.5f), (short)(ambiColor.g * 255f + 0.5f), (short)(ambiColor.b * 255f + 0.5f));
		}

		public static string GetUserFriendCode()
		{
			// SetUserFriendCodeData must run first. Otherwise the default friend_code_data from
			// the static constructor is encoded.
			string code = GetFriendCode(m_userFriendCode);
			string codeNoEquals = RemoveFriendCodeEquals(code);
			Debug.Log("UserFriendCode: " + codeNoEquals);
			return codeNoEquals;
		}

		/// <summary>
		/// Reads the first two bytes as a short in the machine's byte order. The loop runs exactly
		/// once because length equals byteLength. Missing bytes or a zero value fall back to version
		/// 1.
		/// </summary>
		private static short GetFriendCodeDataVersion(byte[] data)
		{
			int byteLength = sizeof(short);
			int length = byteLength;
			short version = 1;
			if (null == data || data.Length < length)
			{
				Debug.Log("Friend Code Data Version is " + version);
				return version;
			}
			byte[] getByteData = new byte[length];
			System.Array.Copy(data, 0, getByteData, 0, length);
			for (int i = 0; i + byteLength <= length; i++)
			{
				short code = System.BitConverter.ToInt16(getByteData, i);
				if (0 != code)
				{
					version = code;
					break;
				}
			}
			Debug.Log("Friend Code Data Version is " + version);
			return version;
		}

		private static int GetFriendCodeDataSize(short version)
		{
			int dataStructSize = 0;
			switch (version)
			{
				default:
				// All versions map to 36 bytes, the byte count that decoding and validation
				// expect.
				dataStructSize = FRIEND_CODE_DATA_SIZE;
				break;
			}
			return dataStructSize;
		}

		public static friend_code_data BinaryToStruct(byte[] data, int size)
		{
			if (null == data || size < 0 || data.Length < size)
			{
				throw new System.ArgumentException("Friend code data is too short.", "data");
			}
			int structSize = Marshal.SizeOf(typeof(friend_code_data));
			// Copies size bytes into a zero-filled buffer that is at least as large as the
			// marshalled struct. Any struct bytes past size therefore read as zero. For example,
			// size 36 with a 40-byte struct leaves the last 4 bytes zero.
			int allocSize = System.Math.Max(size, structSize);
			byte[] buffer = new byte[allocSize];
			System.Array.Copy(data, 0, buffer, 0, size);
			System.IntPtr ptr = Marshal.AllocHGlobal(allocSize);
			try
			{
				Marshal.Copy(buffer, 0, ptr, allocSize);
				friend_code_data fcd = (friend_code_data)Marshal.PtrToStructure(ptr, typeof(friend_code_data));
				return fcd;
			}
			finally
			{
				// The unmanaged block is released even when PtrToStructure throws.
				Marshal.FreeHGlobal(ptr);
			}
		}

		public static byte[] StructToBinary(friend_code_data data)
		{
			// The output length is the marshalled size of the struct, not FRIEND_CODE_DATA_SIZE.
			int dataSize = Marshal.SizeOf(typeof(friend_code_data));
			byte[] ret = new byte[dataSize];
			System.IntPtr dataAddr = Marshal.AllocHGlobal(dataSize);
			Marshal.StructureToPtr(data, dataAddr, false);
			Marshal.Copy(dataAddr, ret, 0, dataSize);
			Marshal.FreeHGlobal(dataAddr);
			return ret;
		}

		public static friend_code_data Base64StringToStruct(string code)
		{
			StringEncoder enc = SystemManager.GetStringEncoder();
			byte[] deDataBase64 = enc.Decode(code);
			// When Decode returns null, the version falls back to 1 and BinaryToStruct then throws
			// ArgumentException.
			short version = GetFriendCodeDataVersion(deDataBase64);
			int size = GetFriendCodeDataSize(version);
			friend_code_data fd = BinaryToStruct(deDataBase64, size);
			return fd;
		}

		private static string StructToBase64String(friend_code_data fdata)
		{
			byte[] enDataBi = StructToBinary(fdata);
			StringEncoder enc = SystemManager.GetStringEncoder();
			string enDataBase64 = enc.Encode(enDataBi);
			return RemoveFriendCodeEquals(enDataBase64);
		}

		/// <summary>
		/// Drops every '=' padding character, so "QUJD==" becomes "QUJD".
		/// </summary>
		private static string RemoveFriendCodeEquals(string src_code)
		{
			string res = string.Empty;
			for (int i = 0; i < src_code.Length; i++)
			{
				if ('=' == src_code[i])
				{
					continue;
				}
				res += src_code[i];
			}
			return res;
		}

		public static bool IsValidFriendCode(string str)
		{
			StringEncoder enc = SystemManager.GetStringEncoder();
			byte[] deDataBi = enc.Decode(str);
			if (null == deDataBi)
			{
				return false;
			}
			Debug.Log("Byte data is Valid");
			// The version from the byte prefix only chooses the size. Acceptance below depends on
			// the version field of the decoded struct, and only 1 is accepted.
			short version = GetFriendCodeDataVersion(deDataBi);
			Debug.Log("FriendCodeData Version is " + version);
			int size = GetFriendCodeDataSize(version);
			Debug.Log("Struct Size is " + size);
			if (deDataBi.Length < size)
			{
				Debug.Log("Byte data length is Invalid");
				return false;
			}
			friend_code_data fdata = BinaryToStruct(deDataBi, size);

			bool res = false;
			switch (fdata.version)
			{
				case 1:
				res = IsValidFriendCodeVersion1(fdata);
				break;
				default:
				Debug.Log("Version is Invalid");
				break;
			}
			return res;
		}

		private static bool IsValidFriendCodeVersion1(friend_code_data fdata)
		{
			// Scale must be between 0 and 6 inclusive.
			if (fdata.scale < 0 || 6 < fdata.scale)
				return false;
			Debug.Log("Scale is Valid");

			int length = 0;
			// Names may have up to 6 characters in Japanese and up to 8 in other languages.
			if( ELanguage.JAPANESE == SystemManager.GetLanguage() )	{
				length = NAME_LENGTH;
			} else {
				length = MAX_NAME_LENGTH;
			}
			if (fdata.name.Length > length)
			{
				return false;
			}
			string srcName = fdata.name;
			for (int i = 0; i < fdata.name.Length; i++)
			{
				// A character DrawText cannot render does not reject the code. The name is passed
				// to GetValidString instead.
				if (false == DrawText.HasCharacter(srcName[i]))
				{
					srcName = SystemManager.GetMessageManager().GetValidString(srcName);
					fdata.name = srcName;
					break;
				}
			}
			Debug.Log("Name is Valid");

			Color baseColor = fdata.RGBColor(fdata.base_color);
			Color refColor = fdata.RGBColor(fdata.ref_color);
			Color ambiColor = fdata.RGBColor(fdata.ambi_color);

			// Each channel of each of the three colours must lie within 0..255 inclusive, or the
			// code is rejected.
			if (baseColor.r < 0f || 255f < baseColor.r)
				return false;
			if (baseColor.g < 0f || 255f < baseColor.g)
				return false;
			if (baseColor.b < 0f || 255f < baseColor.b)
				return false;

			if (refColor.r < 0f || 255f < refColor.r)
				return false;
			if (refColor.g < 0f || 255f < refColor.g)
				return false;
			if (refColor.b < 0f || 255f < refColor.b)
				return false;

			if (ambiColor.r < 0f || 255f < ambiColor.r)
				return false;
			if (ambiColor.g < 0f || 255f < ambiColor.g)
				return false;
			if (ambiColor.b < 0f || 255f < ambiColor.b)
				return false;
			Debug.Log("Colors is Valid");

			return true;
		}

		private const int NAME_LENGTH = 6;
		private const int MAX_NAME_LENGTH = 8;
		private const int FRIEND_LIST_MAX = 10;
		private const int FRIEND_DISP_MAX = 2;
		private const int FRIEND_CODE_DATA_SIZE = 36;

		// 友だち用フンイのメモリ.
		public static void InitFriendMemList() {
			// Appends friendListMax entries on every call, and position in the list is the slot
			// number. friendListMax must be final before this runs, or later indexes may fall
			// outside the list.
			for( int mem_id=0; mem_id<friendListMax; mem_id++ ) {

				huni_script.HuniMem mem = new huni_script.HuniMem();
				mem.color_no_ = huni_script_base.HuniColor.Default;
				mem.emotion_ = huni_script.Emotion.Normal;
				mem.active_timer_ = 180.0f;
				mem.sleep_timer_ = 60.0f;

				friend_mem_list_.Add( mem );
			}
		}

		// 友だち用フンイのメモリの設定.
		public static void SetFriendMemList( int mem_id, int emotion, int col, float s_timer, float a_timer ) {

			// The loop acts as a range check. A mem_id outside 0..friendListMax-1 is ignored
			// without any change.
			for( int i=0; i<friendListMax; i++ ) {
				if( mem_id == i ) {
					friend_mem_list_[ i ].color_no_ = (huni_script_base.HuniColor)col;
					friend_mem_list_[ i ].emotion_ = (huni_script.Emotion)emotion;
					friend_mem_list_[ i ].active_timer_ = a_timer;
					friend_mem_list_[ i ].sleep_timer_ = s_timer;

					return;
				}
			}
		}

		// 友だち用フンイのメモリの取得.
		public static huni_script.HuniMem GetFriendMemList( int mem_id ) {
			// Returns null for a mem_id that is out of range.
			huni_script.HuniMem mem = null;
			for( int i=0; i<friendListMax; i++ ) {
				if( mem_id == i ) {
					mem = friend_mem_list_[ mem_id ];
					if (null != mem)
						return mem;
				}
			}

			Debug.Log("FriendMemList is Null");
			return null;
		}
	}
}

/// <summary>
/// 文字コードエンコーダー
/// </summary>
public class StringEncoder
{
	private System.Text.Encoding enc;
	/// <summary>
	/// 文字コードを指定してエンコーダークラスのインスタンスを作成する
	/// </summary>
	/// <param name="encStr">文字コード</param>
	public StringEncoder(string encStr)
	{
		// Encoding.GetEncoding throws for an unknown name. The encoding is used only by
		// Encode(string).
		this.enc = System.Text.Encoding.GetEncoding(encStr);
	}

	/// <summary>
	/// デフォルトの文字コードでエンコーダークラスのインスタンスを作成する
	/// </summary>
	public StringEncoder() : this("UTF-8")
	{
	}

	/// <summary>
	/// 文字列をbase64を使用してエンコードする
	/// </summary>
	/// <param name="str">エンコードする文字列</param>
	/// <returns>エンコードした文字列</returns>
	public string Encode(string str)
	{
		return System.Convert.ToBase64String(this.enc.GetBytes(str));
	}

	/// <summary>
	/// バイナリデータをbase64を使用してエンコードする
	/// </summary>
	/// <param name="b">エンコードするバイナリ</param>
	/// <returns>エンコードした文字列</returns>
	public string Encode(byte[] b)
	{
		return System.Convert.ToBase64String(b);
	}

	/// <summary>
	/// base64でエンコードした文字列をデコードする
	/// </summary>
	/// <param name="str">デコードする文字列</param>
	/// <returns>デコードしたバイナリデータ</returns>
	public byte[] Decode(string str)
	{
		byte[] res = null;
		try
		{
			// Input that is not valid Base64 yields null rather than an exception, and the friend
			// code methods test for that null.
			res = System.Convert.FromBase64String(str);
		}
		catch (System.FormatException)
		{
			Debug.Log("Base 64 string length is not 4 or is not an even multiple of 4.");
		}
		return res;
	}
}

// 秒数を管理するClass.
public class CTimer {

	// public --------------------

	// コンストラクタ.
	public CTimer( float val ) {

		cnt_ = 0;
		val_ = val;
	}

	public CTimer( float val, int cnt ) {

		// A zero value always forces the count to 0, whatever cnt is passed.
		cnt_ = cnt;
		if( val == 0 ) {
			cnt_ = 0;
		}
		val_ = val;
	}

	// 変数代入.
	public static implicit operator CTimer( float val ) {
		
		return new CTimer( val );
	}

	// float型にキャスト.
	public static implicit operator float( CTimer c ) {
		
		// A null CTimer throws NullReferenceException here, as it does in the comparison
		// operators.
		return c.val_;
	}
	
	// 文字列化.
	public override string ToString() {
		
		return val_.ToString();
	}
	
	// ==演算子.
	public static bool operator ==( CTimer c, float val ) {
		
		// Uses exact float equality with no tolerance.
		if( c.val_ == val ) {
			return true;
		}
		return false;
	}

	// !=演算子.
	public static bool operator !=( CTimer c, float val ) {
		
		if( c == val ) {
			return false;
		}
		return true;
	}

	// ==演算子のオーバーライドに合わせた比較.
	public override bool Equals( object obj ) {
		
		if( obj == null ) {	return false;	}

		CTimer	c	= obj as CTimer;
		if( (object)c == null ) {	return false;	}

		// Compares only val_ and ignores cnt_, which matches GetHashCode.
		if( c.val_ == val_ ) {	return true;	}
		return false;
	}

	// == のオーバーライドを行うと.
	// 警告が発生するため対策.
	public override int GetHashCode() {
		
		return val_.GetHashCode();
	}
	
	// <演算子.
	public static bool operator <( CTimer c, float val ) {
		
		if( c.val_ < val ) {
			return true;
		}
		return false;
	}
	
	// >演算子.
	public static bool operator >( CTimer c, float val ) {
		
		if( c.val_ > val ) {
			return true;
		}
		return false;
	}

	// <=演算子は < と == を使って判定.
	public static bool operator <=( CTimer c, float val ) {
		
		if( c < val ) {
			return true;
		}
		if( c == val ) {
			return true;
		}
		return false;
	}

	// >=演算子は > と == を使って判定.
	public static bool operator >=( CTimer c, float val ) {
		
		if( c > val ) {
			return true;
		}
		if( c == val ) {
			return true;
		}
		return false;
	}

	// 自己インクリメント.
	public static CTimer operator ++( CTimer c ) {

		// Builds a copy through the implicit float conversion, so the original object is not
		// changed. A copy of a timer at 0 starts with count 0. A step adds Time.deltaTime rather
		// than 1, so 2.0 with a deltaTime of 0.016 becomes 2.016 and the count rises by 1.
		CTimer res = new CTimer( c, c.GetCnt() );
		res.AddTimer();

		return res;
	}
	
	// 自己デクリメント.
	public static CTimer operator --( CTimer c ) {

		CTimer res = new CTimer( c, c.GetCnt() );
		res.SubTimer();

		return res;
	}

	// ---------- public ----------



	// private ----------

	// タイマーを進める.
	void AddTimer() {

		val_ += Time.deltaTime;
		cnt_++;
	}

	// タイマーを戻す.
	void SubTimer() {

		// The value is clamped at 0. For example, 0.01 minus 0.016 becomes 0. The count is still
		// decremented and can go below zero.
		val_ -= Time.deltaTime;
		if( val_ < 0.0f ) {
			val_ = 0.0f;
		}
		cnt_--;
	}
	
	// 回数を取得.
	public int GetCnt() {
		
		return cnt_;
	}
	
	// メンバ変数.
	float		val_;
	/// <summary>
	/// Net number of ++ steps minus -- steps since construction.
	/// </summary>
	int			cnt_;

	// ---------- private ----------

}
