/*
 * Builds one PatAnm for each object in a group of the parsed pattern data and forwards update,
 * draw and user settings to every one of them. SetData parses the data and passes the group number
 * to SetGroupNo. SetGroupNo counts the group's objects, sizes the array to match and starts each
 * child on that object's animation number. Every child shares the same parsed data but keeps its
 * own frame, timer and user status.
 */
using UnityEngine;

//PAT内で定義されているグループを扱うクラス
public class PatAnmGroup : DrawObj
{
	public			PatAnmGroup()
	{
		// -1 means no group has been built yet.
		m_iGroupNo				 = -1;
		// An empty array rather than null lets the forwarding loops run harmlessly before any
		// group is set.
		m_PatAnm				 = new PatAnm[0];
	}
	
	
	
	// == 固有メソッド ==
	//コンポーネントオブジェクト用固有設定
	public	void	SetData(		string		panPath	,string texListPath	,int		iGroupNo	)
	{
		m_PatData					 = PatAnmParser.GetData( panPath,texListPath );
		// If the group number is out of range, no group is built and the previous array stays in
		// place.
		SetGroupNo( iGroupNo );
	}
	
	public	void	SetData(		string		panPath		,string texListPath				)
	{
		SetData( panPath ,texListPath	, 0 );
	}
	
	// === オーバーライドメソッド ===
	public override void Update()
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			// Each child keeps its own timer, and frame waits can be random, so children of one
			// group may drift out of step.
			anm.Update();
		}
	}

	public override void LateUpdate()
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			anm.LateUpdate();
		}
	}
	
	public override void  Draw()
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			anm.Draw();
		}
	}
	
	
	//グループ内のすべてのアニメーションにローテーションを設定
	public			void		SetUserRotation(	 float			 fRotation )
	{
		foreach( PatAnm	 anm in m_PatAnm	)
		{
			anm.SetUserRotation( fRotation );
		}
	}
	
	//グループ内のすべてのアニメーションに移動値を設定
	public			void		SetUserPosition(	 Vector2		 vPos 	 )
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			anm.SetUserPosition(	vPos  );
		}
	}

	//グループ内のすべてのアニメーションに拡大率を設定	
	public			void		SetUserScale(		 Vector2		 vScale	 )
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			anm.SetUserScale(	vScale );
		}
	}

	//グループ内のすべてのアニメーションに色を設定
	public			void		SetUserColor(		 Color		 color	 )
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			anm.SetUserColor(	color );
		}
	}
	
	
	//グループ内のすべてのアニメーションにリピートフラグを設定
	public			void		SetRepeat(			 bool		 bRepeat 	 )
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			anm.SetRepeat(	bRepeat );
		}
	}
	
	//グループ内のすべてのアニメーションを初期化
	public			void		Reset()
	{
		foreach( PatAnm	 anm in m_PatAnm )
		{
			// Restarts each child at its animation's first frame; user values set through the
			// setters are kept.
			anm.Reset();
		}
	}
	
	//グループ番号(PATエディット内でのグループ番号)を指定し、グループ内で使用されているアニメーションを設定
	public			void		SetGroupNo(	 int			 iGroupNo	 )
	{
		// Invalid group numbers are ignored, and the previous animations are kept.
		if( (0 > iGroupNo)||( iGroupNo >=m_PatData.group.Length )	 )
		{
			return;
		}
		
		m_iGroupNo				 = iGroupNo;		//グループ番号を保存しておく
		
		int				iNum	 = 0;				//グループ内で使用している	オブジェクト数の総数を保存する
		
		// This group's entries in groupList start at its usListNo.
		int				iList	 = m_PatData.group[m_iGroupNo].usListNo;
		for( int i = 0 ; i < m_PatData.group[m_iGroupNo].usNumList ; i++ )
		{
			// Counting first sizes the array exactly. For example, two list entries with 3 and 2
			// objects give 5 animations.
			iNum	+= m_PatData.groupList[iList+i].usNumObj;
		}
		
		
		//グループ内で使用するオブジェクトの数を設定
		m_PatAnm				 = new PatAnm[iNum];
		
		int				iCnt	 = 0;				//PatAnmの何番目配列なのかを手しておく変数
		
		//グループに登録されているリストの数、ループする。
		for( int i = 0 ; i < m_PatData.group[m_iGroupNo].usNumList ; i++ )
		{
			//グループに登録されたオブジェクトの数
			for( int j = 0 ; j < ( int )m_PatData.groupList[iList+i].usNumObj ; j++ )
			{
				// Each list entry's objects sit in consecutive groupObj slots from usObjNo.
				// SetData also resets the child's user status.
				m_PatAnm[iCnt]				 = new PatAnm();
				m_PatAnm[iCnt].SetData(	 m_PatData 
										,m_PatData.groupObj[
																( m_PatData.groupList[iList+i].usObjNo + j	)
															].usAnimNo
									);
				iCnt++;
			}
		}
	}
	
	//メンバー
	private		SPatData				m_PatData;			//オブジェクト情報
	private		int						m_iGroupNo;			//PATエディタ内での番号
	private		float					m_fRotation;			//グループ全体のローテーション
	private		Vector2					m_vPos;			//グループ全体のオフセット
	private		Vector2					m_vScale;			//グループ全体の拡大率
	private		Color					m_color;			//グループ全体の色
	private		PatAnm[]				m_PatAnm;			//グループ内のオブジェクト描画オブジェクト
} // class PatAnmGroup
