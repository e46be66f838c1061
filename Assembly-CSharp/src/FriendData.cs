/// <summary>
/// フレンドリストの一件
/// id is the friend's save slot (-1 for a free slot); fdata is the decoded friend code.
/// </summary>
public class FriendData
{
	public int id;
	public friend_code_data fdata;
}
