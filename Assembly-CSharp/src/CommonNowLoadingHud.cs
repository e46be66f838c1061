/*
 * Shows a loading overlay driven by a reference count. Callers pair Wakeup and Sleep; update picks
 * the next step from the count and the fade state; lateUpdate applies it through changeStep and
 * sets the part's visibility from m_bDraw. The cycle runs NONE, FADEOUT (screen darkened to
 * half-transparent black and the part shown), TIMEOUT, IDLE, then back through FADEIN and TIMEIN
 * to NONE once the count reaches zero. Each wait step lasts m_cfWait seconds. IsBusy and IsFadeOut
 * let callers poll this cycle, and DrawCancelFade skips the darkening on the next show.
 */
using UnityEngine;

public class CommonNowLoadingHud : HudBase
{
	protected enum EParts
	{
		DATA00 ,

		MAX,
	}

	protected enum EStep
	{
		NONE ,
		FADEOUT ,
		TIMEOUT ,

		IDLE ,
		FADEIN ,
		TIMEIN ,

		INIT ,

		MAX ,
	}

	private const float	m_cfWait     = 0.25f ;		//ローディング開始の猶予時間(生成チラ見せ防止用
	private const float	m_cfFadeTime = 0.5f ;		//ローディングフェード時間

	private EStep	m_iStep         ;
	/// <summary>
	/// Pending step chosen by update; EStep.MAX means no change is pending.
	/// </summary>
	private EStep	m_ChangeStep    ;

	private Fade	m_sFade00       ;	// フェードクラス
	private float	m_fWait         ;

	private int		m_iRefCount ;			// これがゼロの時だけ終了判定。
	private bool	m_bDraw     ;			// 描画定義
	private bool	m_bFade     ;			// フェード定義		

	//--------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------
	public CommonNowLoadingHud() : base( EDrawOt.LOAD )
	{
		m_fWait      = 0 ;
		m_iRefCount  = 0 ;
		m_bDraw      = false ;
		m_bFade      = true ;
	}

	//--------------------------------------------------
	// HUDリソース指定(登録名)
	//--------------------------------------------------
	protected override EResourceHud getResourceId()
	{
		return EResourceHud.LOADING ;
	}

	//--------------------------------------------------
	// HUDパーツ取得数
	//--------------------------------------------------
	protected override int getNumObject()
	{
		return (int)EParts.MAX ;
	}

	//--------------------------------------------------
	// 起動時に1度呼ばれる
	//--------------------------------------------------
	protected override void load()
	{
	}

	//--------------------------------------------------
	// HUD生成時に１度呼ばれる
	//--------------------------------------------------
	protected override void init()
	{
		//ユーザーシステムメッセージの初期設定
		InitUsedSystemMessage();
		m_sFade00 = new Fade();
		SystemManager.GetDrawManager().Add( m_sFade00 , EDrawOt.LOAD );


		createPatanm( (int)EParts.DATA00 , 0 ) ;

		// INIT darkens instantly and lands in FADEOUT, so a freshly created HUD shows itself and
		// runs a full cycle; it fades back only if no Wakeup is pending when it reaches IDLE.
		changeStep( EStep.INIT ) ;

		m_ChangeStep = EStep.MAX ;

		// Reset repeats the INIT step after the pending change has been cleared, so it restarts
		// the instant fade.
		Reset();
	}

	//--------------------------------------------------
	// HUD更新時に毎フレーム呼ばれる
	//--------------------------------------------------
	protected override void update()
	{
		switch ( m_iStep ) {
			//非表示状態
			case EStep.NONE   :
			default           :
				// Only NONE and IDLE check the count, so a Wakeup or Sleep made during a fade or
				// wait step takes effect once the cycle reaches one of them.
				if( 0 < m_iRefCount ){
					m_ChangeStep = EStep.FADEOUT ;
				}
				break;
			//表示状態
			case EStep.IDLE   :
				if( 0 >= m_iRefCount ){
					m_ChangeStep = EStep.FADEIN ;
				}
				break;
			//イン
			case EStep.FADEOUT :
				m_bDraw = true;
				if( m_sFade00.IsFade() ){
					break;
				}
				m_ChangeStep = EStep.TIMEOUT ;
				break;
			case EStep.TIMEOUT :
				// Counts down by frame time; for example, 0.25 s at 60 fps lasts about 15 frames.
				// m_fWait may end slightly below zero.
				if( 0 < m_fWait ){
					m_fWait -= UnityEngine.Time.deltaTime ;
				}else{
					m_ChangeStep = EStep.IDLE ;
					break;
				}
				break;

			//アウト
			case EStep.FADEIN :
				if( m_sFade00.IsFade() ){
					break;
				}
				m_bDraw = false;
				// Re-arms the darkening that DrawCancelFade may have turned off, so a cancel
				// applies to one show only.
				m_bFade = true;
				m_ChangeStep = EStep.TIMEIN ;
				break;

			case EStep.TIMEIN :
				if( 0 < m_fWait ){
					m_fWait -= UnityEngine.Time.deltaTime ;
				}else{

					m_ChangeStep = EStep.NONE ;
					break;
				}
				break;
		}

	}

	//--------------------------------------------------
	// HUD最終更新時に1度呼ばれる
	//--------------------------------------------------
	protected override void lateUpdate()
	{
		if( EStep.MAX != m_ChangeStep ){
			// Changes picked in update are applied only here, so each entry action in changeStep
			// runs once per change, and m_ChangeStep returns to MAX whether or not a change was
			// pending.
			changeStep( m_ChangeStep ) ;
		}
		m_ChangeStep = EStep.MAX ;

		if( false == m_bDraw ){
			setVisibleFlag( (int)EParts.DATA00 , false );
		}else{
			setVisibleFlag( (int)EParts.DATA00 , true );
		}
	}

	//--------------------------------------------------
	// ステップの切り替え
	//--------------------------------------------------
	private void changeStep( EStep step )
	{
		switch( step ){
			//非表示状態
			case EStep.NONE   :
			default           :
				// Clearing the timer lets IsBusy become false once the step is NONE.
				m_fWait = 0 ;
				break;
			//イン
			case EStep.FADEOUT:
				if( m_bFade ){
					m_sFade00.FadeOut(m_cfFadeTime, new Color(0.0f,0.0f,0.0f,0.5f));
				}
				break;
			case EStep.TIMEOUT:
				m_fWait = m_cfWait ;
				break;
			//アウト
			case EStep.FADEIN:
				m_sFade00.FadeIn(m_cfFadeTime);
				break;
			case EStep.TIMEIN:
				m_fWait = m_cfWait ;
				break;

			case EStep.INIT   :
				if( m_bFade ){
					m_sFade00.FadeOut(0.0f, new Color(0.0f,0.0f,0.0f,0.5f));
				}
				// INIT is never stored as the step; the HUD carries on as in FADEOUT.
				step = EStep.FADEOUT ;
				break;
		}

		m_iStep = step ;
	}

	//--------------------------------------------------
	// 最初の状態に戻す
	//--------------------------------------------------
	public void	Reset()
	{
		changeStep( EStep.INIT ) ;
	}

	//--------------------------------------------------
	// リフレッシュ(完全に停止)(あまり使わないでください！
	//--------------------------------------------------
	public void	Restart()
	{
		m_iRefCount = 0 ;
	}

	//--------------------------------------------------
	// 起動処理(フェードイン)
	//--------------------------------------------------
	public void Wakeup()
	{
		m_iRefCount ++ ;
	}

	//--------------------------------------------------
	// 終了処理
	//--------------------------------------------------
	public void Sleep()
	{
		// Extra Sleep calls are clamped at zero, so an unpaired Sleep cannot leave the count
		// negative for a later Wakeup.
		m_iRefCount -- ;
		if( 0 >= m_iRefCount ){
			m_iRefCount = 0 ;
		}
	}

	//--------------------------------------------------
	// ビジー中(Wakeup後、フェードイン終了後の猶予時間が終わるまでtrue
	//--------------------------------------------------
	public bool IsBusy()
	{
		// Stays true through the whole cycle, including both waits, until the step is NONE.
		if( 0 < m_fWait ){	return true ;	}

		return ( EStep.NONE != m_iStep ) ? true : false ;
	}

	//--------------------------------------------------
	// フェードアウト中(Isbussyがtrueの時に有効です
	//--------------------------------------------------
	public bool IsFadeOut()
	{ 
		// True only in IDLE, once the overlay is fully shown and its wait has passed.
		return ( EStep.IDLE == m_iStep ) ? true : false ;
	}

	//--------------------------------------------------
	// 次作業開放のため、フェードを停止させる
	//--------------------------------------------------
	public void DrawCancelFade()
	{
		m_bFade = false;
	}
}
