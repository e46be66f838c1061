/// <summary>
/// Message
/// メッセージを扱う
/// </summary>
public class Message
{
	public Message(string text)
	{
		split(text);
	}

	/// <summary>
	/// 指定した行の文章を取得
	/// </summary>
	/// <param name="iNo">取得行番号</param>
	/// <returns></returns>
	public string GetString(int iNo)
	{
		// Only the upper bound is checked; a negative number throws.
		if(iNo >= m_aMsg.Length)
		{
			return string.Empty;
		}
		return m_aMsg[iNo];
	}

	//メッセージを分割する
	private void split(string text)
	{
		//文字列を改行（LF）で分割。
		m_aMsg = text.Split('\n');

		//改行記号(#n)の確認、修正
		for(int i=0; i<m_aMsg.Length; ++i)
		{
			// "#n" inside a line becomes a real line break within that one message.
			m_aMsg[i] = m_aMsg[i].Replace("#n", "\n");
		}
	}
	
	//メンバ
	private string[]	m_aMsg;
}
