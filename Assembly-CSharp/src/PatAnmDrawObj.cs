/*
 * Holds one DrawTexture per sprite of a pattern and forwards per-sprite texture, UV, size, color,
 * blend, flip and matrix settings to them. The list only grows: m_iNum marks how many leading
 * entries are in use. The whole-set operations and Draw stop at m_iNum. An index at or past the
 * list length is ignored by setters, and getters return an empty rect, a zero vector or the
 * identity matrix for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//スプライトアニメーション用の複数テクスチャーのせ描画オブジェクト
public class PatAnmDrawObj
{
	public PatAnmDrawObj()
	{
		m_SpriteList		 = new List<DrawTexture>();
		m_iNum				 = 0;
	}

	//スプライト数の指定、描画オブジェクト数を増やす or 減らす
	public			void		SetNumSprite(		int			 iNum	 )
	{
		// Growing from 3 to 5 adds two new DrawTexture objects. Shrinking to 2 only lowers m_iNum
		// and keeps all five, with their old settings, for later reuse.
		if( iNum > m_iNum )
		{
			for( int i = 0 ; i < ( iNum - m_iNum ); i++ )
			{
				 m_SpriteList.Add( new DrawTexture() );
			}
		}
		m_iNum	 = iNum;
	}
	
	//テクスチャ―設定
	public			void		SetTexture(			int			 iNo
												,Texture		 texture
											)
	{
		// The index is checked only against the list length, so a kept slot past m_iNum still
		// accepts settings; every per-index method below checks the same way.
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetTexture( texture );                
	}
	
	//UV設定
	public			void		SetUV(				int			 iNo
												,Rect			 uv	
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetUV( uv );
	}
	
	//ローテーション設定
	public			void		SetRotation(		int			 iNo
												,float			 fRotation
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetRotation( fRotation );
	}
	
	//色設定
	public			void		SetColor(			int			 iNo
												,Color		 color
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetColor( color );
	}
	
	//全てのスプライトの描画範囲を指定する
	public			void		EnableScissoring(	Rect		 rect	 )
	{
		for( int i = 0 ; i < m_iNum; i++ )
		{
			m_SpriteList[i].EnableScissoring( rect	 );
		}
	}
	
	//全てのスプライトの描画範囲指定を解除する
	public			void		DisableScissoring()
	{
		for( int i = 0 ; i < m_iNum; i++ )
		{
			m_SpriteList[i].DisableScissoring();
		}
	}
	
	//全てのスプライトの表示フラグを設定
	public			void		SetNoDispFlag(		 bool		 bNoDisp )
	{
		for( int i = 0 ; i < m_iNum; i++ )
		{
			m_SpriteList[i].SetNoDispFlag( bNoDisp );
		}
	}
	
	//ブレンド方法を設定
	public			void		SetBlend(			 int		 iNo	 
													,int		 iBlendType
												)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}

		// STANDARD maps to NORMAL and ADD maps to ADD; any other value, MULTIPLY included, takes
		// the default SUB branch.
		ETextureBlendType		blendType;
		switch( iBlendType )
		{
			case (int)EPatSpriteBlendMode.STANDARD:
				blendType	 = ETextureBlendType.NORMAL;
				break;
				
			case (int)EPatSpriteBlendMode.ADD:
				blendType	 = ETextureBlendType.ADD;
				break;
				
			case (int)EPatSpriteBlendMode.MULTIPLY:
			default:
				blendType	 = ETextureBlendType.SUB;
				break;
		}
		
		m_SpriteList[iNo].SetBlend( blendType );
	}
	
	//サイズ設定
	public			void		SetRect(			int			 iNo
												,Rect			 rect	 
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetRect( rect	 );
	}
	
	//表示フラグを設定
	public			void		SetVisibleFlag(		 int		 iNo
												,bool		 bVisible
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetVisibleFlag( bVisible );
	}
	
	//UFリップを設定
	public			void		SetFlipU(			int			 iNo
												,bool		 bFlag
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetFlipU( bFlag );
	}

	//Vフリップを設定
	public			void		SetFlipV(			int			 iNo
												,bool		 bFlag	
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetFlipV( bFlag );
	}
	
	//行列を設定。前回の行列情報は破棄されます。
	public			void		SetMatrix(			int			 iNo
												,Matrix4x4		 matrix	 
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetMatrix( matrix	 );
	}
	
	//指定したスプライト一つだけ表示描画範囲の設定
	public			void		EnableScissoring(	 int		iNo
													,Rect		rect
												)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].EnableScissoring( rect );
	}
	
	//指定したスプライト一つだけ描画範囲解除
	public			void		DisableScissoring(	 int		iNo	 )
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].DisableScissoring();
	}
	
	//指定したスプライト一つだけ表示非表示を切り替える
	public			void		SetNoDispFlag(		int			iNo
													,bool		bNoDisp
											)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return;
		}
		m_SpriteList[iNo].SetNoDispFlag( bNoDisp		);
	}
	
	//矩形情報取得
	public			Rect		GetRect(			 int		 iNo	)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return new Rect();
		}
		return m_SpriteList[iNo].GetRect();
	}
	
	//位置情報だけ取得
	public			Vector2		GetPosition(		 int		 iNo	)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return new Vector2();
		}
		Rect		rect;
		rect		 = m_SpriteList[iNo].GetRect();
		// Only the rect's x and y are returned; its size is dropped.
		return new Vector2( rect.x,rect.y	);
	}
	
	//行列取得
	public			Matrix4x4		GetMatrix(			 int		 iNo	)
	{
		if( iNo >= m_SpriteList.Count )
		{
			return Matrix4x4.identity;
		}
		return m_SpriteList[iNo].GetMatrix();
	}
	
	//描画
	public			void		Draw()
	{
		//スプライトの描画
		for( int i = 0 ; i < m_iNum ; i++ )
		{
			// Only in-use entries are considered, and each one also needs its visible flag.
			if(m_SpriteList[i].GetVisibleFlag())
			{
				  m_SpriteList[i].Draw();
			}
		}
	}
	
	
	
	//メンバー
	private  List<DrawTexture>  m_SpriteList;		 
	/// <summary>
	/// Count of list entries in use; it can be less than m_SpriteList.Count.
	/// </summary>
	private		int				m_iNum;				//使用スプライト数
} // class PatAnmDrawObj
