/*
 * Plays a keyframed sprite animation held in SPatData. Update counts the current frame's wait down
 * and steps frames through setNextFrame. LateUpdate then, through setSpriteStatus, interpolates
 * toward the next frame, combines animated and user status and writes per-sprite matrices into a
 * PatAnmDrawObj, which Draw renders. m_bUpdate links the two halves: setters, Reset and each
 * unstopped Update raise it, and setSpriteStatus clears it. SetData must run first, since it loads
 * the data and sets the speed to 1.
 */
using UnityEngine;
using System;

public class PatAnm : DrawObj
{
	// === 固有のメソッド（自分で好きに決めてOK） ===
	
	public	 PatAnm()
	{
		// m_fFrameRate holds seconds per frame. A target of 30 gives about 0.033, and a zero or
		// negative target falls back to 1/60.
		if ( 0 < UnityEngine.Application.targetFrameRate )
		{
				m_fFrameRate	= 1.0f / ( float ) UnityEngine.Application.targetFrameRate;
		}
		else
		{
				m_fFrameRate	= 1/60f;
		}
		
		m_bRepeat = false;
		m_bStop   = false;
		m_fTime   = 0.0f;
		
		m_DrawObj = new PatAnmDrawObj();
	}
	

	//PatAnm外部で設定するステータスを設定しているかどうか
	private bool			m_bUpdate		= true;


	
	/// <summary>
	/// Keeps both user and animated status, unlike SetAnimNo. An out-of-range number is ignored,
	/// and registerSprite loads the textures of the new first frame.
	/// </summary>
	public			void	ChangeAnimNo(	 int		iNo	)
	{
		if(	(0>iNo) || (iNo>=m_PatData.anim.Length)	)
		{
			return;
		}                		
		m_iAnimNo	 = iNo;
		Reset();

		registerSprite();
	}
	
	public			void	SetUserRotation(	 float			fRotation	)
	{
		// An unchanged value returns without raising m_bUpdate, so a stopped animation is not
		// recomputed for nothing; every setter below works the same way.
		if (	m_UserStatus.fRotation.Equals( fRotation )		)
		{
			return;
		}
		m_UserStatus.fRotation	 = fRotation;
		m_bUpdate				 = true;
	}
	
	public			void	SetUserPosition(	 Vector2		vPos 	)
	{
		if( m_UserStatus.vPos.Equals( vPos )	)
		{
			return;
		}

		m_UserStatus.vPos		 = vPos;
		m_bUpdate				 = true;
	}
	
	public			void	SetUserScale(		 Vector2		vScale	)
	{
		if( m_UserStatus.vScale.Equals( vScale )	)
		{
			return;
		}

		m_UserStatus.vScale		 = vScale;
		m_bUpdate				 = true;
	}
	
	public			void	SetUserOffset(		 Vector2		vOffset	)
	{
		if( m_UserStatus.vOffset.Equals( vOffset )	)
		{
			return;
		}

		m_UserStatus.vOffset	 = vOffset;
		m_bUpdate				 = true;
	}
	
	
	public			void	SetUserColor(		 Color		 color	 )
	{
		if( m_UserStatus.color.Equals( color )		)
		{
			return;
		}

		m_UserStatus.color		 = color;
		m_bUpdate				 = true;
	}
	
	//指定範囲のみを描画する
	public			void	SetScissoring(		 Rect		 rect	 )
	{
		m_DrawObj.EnableScissoring( rect );
	}
	
	//指定範囲のみを描画する
	public			void	ClrScissoring()
	{
		m_DrawObj.DisableScissoring();
	}
	
	public			float	GetUserRotation()
	{	
		return m_UserStatus.fRotation;
	}
	
	public			Vector2	GetUserPosition()
	{
		return m_UserStatus.vPos;                 
	}
	
	public			Vector2	GetUserScale()
	{
		return m_UserStatus.vScale;
	}
	
	public			Vector2	GetUserOffset()
	{
		return m_UserStatus.vOffset;
	}
	
	public			Color	GetUserColor()
	{                        
		return m_UserStatus.color;
	}
	
	public			void	SetRepeat(			 bool		 bRepeat 	 )
	{
		m_bRepeat	 = bRepeat;
	}
	
	// --- スプライト情報取得 ---
	
	//1つのスプライトのみ表示フラグを切り替える
	public			void	SetSpriteVisibleFlag( 	 int			 iNo
													,bool			 bVisible
												)
	{
		m_DrawObj.SetVisibleFlag( iNo , bVisible );
	}
	
	//1つのスプライトのみ描画範囲を制限する
	public			void	SetSpriteScissoring( int			 iNo
												,Rect			 rect	 
											 )   
	{
		m_DrawObj.EnableScissoring( iNo , rect	 );
	}
	
	//1つのスプライトのみ描画範囲を制限を解除する
	public			void	ClrSpriteScissoring( int		 iNo )
	{
		m_DrawObj.DisableScissoring( iNo );
	}
	
	//スプライトの矩形情報取得(位置と大きさ)
	public			Rect	GetSpriteRect(		 int		 iNo )
	{	            
		return m_DrawObj.GetRect( iNo );
	}
	
	//スプライトの位置だけ取得
	public			Vector2	GetSpritePosition(	 int		 iNo )
	{
		return m_DrawObj.GetPosition( iNo );
	}
	
	//スプライトの行列を取得
	public			Matrix4x4	GetSpriteMatrix(	 int			iNo	)
	{
		return m_DrawObj.GetMatrix( iNo );
	}
	
	public			Vector2		GetScale() 
	{
		return m_PatAnmStatus.vScale; 
	}
	
	public			Color		GetColor()
	{
		return m_PatAnmStatus.color;
	}
	
	public			float		GetRotation()
	{
		return m_PatAnmStatus.fRotation;
	}

	// === アニメーションの状態を操作 ===

	//アニメーションの一時停止
	public			void		Stop(				 bool		 bFlag	 )
	{
		// While this is true, Update returns at once, so time and frame freeze and only the
		// setters or Reset mark the sprites for recompute.
		m_bStop	 = bFlag;
	}
	
	//アニメーションが止まっているか
	public			bool		IsStop(	 )
	{
		return m_bStop;
	}
	
	//アニメーションの表示非表示を切り替える
	public			void		SetAllNoDispFlag(	 bool		 bNoDisp	 )
	{
		m_DrawObj.SetNoDispFlag ( bNoDisp );
	}

	
	//スプライトの表示非表示を切り替える
	public			void		SetNoDispFlag(	int		iNo	,bool	bNoDisp	)
	{
		m_DrawObj.SetNoDispFlag( iNo , bNoDisp	 );
	}
	
	//アニメーションの状態リセット
	public			void		Reset()
	{
		// Restarts at the animation's first frame with a fresh wait. m_fTime starts full, so the
		// interpolation fraction is 0, and a stop at the last frame is cleared.
		m_iFrame = m_PatData.anim[m_iAnimNo].usFrameNo;
		m_fWait	 = getFrameWait( m_PatData.frame[m_iFrame] );
		m_fTime	 = m_fWait;
		m_bStop	 = false;
		m_bUpdate= true;
	}

	//スプライト情報をDrawObjDrawTextureに登録
	private			void		registerSprite()
	{
		// Textures and UVs are set only here, from the frame current at the call. Frame steps in
		// Update never call this, while size, color, flip and matrix are refreshed in
		// setSpriteStatus.
		SPatDataPattern		pattern	 = m_PatData.pattern[m_PatData.frame[m_iFrame].usPatternNo];
		m_DrawObj.SetNumSprite( pattern.usNumSprite );
	
	
		SPatDataSprite		sprite;
		for( int i = 0 ; i < pattern.usNumSprite ; i++ )
		{
			 // A pattern's sprites are contiguous from usSpriteNo. Each UV value is scaled by its
			 // texture's rate, e.g. 64 with a rate of 0.5 gives 32.
			 sprite					 = m_PatData.sprite[pattern.usSpriteNo+i];
			 m_DrawObj.SetTexture( i , m_PatData.textureList[sprite.usTexNo].texture );
			 float rateW		 = m_PatData.textureList[sprite.usTexNo].fRateW;
			 float rateH		 = m_PatData.textureList[sprite.usTexNo].fRateH;
			 m_DrawObj.SetUV(		 i , new Rect(
													 sprite.vUV.x*rateW
													,sprite.vUV.y*rateH
													,sprite.vSize.x*rateW
													,sprite.vSize.y*rateH
												)
			 );
		}
	}

	//何フレームなのか取得
	private			float		getFrameWait(		 SPatDataFrame		frame		)
	{
		int				wait;
		wait		 = 0;
		// Random.Range with ints excludes its upper bound, so the wait is usWaitMin to usWaitMax −
		// 1 frames: min 2 and max 5 give 2, 3 or 4, and 4 frames at 1/60 is about 0.067 s. When
		// max is not above min, the wait is exactly usWaitMin.
		if( frame.usWaitMax > frame.usWaitMin )
		{
				
			wait	 = UnityEngine.Random.Range(
													 0
													,frame.usWaitMax - frame.usWaitMin
												);
		}
		return ( ( ( float ) frame.usWaitMin + ( float ) wait ) * m_fFrameRate	 );
	}

	//次のフレームへ移動
	private			void		setNextFrame()
	{
		//此方でアニメーション番号を変更する
		if( m_iAnimNo != m_PatData.frame[m_iFrame].usNextAnim )
		{
				// A frame that names another animation jumps to that animation's first frame and
				// skips the end-of-animation check below.
				m_iAnimNo	 = m_PatData.frame[m_iFrame].usNextAnim;
				m_iFrame	 = m_PatData.anim[m_iAnimNo].usFrameNo;
				return;
		}
		//今のフレーム番号を保存
		int				preFrame;
		// usNextFrame counts from the animation's first frame. With the animation starting at 10,
		// frame 12 with usNextFrame 3 moves to 13. usNextFrame 0 gives 10, which is not past 12,
		// so playback loops to 10 when repeat or the loop flag is set, or else stays on 12 and
		// stops.
		preFrame	 = m_iFrame;

		
		//次のフレーム番号を設定
		m_iFrame	 = ( int )m_PatData.frame[m_iFrame].usNextFrame + ( int )m_PatData.anim[m_iAnimNo].usFrameNo;
		
		//もし増えていなかったら
		if( m_iFrame <= preFrame )
		{
			//もしリピートフラグが立っていたら、もしくはループ可能フレームだったら
			if(     m_bRepeat 
					||(
						( m_PatData.anim[m_iAnimNo].ucFlag & s_m_usLoopFlag ) > 0
					  )
				)
			{
				//ぱらぱらにならないように開始位置に戻す
				m_iFrame	 = m_PatData.anim[m_iAnimNo].usFrameNo;
			}
			else
			{
				//最終フレームで停止 
				m_iFrame	 = preFrame;
				m_bStop		= true;
			}
		}
	}

	//スプライトの行列を設定
	private			void		setSpriteStatus()
	{
		if( m_bUpdate == false )
		{
			return;
		}
		
		//現在の補間割合取得
		//次のフレーム番号を設定
		int		nextFrame;
		// The target frame follows the same relative rule as setNextFrame but ignores usNextAnim,
		// so it always comes from the current animation's frame numbering.
		nextFrame	 = ( int )m_PatData.frame[m_iFrame].usNextFrame + ( int )m_PatData.anim[m_iAnimNo].usFrameNo;
		
		
		//フレームの開始時間
		float		startTime;
		startTime	 = 0.0f;
		
		//m_fTime			: フレームの終了時間

		//フレーム終了時間とフレーム開始時間の割合
		float		frameRate;
		frameRate	 = 0f;
		//0除算防止処理
		if( m_fWait > 0.0f )
		{
			// m_fTime falls from m_fWait to 0, so the fraction rises from 0 to 1 across the frame:
			// a 0.5 s wait with 0.2 s left gives 1 − 0.4 = 0.6. A zero wait keeps the fraction at
			// 0 and shows the current frame unblended.
			frameRate	 = ( 1.0f - ( m_fTime-startTime )/m_fWait );
		}
		
		//今のフレーム情報
		SPatDataFrame	nowFrameState;
		// Every animated value below is now + (next − now) × fraction, e.g. rotation 10 to 30 at
		// 0.6 gives 22. Only the alpha of the color is keyed, so r, g and b stay as SetAnimNo set
		// them.
		nowFrameState = m_PatData.frame[m_iFrame];
		//次のフレーム情報
		SPatDataFrame	nextFrameState;
		nextFrameState = m_PatData.frame[nextFrame];
		
		
		//アニメーション毎に変動するステータス
		//rotationをアニメーションから設定
		m_PatAnmStatus.fRotation	 = (nextFrameState.fRotation - nowFrameState.fRotation) * frameRate;
		m_PatAnmStatus.fRotation	+= nowFrameState.fRotation;
		//scaleをアニメーションから設定
		m_PatAnmStatus.vScale.x		 = ( nextFrameState.vScale.x - nowFrameState.vScale.x ) * frameRate;
		m_PatAnmStatus.vScale.x		+= nowFrameState.vScale.x;
		m_PatAnmStatus.vScale.y		 = ( nextFrameState.vScale.y - nowFrameState.vScale.y ) * frameRate;
		m_PatAnmStatus.vScale.y		+= nowFrameState.vScale.y;
		//positionをアニメーションから設定
		m_PatAnmStatus.vPos.x		 = ( nextFrameState.vPos.x - nowFrameState.vPos.x ) * frameRate;
		m_PatAnmStatus.vPos.x		+= nowFrameState.vPos.x;
		m_PatAnmStatus.vPos.y		 = ( nextFrameState.vPos.y - nowFrameState.vPos.y ) * frameRate;
		m_PatAnmStatus.vPos.y		+= nowFrameState.vPos.y;
		//color(alphaのみ)をアニメーションから設定
		m_PatAnmStatus.color.a		 = ( nextFrameState.fAlpha - nowFrameState.fAlpha ) * frameRate;
		m_PatAnmStatus.color.a		+= nowFrameState.fAlpha;

		//ユーザー指定ステータスと合成
		//rotationを合成
		float		fRotation;
		// Rotations add and scales multiply. The animated position is scaled by the user scale
		// before the user position is added.
		fRotation	 = m_PatAnmStatus.fRotation + m_UserStatus.fRotation ;
		//scaleを合成
		Vector2		vScale;
		vScale.x		 = m_PatAnmStatus.vScale.x * m_UserStatus.vScale.x;
		vScale.y		 = m_PatAnmStatus.vScale.y * m_UserStatus.vScale.y;
		//positionを合成
		Vector2		vPos;
		vPos.x		 = m_PatAnmStatus.vPos.x * m_UserStatus.vScale.x;
		vPos.y		 = m_PatAnmStatus.vPos.y * m_UserStatus.vScale.y;
		// Half the base screen size is then added, making (0, 0) the screen center; a 640 by 960
		// base shifts by (320, 480).
		vPos		+= m_UserStatus.vPos;
		//offsetのに基準位置を足しこむ
		vPos		 += new Vector2(
		 									 SystemManager.GetBaseScreenWidth () * 0.5f
		 									,SystemManager.GetBaseScreenHeight() * 0.5f
		 									
		 								);
		//colorを合成
		Color		color;
		color.r		 = m_PatAnmStatus.color.r * m_UserStatus.color.r;
		color.g		 = m_PatAnmStatus.color.g * m_UserStatus.color.g;
		color.b		 = m_PatAnmStatus.color.b * m_UserStatus.color.b;
		color.a		 = m_PatAnmStatus.color.a * m_UserStatus.color.a;



		//パターン番号取得
		SPatDataPattern			nowPatternState;
		nowPatternState = m_PatData.pattern[nowFrameState.usPatternNo];
		SPatDataPattern			nextPatternState;
		nextPatternState = m_PatData.pattern[nextFrameState.usPatternNo];

		//補完するスプライトの数が違う時の処理
		bool bInter = false;
		// Sprites pair by index with the next pattern, so interpolation needs the animation's
		// interpolation bit and a next pattern with at least as many sprites. Otherwise each
		// sprite uses its current values.
		if(
			(( m_PatData.anim[m_iAnimNo].ucFlag & s_m_usInterFlag ) > 0
			) && ( nowPatternState.usNumSprite <= nextPatternState.usNumSprite	)
		)
		{
			bInter	 = true;
		}
		



		//ポジションを変更しアニメーションを反映し、スプライトの行列を設定
		Matrix4x4 transform = Matrix4x4.TRS( vPos , Quaternion.identity , Vector3.one ) 
							  * Matrix4x4.TRS( Vector3.zero		, Quaternion.identity , new Vector3( vScale.x , vScale.y , 1.0f ) )
							  * Matrix4x4.TRS( Vector3.zero		, Quaternion.Euler( 0, 0 , fRotation ) , Vector3.one );
		// transform rotates first, then scales, then moves to the screen position, since the
		// rightmost matrix acts first; every sprite shares it.
		for( int i = 0 ; i < nowPatternState.usNumSprite ; i++ )
		{
				//スプライト情報用ポインタ
				SPatDataSprite			 nowSpriteState;
				nowSpriteState	 = m_PatData.sprite[nowPatternState.usSpriteNo+i];
				
				//スプライト指定用ステータス（補間、非補間の切り替え）
				Vector2		sPos;
				Vector2		sSize;
				Color  sColor = color;
				
				if( bInter	 == true )
				{
				    //補完フラグが指定されていたら補完用情報設定
					SPatDataSprite			nextSpriteState;
					{
						 nextSpriteState	 = m_PatData.sprite[nextPatternState.usSpriteNo+i];
					}
					sPos.x		= ( nextSpriteState.vOffset.x - nowSpriteState.vOffset.x ) * frameRate;
					sPos.x	   += nowSpriteState.vOffset.x;
					sPos.y		= ( nextSpriteState.vOffset.y - nowSpriteState.vOffset.y ) * frameRate;
					sPos.y	   += nowSpriteState.vOffset.y;
					
					sSize.x		= ( nextSpriteState.vDSize.x - nowSpriteState.vDSize.x ) * frameRate;
					sSize.x	   += nowSpriteState.vDSize.x;
					sSize.y		= ( nextSpriteState.vDSize.y - nowSpriteState.vDSize.y ) * frameRate;
					sSize.y	   += nowSpriteState.vDSize.y;
					
					
					//user1にアルファ補間データが入っているので，ここで取得．
					sColor.a		= ( nextSpriteState.usUser1 - nowSpriteState.usUser1 ) * frameRate;
					sColor.a	   += nowSpriteState.usUser1;
					sColor.a	   *= color.a;
				}
				else
				{
				    //補完フラグが指定されていなかったば補完用情報は使用しない
					sPos.x		= nowSpriteState.vOffset.x;
					sPos.y		= nowSpriteState.vOffset.y;
					
					sSize.x		= nowSpriteState.vDSize.x;
					sSize.y		= nowSpriteState.vDSize.y;
					
					//user1にアルファ補間データが入ってるので，ここで取得．
					sColor.a		= nowSpriteState.usUser1;
					sColor.a	   *= color.a;
				}
				
				//フリップフラグをDrawObjDrawTextureに設定
				if( ( nowSpriteState.ucFlip & ( byte )EPatSpriteFlipFlag.U ) != 0 )
				{
						 // Both flips are written each time, because a draw slot is reused by
						 // whichever sprite has this index in the current pattern.
						 m_DrawObj.SetFlipU( i , true );
				}
				else
				{
						 m_DrawObj.SetFlipU( i , false );
				}
				if( ( nowSpriteState.ucFlip & ( byte )EPatSpriteFlipFlag.V ) != 0 )
				{
						m_DrawObj.SetFlipV( i , true );
				}
				else
				{
						m_DrawObj.SetFlipV( i , false );
				}
				
				//サイズの設定
				Rect		rect		 = new Rect();
				rect.x		 = 0;
				rect.y		 = 0;
				rect.width	 = sSize.x;
				rect.height	 = sSize.y;
				m_DrawObj.SetRect(		 i , rect );
				
				//カラーの設定
				m_DrawObj.SetColor(		 i , sColor );

				//ブレンド方法の設定
				m_DrawObj.SetBlend(		 i , nowSpriteState.ucBlend );

				/*移動分は除外*/
				Vector2		localPos;
				// User offset sits inside transform, so unlike user position it is scaled and
				// rotated with the animation: (10, 0) under scale 2 moves the sprite 20 units.
				localPos.x		 = sPos.x + m_UserStatus.vOffset.x;
				localPos.y		 = sPos.y + m_UserStatus.vOffset.y;

				// Moving by −center, rotating and moving back spins each sprite by its own
				// fRotation about the middle of its rect rather than its corner.
				Vector3  center = new Vector3( rect.width*0.5f , rect.height*0.5f , 0 );
				m_DrawObj.SetMatrix(	 i ,   transform
											 * Matrix4x4.TRS ( localPos , Quaternion.identity , Vector3.one ) 
											 * Matrix4x4.TRS ( center ,	 Quaternion.Euler( 0, 0 , nowSpriteState.fRotation ) , Vector3.one ) 
											 * Matrix4x4.TRS ( ( -center ), Quaternion.identity , Vector3.one )
									 );
				
		}
		
		//計算が終わっていることをフラグを立て知らせる
		m_bUpdate	 = false;
	}

	// === 更新系メソッド ===
	
	// ---- DrawObjオーバーライドメソッド ----
	
	public override void Update()
	{
		if( m_bStop )
		{
			return;
		}
		
		// m_fAnimSpeed scales elapsed time: 2 plays twice as fast, and 0 freezes the clock without
		// setting m_bStop. The loop can step several frames in one call when deltaTime exceeds the
		// time left.
		m_fTime -= Time.deltaTime * m_fAnimSpeed;
		bool repeat = false;
		
		while( m_fTime <= 0 && m_bStop == false )
		{
			// On a looping animation, a frame landed on with usWaitMin 1 is skipped by a second
			// setNextFrame; repeat allows that skip only once per Update call.
			setNextFrame();
			//リピート　ならば　ループが入っていることを確認。　かつ。　ウェイトが１の開始フレームを判定。　
			if( (repeat==false) && ((m_PatData.anim[m_iAnimNo].ucFlag & s_m_usLoopFlag) > 0) && (m_PatData.frame[m_iFrame].usWaitMin == 1) )
			{
				//スキップ。
				setNextFrame();
				repeat = true;
			}
			
			m_fWait	 = getFrameWait( m_PatData.frame[m_iFrame] );
			// Adding keeps the overshoot, so frame timing does not drift: −0.01 plus a 0.05 wait
			// leaves 0.04.
			m_fTime	+= m_fWait;
			// Clamps the time so a zero wait cannot leave it negative forever; it then exits when
			// the time becomes positive or the animation has stopped on its last frame.
			if( m_fTime < 0 )
				m_fTime = 0;
		}
		
		m_bUpdate = true;
	}
	

	public			void	SetData(		 string		panPath,string texListPath,int iNo	)
	{
		// m_fAnimSpeed starts at 0, so Update does not advance time until a SetData call sets it
		// to 1.
		m_PatData	 = PatAnmParser.GetData( panPath,texListPath );
		SetAnimNo(        iNo	);
		m_fAnimSpeed	 = 1.0f;
	}
	
	public			void	SetData(		 string		panPath ,string texListPath	)
	{
		SetData( panPath ,texListPath , 0	);
	}
	
	public			void	SetData(		 SPatData	 patData		, int		 iNo	)
	{
		m_PatData	 = patData;
		SetAnimNo(         iNo	);
		m_fAnimSpeed	 = 1.0f;
	}
	
	//少しおかしい動作をするので、自分で動かすULモードでは変更しない方が吉
	public			void	SetAnimNo(		int			iNo	)
	{
		if(	(0>iNo) || (iNo>=m_PatData.anim.Length)		)
		{
			return;
		}                		
		// After Reset, both status sets go back to neutral: no rotation, unit scale, zero position
		// and offset, and white.
		m_iAnimNo = iNo;
		Reset();

		//各rotation初期化
		m_PatAnmStatus.fRotation		 = 0;
		m_UserStatus.fRotation 					= 0;
		
		//各scale初期化
		m_PatAnmStatus.vScale			 = Vector2.one;
		m_UserStatus.vScale				 = Vector2.one;
		
		//各position初期化
		m_PatAnmStatus.vPos				 = Vector2.zero;
		m_UserStatus.vPos				 = Vector2.zero;
		
		//各offset初期化
		m_PatAnmStatus.vOffset			 = Vector2.zero;
		m_UserStatus.vOffset			 = Vector2.zero;
		
		//各color初期化
		m_PatAnmStatus.color			 = Color.white;
		m_UserStatus.color				 = Color.white;
		
		registerSprite();
	}


	public override void			LateUpdate()
	{
		setSpriteStatus();
	}

	/// <summary>
	/// Drawing is skipped when the animated alpha is zero or less; the user alpha plays no part in
	/// this check.
	/// </summary>
	public override void Draw()
	{
		//透明ならば　描画しない
		if( m_PatAnmStatus.color.a <= 0f )
			return;

		m_DrawObj.Draw();
	}

	
	//内部パラメータ	
	private		float					m_fFrameRate;		 

	private		SPatData				m_PatData;			//軌跡データ
	private		int						m_iAnimNo;			//アニメーション番号
	private		int						m_iFrame;			//現在表示しているフレーム番号
	private		float					m_fWait;			//現在のウェイト値(終わり時間)
	private		float					m_fTime;			//現在のウェイトから減っていく経過時間(へっていく終わりそう)毎回再生成される。
	private		float					m_fAnimSpeed;
	/// <summary>
	/// Read only in setNextFrame, where it forces looping just as the loop flag does.
	/// </summary>
	private		bool					m_bRepeat;			//リピートするかどうか( trueでイージングのみを行う )
	private		bool					m_bStop;			//一時停止にするか（true一時停止）(フレーム、タイムを書き換えてない。とまっている。)
	
	
	//描画用クラス
	private		PatAnmDrawObj			m_DrawObj;
	
	//アニメーションによって変動するステータス(ローテーション、スケール、ポジション、カラー)
	private		SStatus					m_PatAnmStatus;
	//ユーザーによって変更可能なステータス
	private		SStatus					m_UserStatus;
	
	
	//過程補間フラグ
	readonly private byte s_m_usInterFlag = 1;

	//ループ補間フラグ
	readonly private byte s_m_usLoopFlag = 8;
	//アニメーション制御ステータス構造体
	private struct SStatus
	{
		public float		fRotation;
		public Vector2		vScale;
		public Vector2		vPos;
		public Vector2		vOffset;
		public Color		color;
	}


} // class PatAnm

//スプライトフリップフラグ
public enum EPatSpriteFlipFlag : byte
{
	U		 = (byte)( 1 )
	,V		 = (byte)( 2 )
}

//スプライトブレンドモード
public enum EPatSpriteBlendMode :byte
{
	 STANDARD	 = 0
	,ADD		 = 1
	,MULTIPLY	 = 2
	,SCREEN		 = 3
	,OFF		 = (byte)( 255 )   
}
