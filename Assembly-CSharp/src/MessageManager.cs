using System.Text;
using UnityEngine;

/// <summary>
/// MessageManager
/// テキストをロードして
/// 管理するマネージャー
/// </summary>
public class MessageManager
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageManager()
	{
	}

	/// <summary>
	/// Load
	/// メッセージの読み込みリクエストを送る
	/// </summary>
	/// <param name="msgId"> ロードするメッセージのID </param>
	public void Load(EResourceMessage msgId)
	{
		//ロード処理
		if(msgId == EResourceMessage.MAX)
		{
			return;
		}

		// The path was built when the table was initialised, using the language and server setting
		// in effect at that time.
		SResourceMessageData resourceData = ResourceMessagePath.Get(msgId);
		//ロードリクエスト
		//サーバーデータと切り替える
		//ローカルデータの時
		if(SystemManager.IsLoadServerData() == false)
		{
			//ローカルデータの読み込み
			//SystemIOのLoadRequestを使用する
			SystemManager.GetIO().RequestLoad(getResourceId(msgId), resourceData.path, EResourceDataType.LOCAL);
		}
		else
		{
			// With server data the request is of type TEXT, so GetData must read it back with
			// GetText instead of as a TextAsset.
			SystemManager.GetIO().RequestLoad(getResourceId(msgId), resourceData.path, EResourceDataType.TEXT);
		}
	}

	/// <summary>
	/// GetData
	/// メッセージのデータを取得する
	/// </summary>
	/// <param name="msgId"> ロードするメッセージのID </param>
	/// <returns></returns>
	public Message GetData(EResourceMessage msgId)
	{
		if(msgId == EResourceMessage.MAX)
		{
			return null;
		}

		string text;
		//サーバーデータと切り替える
		//ローカルデータの時
		if(SystemManager.IsLoadServerData() == false)
		{
			TextAsset asset = SystemManager.GetIO().GetObj(getResourceId(msgId)) as TextAsset;
			if(asset == null)
			{
				return null;
			}
			text = asset.text;
		}
		else
		{
			text = SystemManager.GetIO().GetText(getResourceId(msgId));
			if(text == null)
			{
				return null;
			}
		}
		return new Message(text);
	}

	/// <summary>
	/// GetSystemData(ローカル用時限処置)
	/// メッセージのデータを取得する
	/// </summary>
	/// <returns></returns>
	public Message GetSystemData()
	{
		string text = string.Empty;
		//SystemManager sys_msgだけメモリに残してローカルでテキストを変えるので
		//直接Loadしています
		SResourceMessageData resourceData = ResourceMessagePath.Get(EResourceMessage.SYSTEM);

		// Read straight from local resources, skipping the request queue and the server switch.
		TextAsset asset = SystemIO.ResourceLoad(resourceData.path) as TextAsset;
		if(asset == null)
		{
			return null;
		}
		text = asset.text;
		return new Message(text);
	}


	/// <summary>
	/// IsLoadDone
	/// メッセージのロードが完了しているかを調べる
	/// </summary>
	/// <param name="msgId"> ロードするメッセージのID </param>
	/// <returns></returns>
	public bool IsLoadDone(EResourceMessage msgId)
	{
		// Builds and splits a full Message just to test whether the data is loaded.
		return (this.GetData(msgId) != null)? true: false;
	}

	/// <summary>
	/// GetValidString
	/// 文字列を有効文字のみの文字列に変換する
	/// </summary>
	/// <param name="str"> 変換する文字列 </param>
	/// <returns> 有効文字のみで作られた文字列 </returns>
	public string GetValidString(string str)
	{
		string convertStr = string.Empty;
		int length =  str.Length;
		for(int i = 0; i < length; ++i)
		{
			// Each character is kept only if it appears in the loaded character list; otherwise
			// the UTF-8 substitute below is added in its place.
			if(s_m_CharList.IndexOf(str[i]) >= 0)
			{
				convertStr += str[i];
			}
			else
			{
				//不正な文字コードに差し替え
				convertStr += System.Text.Encoding.UTF8.GetString(s_m_aInvalidCode);
			}
		}
		return convertStr;
	}

	//追加:タイムスタンプをセットする
	public void	SetTimeStampList(string timeStampList)
	{
		m_aTimeStamp = timeStampList.Split('\n');
	}

	private uint	getResourceId(EResourceMessage msgId)
	{
		return (uint)EResource.MSG | (uint)msgId;
	}
	
	//メンバ
	private string[] m_aTimeStamp;

	//静的メンバ
	private static readonly string s_m_CharList;
	private static readonly byte[] s_m_aInvalidCode = { 0xE2, 0x96, 0xA0 };	//不正な文字コード(記号"■")（UTF-8 3バイト文字）

	//静的コンストラクタ
	static MessageManager()
	{
		// Runs the first time MessageManager is used; a missing character list makes asset null
		// and throws here.
		UnityEngine.TextAsset asset = SystemIO.ResourceLoad(ResourcePath.GetCharListPath()) as UnityEngine.TextAsset;
		s_m_CharList = asset.text;
	}

}
