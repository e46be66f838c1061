/*
 * Title-screen HUD that builds a background with play and more buttons, then steps through LAUNCH,
 * LOADING_WAIT, MAIN_IN and MAIN. update advances the phase and lateUpdate runs changePhase once
 * per transition; entering MAIN_IN fades in, shows the parts, starts the BGM and shows the banner
 * unless ad removal was bought. Button presses only record the pushed part; the owning scene polls
 * the IsPush methods and resets them with PushFlgClear. In-app purchase callbacks are queued and
 * handled at the end of the next update, where the store's bought state is copied into the save
 * data.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleHud : HudBase
{
	enum EAnmLst
	{
		POSITION,
		BG,
		TITLE_LOGO_IN_JP,
		TITLE_LOGO_LOOP_JP,
		BTN_PLAY_OFF,
		BTN_PLAY_ON,
		BTN_MORE_OFF,
		BTN_MORE_ON,
		TITLE_LOGO_IN_US,
		TITLE_LOGO_LOOP_US,
		BTN_RESTORE_OFF,
		BTN_RESTORE_ON,
	}

	enum EParts
	{
		BG,					// 0
		TITLE_LOGO,

		BTN_PLAY,
		BTN_MORE,
		BTN_RESTORE,

		TEXT_PALY,
		TEXT_MORE,
		TEXT_RESTORE,

		MAX,

		NONE = 9,
	}	
	/// <summary>
	/// Fade-in duration in seconds, started when MAIN_IN begins.
	/// </summary>
	private const float m_kFadeTime = 0.5f;

	private ICommonHud m_HudCom;

	private Fade m_Fade;
	
	public enum EPhase
	{
		NONE,
		LAUNCH,
		CHECK_PURCHASE_WAIT,
		LOADING_WAIT,
		MAIN_IN,
		MAIN,
	}

	// 位置番号(HUD保存する場所と同じにする)
	private enum EPosNo
	{
		TITLE,	// 0
		BTN_PLAY,
		BTN_MORE,
		BTN_SOUND,
		BTN_RESTORE,
	}

	private float m_time;
	private EPhase m_oldPhase;
	private EParts m_ePushParts;
	private bool m_logoInEnd;

	private EPhase m_phase;
	
	private EProductID m_SelectProductID;
	
	private bool m_bRestoreWait;
	/// <summary>
	/// Static, so it outlives this TitleHud instance; once true, later PRODUCT_COMP messages no
	/// longer re-read purchases.
	/// </summary>
	private static bool s_m_ProductInfoGetFinish = false;

	/// <summary>
	/// Filled by callBackInAppBuy and drained and cleared at the end of each update.
	/// </summary>
	private List<InAppPurchase.ECallBackMsg> m_IAPCallbackMsgList = new List<InAppPurchase.ECallBackMsg>();

	public TitleHud() : base()
	{
		m_Fade = new Fade();
	}
	
	public EPhase nowPhase { get { return(m_phase); } }
	protected override EResourceHud getResourceId(){ return EResourceHud.TITLE; }
	protected override int getNumObject() { return (int)EParts.MAX; }
	protected override void load()
	{
		SystemManager.WakeUpLoadingHud();		
		m_Fade.FadeOut( 0.0f , 1.0f );
		// The fade is drawn on the FRONT layer; End removes it from that same layer.
		SystemManager.GetDrawManager().Add( m_Fade , EDrawOt.FRONT );
	}

	protected override void init()
	{

		SystemManager.SleepLoadingHud();

		// 使用しているシステムメッセージのみに初期化
		InitUsedSystemMessage();				
		
		m_HudCom = SystemManager.GetCommonHud();
		m_HudCom.DrawEntry();
		m_HudCom.DrawChange( false );
		m_HudCom.PushBtnFlgClear();
		
		// Initialize
		m_SelectProductID = EProductID.NONE;

		// Purchase messages arriving through this callback are only queued; iabCallbackHandle
		// processes them later in update.
		SystemManager.GetInAppBuyManager().SetCallBack( new callBackInAppBuy( this.callBackInAppBuy ) );
		m_bRestoreWait = false;
		
		//
		GameObject obj = GameObject.Find( "TitleParam" );
		// Requires a scene GameObject named TitleParam that has a TitleParam component;
		// GameObject.Find returns null otherwise and this line throws.
		TitleParam param = obj.GetComponent< TitleParam >();
		HudObj bgHudObj;
		HudObj button , text;
		
		// bg
		bgHudObj = createPatanm( (int)EParts.BG , (int)EAnmLst.POSITION );
		// The background stays hidden; changePhase(MAIN_IN) hides it again while showing the other
		// parts.
		bgHudObj.SetVisibleFlag( false );

		// title
		{
			// The logo starts with its intro animation but hidden; StartTitleLogoAnim later
			// positions it and shows it.
			HudObj hudObj = createPatanm( (int)EParts.TITLE_LOGO , getTitleLogoInAnmID() );
			hudObj.SetVisibleFlag( false );
		}

		// _PLAY
		// btn play
		button = createButton( (int)EParts.BTN_PLAY , (int)EAnmLst.BTN_PLAY_OFF , (int)EPosNo.TITLE , new PushButtonFunc( callBackPushBtn ) );
		// Each button is attached under the background at its EPosNo slot, and each label text
		// under its button at slot 0.
		addChild( bgHudObj , button , (int)EPosNo.BTN_PLAY );
		text = createText( (int)EParts.TEXT_PALY , (int)systemMessage.ELabels.BUTTON_00 );
		// The text colour, sizes and anchor come from the TitleParam component's m_Play array.
		setTextParameter( text , param.m_Play , 0 );
		addChild( button , text , 0 );

		// _MORE
		// btn more
		button = createButton( (int)EParts.BTN_MORE , (int)EAnmLst.BTN_MORE_OFF , (int)EPosNo.BTN_PLAY , new PushButtonFunc( callBackPushBtn ) );
		addChild( bgHudObj , button , (int)EPosNo.BTN_MORE );
		text = createText( (int)EParts.TEXT_MORE , (int)systemMessage.ELabels.BUTTON_01 );
		setTextParameter( text , param.m_More , 0 );
		addChild( button , text , 0 );

		m_phase = EPhase.LAUNCH;
		m_oldPhase = EPhase.NONE;
		m_ePushParts = EParts.NONE;
		// True means no intro animation is pending, so MAIN ignores the logo until
		// StartTitleLogoAnim sets this to false.
		m_logoInEnd = true;
		// m_oldPhase is NONE, so lateUpdate calls changePhase(LAUNCH) once more. That call does
		// nothing.
		changePhase( m_phase );
	}
	
	protected override void update()
	{
		m_HudCom.Update();
		switch (m_phase)
		{
		case EPhase.LAUNCH:
			// When IsLaunch is true, the launch is recorded with SetLaunch(1). Otherwise product
			// info is treated as already fetched, so later PRODUCT_COMP callbacks skip re-reading
			// purchases.
			if( SystemManager.GetSaveData().IsLaunch() )
			{
				SystemManager.GetSaveData().SetLaunch( 1 );
			}
			else
			{
				s_m_ProductInfoGetFinish = true;
			}

			// init Product data
			updatePurcahseSaveData();

			// LAUNCH lasts exactly one update.
			m_phase = EPhase.LOADING_WAIT;
			break;

		case EPhase.LOADING_WAIT:
			// Waits for as long as the loading HUD is still fading out.
			if(SystemManager.IsFadeOutLoadingHud())
			{
				break;
			}
			m_phase = EPhase.MAIN_IN;
			break;

		case EPhase.MAIN_IN:
			// Example: if update sets MAIN_IN on frame N, lateUpdate on frame N starts FadeIn.
			// From frame N+1 this waits until the fade finishes.
			if( m_Fade.IsFade() )
			{
				break;
			}
			m_phase = EPhase.MAIN;
			break;
		
		case EPhase.MAIN:
			// Once the intro animation stops playing, the logo switches to its loop animation
			// exactly once.
			if(m_logoInEnd == false)
			{
				if( isAnimation( (int)EParts.TITLE_LOGO ) == false )
				{
					m_logoInEnd = true;
					changeAnimation( (int)EParts.TITLE_LOGO , getTitleLogoLoopAnmID() );
				}				
			}			
			break;
		}

		if( m_IAPCallbackMsgList.Count > 0 )
		{
			foreach ( InAppPurchase.ECallBackMsg msg in m_IAPCallbackMsgList )
			{
				iabCallbackHandle( msg );
				Debug.Log( "IAP Callback: " + msg );
			}
			m_IAPCallbackMsgList.Clear();
		}
	}

	protected override void lateUpdate()
	{
		m_HudCom.LateUpdate();
		// Runs changePhase only when update has changed m_phase, so each phase's setup happens
		// once, after that frame's update.
		if( m_oldPhase != m_phase )
		{
			m_oldPhase = m_phase;
			changePhase( m_phase );
		}
	}

	private void changePhase( EPhase nextPhase )
	{
		switch(nextPhase)
		{
			case EPhase.LOADING_WAIT:
				break;
				
			case EPhase.MAIN_IN:
				// サウンドボタンを有効にする
				m_Fade.FadeIn( m_kFadeTime );
				m_HudCom.DrawChangeBtn( CommonHud.EPush.SOUND , true );
				setVisibleFlag( (int)EParts.BG , false );
				// Shows every part from TITLE_LOGO up to MAX, then hides the logo again below, so
				// the logo appears only through StartTitleLogoAnim.
				for ( int i = (int)EParts.TITLE_LOGO; i < (int)EParts.MAX; i++)
				{
					setVisibleFlag( i , true );
				}

				// text
				setVisibleFlag( (int)EParts.TEXT_PALY , true );
				setVisibleFlag( (int)EParts.TEXT_RESTORE , true );
				setVisibleFlag( (int)EParts.TITLE_LOGO , false );

				// BGM再生
				SystemManager.GetSoundManager().PlayBGM( EBGMId.BGMID_000 );

				// The banner is shown only while the save data has no HIDE_AD purchase;
				// updatePurcahseSaveData copies that from the store.
				if( SystemManager.GetSaveData().IsPurchaseItemBuy( EProductID.HIDE_AD ) == false )
				{
					SystemManager.GetAd().AdSetPos( AdManager.EPosType.LANDSCAPE_BOTTOM_CEN );
					SystemManager.GetAd().AdShow();
				}

				break;

			case EPhase.MAIN:
				break;
		}
	}

	/// <summary>
	/// Only records which button was pushed and switches it to its ON animation. The record stays
	/// until PushFlgClear, and ids other than the three buttons are ignored.
	/// </summary>
	void callBackPushBtn( uint uiId )
	{
		switch( uiId )
		{
			case (int)EParts.BTN_PLAY:
				m_ePushParts = (EParts)uiId;
				changeAnimation( (int)EParts.BTN_PLAY , (int)EAnmLst.BTN_PLAY_ON );
				break;

			case (int)EParts.BTN_MORE:
				m_ePushParts = (EParts)uiId;
				changeAnimation( (int)EParts.BTN_MORE , (int)EAnmLst.BTN_MORE_ON );
				break;

			case (int)EParts.BTN_RESTORE:
				m_ePushParts = (EParts)uiId;
				changeAnimation( (int)EParts.BTN_RESTORE , (int)EAnmLst.BTN_RESTORE_ON );
				break;
		}
	}

	
	/// <summary>
	/// Any language other than Japanese gets the US intro, including the explicit ENGLISH branch.
	/// </summary>
	private int getTitleLogoInAnmID()
	{
		if( SystemManager.GetLanguage() == ELanguage.JAPANESE )
		{
			return (int)EAnmLst.TITLE_LOGO_IN_JP;
		}
		else
		if( SystemManager.GetLanguage() == ELanguage.ENGLISH )
		{
			return (int)EAnmLst.TITLE_LOGO_IN_US;
		}
		return (int)EAnmLst.TITLE_LOGO_IN_US;
	}

	private int getTitleLogoLoopAnmID()
	{
		if( SystemManager.GetLanguage() == ELanguage.JAPANESE )
		{
			return (int)EAnmLst.TITLE_LOGO_LOOP_JP;
		}
		else
		if( SystemManager.GetLanguage() == ELanguage.ENGLISH )
		{
			return (int)EAnmLst.TITLE_LOGO_LOOP_US;
		}
		return (int)EAnmLst.TITLE_LOGO_LOOP_US;
	}
	

	public void End()
	{
		SystemManager.GetDrawManager().Remove( m_Fade , EDrawOt.FRONT );
	}

	/// <summary>
	/// Also clears the common HUD's pushed-button flags, so IsPushSound resets together with the
	/// title buttons.
	/// </summary>
	public void PushFlgClear()
	{
		m_ePushParts = EParts.NONE;
		
		m_HudCom.PushBtnFlgClear();
	}
	/// <summary>
	/// Restarts the intro animation and centres the logo on the TITLE slot. Example: slot (100,50)
	/// with a 200x80 rect gives position (200,90). MAIN then swaps it to the loop animation when
	/// the intro ends.
	/// </summary>
	public void StartTitleLogoAnim()
	{
		HudObj hudObj = getHudObj( (int)EParts.TITLE_LOGO );

		hudObj.ChangeAnim( getTitleLogoInAnmID() );
                                                                                                             
		Vector2 vPos = getScreenPos( (int)EPosNo.TITLE , 0 );
		Rect rect = hudObj.GetRect( 0 );
		vPos.x += rect.width * 0.5f;
		vPos.y += rect.height * 0.5f;
                                                                                                             
		hudObj.SetPosition( vPos );
		hudObj.SetVisibleFlag( true );
		m_logoInEnd = false;                                                                  
	}
	/// <summary>
	/// Input is accepted only once the phase chain has reached MAIN, that is after loading and the
	/// fade-in.
	/// </summary>
	public bool IsInputOK()
	{
		return( m_phase == EPhase.MAIN );
	}
	
	public bool IsPushPlay()
	{
		return( EParts.BTN_PLAY == m_ePushParts );
	}
	
	public bool IsPushMoreGame()
	{
		return( EParts.BTN_MORE == m_ePushParts );
	}

	public bool IsPushSound()
	{
		return( m_HudCom.IsPushBtn( CommonHud.EPush.SOUND ) );
	}

	public bool IsPushRestore()
	{
		return( EParts.BTN_RESTORE == m_ePushParts );
	}

	public void SetRestoreWait( bool flag )
	{
		m_bRestoreWait = flag;
	}

	private void DrawRestoreButton(bool flag)
	{
	}

	/// <summary>
	/// Walks every product id from HIDE_AD up to MAX and marks each one the store reports as bought
	/// in the save data; it never clears a purchase.
	/// </summary>
	private void updatePurcahseSaveData()
	{
		I_InAppPurchase iapManager = SystemManager.GetInAppBuyManager();

		for (EProductID i = EProductID.HIDE_AD; i < EProductID.MAX; i++)
		{
			string sProductId = InAppProductID.GetProductName( i );

			if( iapManager.IsAppBought( sProductId ) )
			{
				SystemManager.GetSaveData().PurchaseItemBuy( i );
			}
		}
	}

	/// <summary>
	/// IABのCallback処理
	/// </summary>
	private void iabCallbackHandle(InAppPurchase.ECallBackMsg msg)
	{
		if ( Debug.isDebugBuild )
		{
			Debug.Log( "callBackInAppBuy Msg =" + msg.ToString() );
		}

		I_InAppPurchase iapManager = SystemManager.GetInAppBuyManager();

		// Only PRODUCT_COMP has an effect: the first one, unless LAUNCH already set the flag,
		// re-reads purchases into the save data.
		switch (msg)
		{
		case InAppPurchase.ECallBackMsg.PRODUCT_COMP:
		{
			if( s_m_ProductInfoGetFinish == false )
			{
				s_m_ProductInfoGetFinish = true;
				// init Product data
				updatePurcahseSaveData();
			}
		}
			break;
		case InAppPurchase.ECallBackMsg.BUY_COMP:
			break;

		case InAppPurchase.ECallBackMsg.BUY_END:
			break;

		case InAppPurchase.ECallBackMsg.BUY_END_CANNCEL:
			break;

		case InAppPurchase.ECallBackMsg.BUY_FAILED:
			break;

		case InAppPurchase.ECallBackMsg.RESTORE_COMP:
			break;

		case InAppPurchase.ECallBackMsg.RESTORE_FAILED:
			break;

		case InAppPurchase.ECallBackMsg.BUY_NOW:
			break;
		}
	}

	/// <summary>
	/// May be called at any time by the purchase manager; it only appends to the queue, which
	/// update drains.
	/// </summary>
	private void callBackInAppBuy( InAppPurchase.ECallBackMsg msg )
	{
		Debug.Log( "!!!InAppPurchase:" + msg );
		if ( Debug.isDebugBuild )
		{
			Debug.Log( "callBackInAppBuy Msg =" + msg.ToString() );
		}
		m_IAPCallbackMsgList.Add( msg );
	}
}
