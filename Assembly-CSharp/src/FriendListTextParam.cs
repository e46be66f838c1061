/*
 * Holds fixed text styles for the friend screens, built once in the constructor as TextParameter
 * arrays that HUDs pick from by index. FriendListHud reads m_TabFriend and m_Button at index 0.
 * Its rows read m_FriendName, and m_ByeButton through a scene object of this type, with the
 * current language as the index argument. Because of that, those two arrays hold one entry per
 * language value in use.
 */
using UnityEngine;
 
public class FriendListTextParam : HudParameter
{
	public FriendListTextParam()
	{
		// テキスト
		m_Text = new TextParameter[]
		{
			new TextParameter( new Color(0.0f,0.0f,0.0f), 0.8f, 1.0f, TextAnchor.MiddleCenter ),
		};
		
		m_FirendCode = new TextParameter[]
		{
			new TextParameter( new Color(1.0f,1.0f,1.0f), 0.58f, 1.0f, TextAnchor.MiddleCenter ),
		};

		// インプットフィールド
		m_InputBox = new TextParameter[]
		{
			new TextParameter( new Color(0.5f,0.5f,0.5f), 0.8f, 1.0f, TextAnchor.MiddleCenter ),
			new TextParameter( new Color(0.0f,0.0f,0.0f), 0.5f, 1.0f, TextAnchor.MiddleLeft ),
			new TextParameter( new Color(1.0f,0.0f,0.0f), 0.8f, 1.0f, TextAnchor.MiddleCenter ),
		};
		
		// フレンド-タブ
		m_TabFriend = new TextParameter[]
		{
			new TextParameter( new Color( 150.0f / 255.0f, 18.0f / 255.0f, 34.0f / 255.0f, 1.0f ), 1.5f, 1.5f, TextAnchor.MiddleCenter ),
		};


		// フレンド-名前
		m_FriendName = new TextParameter[]
		{
			// テキスト１
			new TextParameter( new Color(0.0f,0.0f,0.0f), 1.2f, 1.5f, TextAnchor.MiddleCenter ),

			// テキスト２
			new TextParameter( new Color(0.0f,0.0f,0.0f), 0.8f, 1.3f, TextAnchor.MiddleCenter ),
			
		};

		// フレンド-説明
		m_FriendDescription = new TextParameter[]
		{
			new TextParameter( new Color( 0.0f, 0.0f, 0.0f ), 1.5f, 1.5f, TextAnchor.MiddleCenter, 5.0f ),
		};


		//-------------------------------------------------------------

		// ボタン
		m_Button = new TextParameter[]
		{
			new TextParameter( new Color(1.0f,1.0f,1.0f), 1.5f, 1.5f, TextAnchor.MiddleCenter ),
			new TextParameter( new Color(1.0f,1.0f,1.0f), 0.8f, 1.0f, TextAnchor.MiddleCenter ),
			new TextParameter( new Color(1.0f,1.0f,1.0f), 1.2f, 1.2f, TextAnchor.MiddleCenter ),
		};
		// Two entries for the two language indices; the first uses size 0.8, the second 0.7.
		m_ByeButton = new TextParameter[]
		{
            new TextParameter( new Color( 1.0f, 1.0f, 1.0f ) , 0.8f, 1.0f, TextAnchor.MiddleCenter ), //英語対応により追加			
            new TextParameter( new Color( 1.0f, 1.0f, 1.0f ), 0.7f, 1.0f, TextAnchor.MiddleCenter ),
		};
	}
	
	// テキスト
	public TextParameter[]		m_Text;
	// フレンドコード
	public TextParameter[]		m_FirendCode;
	// フレンドコード入力欄
	public TextParameter[]		m_InputBox	;

	// フレンド-タブ
	public TextParameter[]		m_TabFriend		;

	// フレンド-名前
	public TextParameter[]		m_FriendName;
	
	// フレンド-説明
	public TextParameter[]		m_FriendDescription;

	// ボタン
	public TextParameter[]		m_Button;

	// 友達リストのボタン
	public TextParameter[] m_ByeButton;
}
