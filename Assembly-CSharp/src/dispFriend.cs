/// <summary>
/// 友達表示リスト
/// Hands out, one after another, the friends shown in a room: each GetDisplayFriendIndex call
/// gives the friend id (friend list slot) of the next display slot that holds a friend, in the
/// order the room creates the friends' pets and name labels. Index is the next display slot to
/// look at; InitDisplayFriendIndex starts over from the first.
/// </summary>
public class dispFriend
{
	private int m_iIndex;

	public int Index
	{
		get { return m_iIndex; }
		set { m_iIndex = value; }
	}

	public dispFriend()
	{
		m_iIndex = 0;
	}

	/// <summary>
	/// The friend id of the next shown friend, or -1 when no shown friend is left.
	/// </summary>
	public int GetDisplayFriendIndex()
	{
		short[] dispList = SystemManager.GetSaveData().GetDisplayFriendAll();
		for (int i = m_iIndex; i < dispList.Length; ++i)
		{
			int id = dispList[i];
			// Empty display slots and friends no longer in the list get no pet.
			if (id == -1 || Common.GlobalWork.GetFriendListData(id) == null)
			{
				continue;
			}
			m_iIndex = i + 1;
			return id;
		}
		m_iIndex = dispList.Length;
		return -1;
	}

	/// <summary>
	/// 通し番号初期化: the next GetDisplayFriendIndex starts again at the first display slot.
	/// </summary>
	public void InitDisplayFriendIndex()
	{
		m_iIndex = 0;
	}
}
