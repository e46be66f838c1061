/*
 * Shows a timed message panel. Show picks a message, replaces %N in it with the pet's saved name,
 * and starts a phase machine. Each frame, update fades the background in over 0.5 s, holds it for
 * the requested wait time, fades it out over 1 s, and then calls Hide. Only the background's alpha
 * is animated; the text part is a child of the background.
 */
using UnityEngine;

public class InfoHud : HudBase
{ 
	/// <summary>
	/// Animation numbers; only INFO_PANEL is used here.
	/// </summary>
	private enum EAnmLst {
		POSITION=0,
		ARROW00,
		ARROW01,
		ARROW02,
		INFO_PANEL,
	}

	private enum EParts
	{
		BG=0,
		TEXT,
		MAX,
	}

	private enum EPhase
	{
		FADE_IN_INIT=0,
		FADE_IN,
		MAIN_INIT,
		MAIN,
		FADE_OUT_INIT,
		FADE_OUT,
	}

	private const float m_fFadeInTime=0.5f;
	/// <summary>
	/// The fade-out is twice as long as the fade-in.
	/// </summary>
	private const float m_fFadeOutTime=1.0f;
	
	/// <summary>
	/// How many seconds MAIN holds the panel at full alpha, as set by Show.
	/// </summary>
	private float m_fWaitTime;
	private float m_fTime;
	private bool m_bUpdate;
	private EPhase m_ePhase;
	
	
	protected override EResourceHud getResourceId(){return EResourceHud.GAME;}
	protected override int  getNumObject(){return (int)EParts.MAX;}

	protected override EResourceMessage getMessageResourceId(){return EResourceMessage.GAME_INFO;}

	protected override void init()
	{
		// A single background panel, slightly taller (y scale 1.08), with the text attached to it
		// as a child.
		HudObj panel=createPatanm( (int)EParts.BG,(int)EAnmLst.INFO_PANEL);
		float yScale=1.08f;
		panel.SetScale( new Vector2(1.0f,yScale));
		panel.LateUpdate();
		
		HudObj text=createText( (int)EParts.TEXT, 0 );
		setTextParameter( text, CommonHudParameter.m_GameInfo,(int)SystemManager.GetLanguage());
		
		addChild(panel,text,(int)EParts.BG);
    }

	protected override void update()
	{
		if(!m_bUpdate) {
			return;
		}

		switch( m_ePhase ) {
		case EPhase.FADE_IN_INIT:
			m_ePhase = EPhase.FADE_IN;
			m_fTime = 0.0f;
			break;
		// Alpha is m_fTime / 0.5. The text colour is never changed in this class.
		case EPhase.FADE_IN:
			m_fTime += Time.deltaTime;
			float timer = m_fTime/m_fFadeInTime;
			setColor((int)EParts.BG, new Color(1.0f, 1.0f, 1.0f,timer) );
			if(m_fTime > m_fFadeInTime) {
				m_ePhase = EPhase.MAIN_INIT;
			}
			break;
		// Forces full alpha, since the last fade-in frame can overshoot or fall short of 1, and
		// restarts the timer for the hold.
		case EPhase.MAIN_INIT:
			m_ePhase = EPhase.MAIN;
			m_fTime = 0.0f;
			setColor((int)EParts.BG, new Color(1.0f, 1.0f, 1.0f,1.0f) );
			break;
		case EPhase.MAIN:
			m_fTime += Time.deltaTime;
			// Example: Show(id, 3.0f) holds for just over 3 s. The panel is then visible for about
			// 0.5 + 3 + 1 s, plus a frame for each INIT phase.
			if( m_fTime > m_fWaitTime ) {
				m_ePhase = EPhase.FADE_OUT_INIT;
			}
			break;
		case EPhase.FADE_OUT_INIT:
			m_ePhase = EPhase.FADE_OUT;
			m_fTime = 0.0f;
			break;
		case EPhase.FADE_OUT:
			m_fTime += Time.deltaTime;
			// Alpha runs from 1 down to 0 over 1 s, and Hide runs once the time passes 1 s.
			float alpha = (m_fFadeOutTime-m_fTime)/m_fFadeOutTime;
			setColor((int)EParts.BG, new Color(1.0f, 1.0f, 1.0f,alpha) );
			if(m_fTime > m_fFadeOutTime) {
				Hide();
			}
			break;
		}
	}

	protected override void lateUpdate()
	{

	}

	/// <summary>
	/// Maps each EInfoMsg to a message label. The label names do not line up one-to-one with the
	/// message names, as in HUNI_PLUS_1 → INFO_PLUS_2 and TIPS_16 → INFO_FRIEND_1. Any value
	/// without a case keeps INFO_SLEEP.
	/// </summary>
	private void setMsg( huni_hud.EInfoMsg  msgID)
	{
		gameInfoMessage.ELabels eLabels = gameInfoMessage.ELabels.INFO_SLEEP;
		switch( msgID ) {
		case huni_hud.EInfoMsg.SLEEP:
			eLabels = gameInfoMessage.ELabels.INFO_SLEEP;
			break;
		case huni_hud.EInfoMsg.SLEEP2:
			eLabels = gameInfoMessage.ELabels.INFO_SLEEP2;
			break;
		case huni_hud.EInfoMsg.HUNI_PLUS_1:
			eLabels = gameInfoMessage.ELabels.INFO_PLUS_2;
			break;
		case huni_hud.EInfoMsg.HUNI_PLUS_2:
			eLabels = gameInfoMessage.ELabels.INFO_PLUS_3;
			break;
		case huni_hud.EInfoMsg.HUNI_ANGRY:
			eLabels = gameInfoMessage.ELabels.INFO_ANGRY;
			break;
		case huni_hud.EInfoMsg.START:
			eLabels = gameInfoMessage.ELabels.INFO_START;
			break;
		case huni_hud.EInfoMsg.CHANGE_NAME:
			eLabels = gameInfoMessage.ELabels.INFO_NAME;
			break;
		case huni_hud.EInfoMsg.TIPS_01:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS01;
			break;
		case huni_hud.EInfoMsg.TIPS_02:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS02;
			break;
		case huni_hud.EInfoMsg.TIPS_03:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS03;
			break;
		case huni_hud.EInfoMsg.TIPS_04:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS04;
			break;
		case huni_hud.EInfoMsg.TIPS_05:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS05;
			break;
		case huni_hud.EInfoMsg.TIPS_06:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS06;
			break;
		case huni_hud.EInfoMsg.TIPS_07:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS07;
			break;
		case huni_hud.EInfoMsg.TIPS_08:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS08;
			break;
		case huni_hud.EInfoMsg.TIPS_09:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS09;
			break;
		case huni_hud.EInfoMsg.TIPS_10:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS10;
			break;
		case huni_hud.EInfoMsg.TIPS_11:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS11;
			break;
		case huni_hud.EInfoMsg.TIPS_12:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS12;
			break;
		case huni_hud.EInfoMsg.TIPS_13:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS13;
			break;
		case huni_hud.EInfoMsg.TIPS_14:
			eLabels = gameInfoMessage.ELabels.INFO_TIPS14;
			break;
		case huni_hud.EInfoMsg.TIPS_15:
			eLabels = gameInfoMessage.ELabels.INFO_TIPSMAX;
			break;
		case huni_hud.EInfoMsg.TIPS_16:
			eLabels = gameInfoMessage.ELabels.INFO_FRIEND_1;
			break;
		default:
			break;
		}

		string huniName = SystemManager.GetSaveData().GetHuniName();
		// An empty saved name falls back to system message 6.
		if( huniName == string.Empty ) {
			huniName = getSystemMessageString( 6 );
		}
		string orgMsg = getMessageString( (int)eLabels );
		// Every "%N" in the message is replaced by the name.
		string infoMsg = orgMsg.Replace( "%N", huniName );
		setString( (int)EParts.TEXT, infoMsg );
	}

	/// <summary>
	/// Restarts from FADE_IN_INIT even if a message is already on screen, and replaces its text.
	/// </summary>
	public void Show( huni_hud.EInfoMsg msgID,float fWaitTime)
	{
		m_fWaitTime = fWaitTime;
		m_bUpdate = true;
		m_ePhase = EPhase.FADE_IN_INIT;
		setMsg( msgID );
		setVisibleFlag( (int)EParts.BG, true );
	}

	/// <summary>
	/// Stops updates and resets the timer. The background is set fully transparent as well as
	/// invisible, so a later Show begins from zero alpha.
	/// </summary>
	public void Hide()
	{
		m_fTime = 0.0f;
		m_bUpdate = false;
		setColor((int)EParts.BG, new Color(1.0f, 1.0f, 1.0f,0.0f) );
		setVisibleFlag( (int)EParts.BG, false );
	}
}
