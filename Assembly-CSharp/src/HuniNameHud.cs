/*
 * Draws a floating name label over a character. init, or FriendNameChange for a friend's name,
 * builds three background pieces sized from an estimate of the name's width, adds a text part, and
 * leaves everything hidden. Show and Hide(true) set the phase that update advances each frame,
 * fading the backgrounds and the text together. updatePosition keeps the label above the transform
 * given to SetParentTransform. It relies on the centre piece's rect and the right piece's width
 * measured during the build, so a build must run before the label is shown.
 */
using UnityEngine;

public class HuniNameHud : HudBase
{ 
	/// <summary>
	/// Animation numbers passed to createPatanm. Only BG_L, BG_C and BG_R are used in this class.
	/// </summary>
	private enum EAnmLst {
		POSITION=0,
		ARROW00,
		ARROW01,
		ARROW02,
		INFO_PANEL,
		CAM_IN,
		CAM_IN_PUSH,
		CAM_OUT,
		CAM_OUT_PUSH,
		BG_L,
		BG_C,
		BG_R,
	}

	/// <summary>
	/// Part slots for this HUD; MAX is the slot count returned by getNumObject.
	/// </summary>
	private enum EParts
	{
		BG_L=0,
		BG_C,
		BG_R,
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

	/// <summary>
	/// Both fade durations are in seconds.
	/// </summary>
	private const float m_fFadeInTime=0.5f;
	private const float m_fFadeOutTime=0.5f;
	
	/// <summary>
	/// Seconds since the current fade began. Show and Hide(false) reset the phase and the timer
	/// around it.
	/// </summary>
	private float m_fTime;
	private bool m_bUpdate;
	private EPhase m_ePhase;
	/// <summary>
	/// Base text colour; the fades only ever replace its alpha.
	/// </summary>
	private Color m_TextColor;
	private static int m_NameCountTest=0;
	private bool m_ShowHuniName;
	private Transform m_HuniTransform;
	/// <summary>
	/// Screen rect of the stretched centre piece, used by updatePosition to centre the label and to
	/// place the right piece at its edge.
	/// </summary>
	private Rect m_RectTextBG;
	/// <summary>
	/// Width of the right side piece, which updatePosition also uses as the offset of the left
	/// piece.
	/// </summary>
	private float m_SubBgWidth;
	protected override EResourceHud getResourceId(){return EResourceHud.GAME;}
	protected override int  getNumObject(){return (int)EParts.MAX;}

	protected override EResourceMessage getMessageResourceId(){return EResourceMessage.GAME_INFO;}

	protected override void init()
	{
		string huniName = SystemManager.GetSaveData().GetHuniName();
		// An empty saved name falls back to system message 6.
		if( huniName == string.Empty ) {
			huniName = getSystemMessageString( 6 );
		}

		// Estimates the drawn width in units of an average capital letter. Narrow letters count
		// less and wide ones more, and any character outside A–Z and a–z counts 1.3. Example:
		// "Jim" gives 0.8 + 0.4 + 1.1 = 2.3, which becomes 2.76 when the language is Japanese.
		float textLength = 0.0f;
		for( int i=0;i<huniName.Length;i++)
		{
			if(huniName[i]>='A' && huniName[i]<='Z') {
				switch(huniName[i]) {
				case 'I': textLength += 0.4f; break;
				case 'J': textLength += 0.8f; break;
				case 'W': textLength += 1.2f; break;
				case 'M': textLength += 1.2f; break;
				default: textLength += 1.0f; break;
				}
			}
			else if(huniName[i]>='a' && huniName[i]<='z') {
				switch(huniName[i]) {
				case 'i': textLength += 0.4f; break;
				case 'j': textLength += 0.4f; break;
				case 'l': textLength += 0.4f; break;
				case 'w': textLength += 1.1f; break;
				case 'm': textLength += 1.1f; break;
				default: textLength += 0.75f; break;
				}
			}
			else {
				textLength += 1.3f;
			}
		}
		// The centre piece is stretched horizontally by the width estimate, so longer names get a
		// wider panel.
		HudObj panel=createPatanm( (int)EParts.BG_C,(int)EAnmLst.BG_C);
		float yScale=1.0f;
		if(SystemManager.GetLanguage()==ELanguage.JAPANESE) {
			textLength *= 1.2f;
			yScale = 1.2f;
		}
		panel.SetScale( new Vector2(textLength,yScale));
		// LateUpdate is run on the panel before GetRect(0). The rect read right after it is the
		// one stored for positioning.
		panel.LateUpdate();
		m_RectTextBG = panel.GetRect(0);

		HudObj panelBGL=createPatanm( (int)EParts.BG_L,(int)EAnmLst.BG_L);
		// The side pieces keep a width scale of 1 and only take the taller y scale, so they stay
		// end caps around the stretched centre.
		if(SystemManager.GetLanguage()==ELanguage.JAPANESE) {
			panelBGL.SetScale( new Vector2(1.0f,yScale));
		}
		HudObj panelBGR=createPatanm( (int)EParts.BG_R,(int)EAnmLst.BG_R);
		if(SystemManager.GetLanguage()==ELanguage.JAPANESE) {
			panelBGR.SetScale( new Vector2(1.0f,yScale));
		}
		panelBGR.LateUpdate();
		m_SubBgWidth=panelBGR.GetRect(0).width;

		HudObj text=createText( (int)EParts.TEXT, huniName );
		setTextParameter( text, CommonHudParameter.m_HuniName ,(int)SystemManager.GetLanguage());
		// Only the first entry of m_HuniName is used as the fade base colour, whatever the
		// language.
		m_TextColor = CommonHudParameter.m_HuniName[0].m_color;
		// The text is attached as a child of the centre panel.
		addChild(panel,text,0);


		// Clears the follow target. updatePosition does nothing until SetParentTransform is called
		// again.
		m_HuniTransform = null;
		// The label always ends the build hidden and not updating.
		Hide( false );
    }

	/// <summary>
	/// Repeats the init build into the same part slots, but takes the name from the friend list
	/// entry at the current display index. The index argument only appears in the log line.
	/// </summary>
	public void FriendNameChange( int  index)
	{
		int displayFriend = 0;
		dispFriend df = SystemManager.GetDispFriend();
		displayFriend = df.GetDisplayFriendIndex();
		string huniName = Common.GlobalWork.GetFriendListData( displayFriend ).fdata.name;

		if( huniName == string.Empty ) {
			huniName = getSystemMessageString( 6 );
		}

		float textLength = 0.0f;
		for( int i=0;i<huniName.Length;i++)
		{
			if(huniName[i]>='A' && huniName[i]<='Z') {
				switch(huniName[i]) {
				case 'I': textLength += 0.4f; break;
				case 'J': textLength += 0.8f; break;
				case 'W': textLength += 1.2f; break;
				case 'M': textLength += 1.2f; break;
				default: textLength += 1.0f; break;
				}
			}
			else if(huniName[i]>='a' && huniName[i]<='z') {
				switch(huniName[i]) {
				case 'i': textLength += 0.4f; break;
				case 'j': textLength += 0.4f; break;
				case 'l': textLength += 0.4f; break;
				case 'w': textLength += 1.1f; break;
				case 'm': textLength += 1.1f; break;
				default: textLength += 0.75f; break;
				}
			}
			else {
				textLength += 1.3f;
			}
		}
		HudObj panel=createPatanm( (int)EParts.BG_C,(int)EAnmLst.BG_C);
		float yScale=1.0f;
		if(SystemManager.GetLanguage()==ELanguage.JAPANESE) {
			textLength *= 1.2f;
			yScale = 1.2f;
		}
		panel.SetScale( new Vector2(textLength,yScale));
		panel.LateUpdate();
		m_RectTextBG = panel.GetRect(0);

		HudObj panelBGL=createPatanm( (int)EParts.BG_L,(int)EAnmLst.BG_L);
		if(SystemManager.GetLanguage()==ELanguage.JAPANESE) {
			panelBGL.SetScale( new Vector2(1.0f,yScale));
		}
		HudObj panelBGR=createPatanm( (int)EParts.BG_R,(int)EAnmLst.BG_R);
		if(SystemManager.GetLanguage()==ELanguage.JAPANESE) {
			panelBGR.SetScale( new Vector2(1.0f,yScale));
		}
		panelBGR.LateUpdate();
		m_SubBgWidth=panelBGR.GetRect(0).width;

		Debug.Log(index+" Name = "+huniName );
		HudObj text=createText( (int)EParts.TEXT, huniName );
		
		setTextParameter( text, CommonHudParameter.m_HuniName ,(int)SystemManager.GetLanguage());
		m_TextColor = CommonHudParameter.m_HuniName[0].m_color;
		addChild(panel,text,0);


		m_HuniTransform = null;
		Hide( false );
    }

	protected override void update()
	{
		// After Hide(false), nothing runs here, including the position update at the end.
		if(!m_bUpdate) {
			return;
		}

		switch( m_ePhase ) {
		// The alpha is set to zero before the pieces are made visible, and the label is placed
		// immediately, so the first visible frame is transparent and already in position.
		case EPhase.FADE_IN_INIT:
			m_ePhase = EPhase.FADE_IN;
			m_fTime = 0.0f;
			Color oneColor = m_TextColor;
			oneColor.a = 0.0f;
			setAlphaBG( oneColor.a );
			setColor( (int)EParts.TEXT, oneColor);
			drawChangePanel(true);
			updatePosition();
			break;
		case EPhase.FADE_IN:
			m_fTime += Time.deltaTime;
			Color color = m_TextColor;
			// Alpha grows linearly with time; for example, 0.25 s gives 0.25 / 0.5 = 0.5. The
			// phase ends on the first frame after 0.5 s.
			color.a = m_fTime/m_fFadeInTime;
			setAlphaBG( color.a );
			setColor( (int)EParts.TEXT, color);
			if(m_fTime > m_fFadeInTime) {
				m_ePhase = EPhase.MAIN_INIT;
			}
			break;
		case EPhase.MAIN_INIT:
			m_ePhase = EPhase.MAIN;
			break;
		// MAIN holds the label until Hide(true) sets FADE_OUT_INIT.
		case EPhase.MAIN:
			break;
		case EPhase.FADE_OUT_INIT:
			m_ePhase = EPhase.FADE_OUT;
			m_fTime = 0.0f;
			break;
		case EPhase.FADE_OUT:
			m_fTime += Time.deltaTime;
			Color color2 = m_TextColor;
			// Alpha falls from 1 to 0 over 0.5 s. Once the time passes 0.5 s, Hide(false) stops
			// all updates and hides the backgrounds.
			color2.a = (m_fFadeOutTime-m_fTime)/m_fFadeOutTime;
			setAlphaBG( color2.a );
			setColor( (int)EParts.TEXT, color2);
			if(m_fTime > m_fFadeOutTime) {
				Hide( false );
			}
			break;
		}
		// Runs on every updated frame, so the label follows a moving target in every phase.
		updatePosition();
	}

	protected override void lateUpdate()
	{

	}



	public void SetParentTransform( Transform posParent)
	{
		m_HuniTransform = posParent;
	}

	public void Show()
	{
		Debug.Log("Show!!");
		m_bUpdate = true;
		m_ePhase = EPhase.FADE_IN_INIT;
	}

	/// <summary>
	/// Hide(true) only sets the fade-out phase, which advances only while m_bUpdate is already
	/// true. Hide(false) stops updates and hides the backgrounds at once.
	/// </summary>
	public void Hide(bool yesFadeOut)
	{
		Debug.Log("Hide!!");
		if(yesFadeOut) {
			m_ePhase = EPhase.FADE_OUT_INIT;
		}
		else {
			m_fTime = 0.0f;
			m_bUpdate = false;
			drawChangePanel( false );
		}	
	}

	private void updatePosition()
	{
		if(m_HuniTransform != null) {
			// Anchors 2 units above the target. The viewport point is shifted and its y is flipped
			// into base-screen units. A target at the viewport centre maps to (0,0), and points
			// higher on screen get negative y.
			Vector3 pos = m_HuniTransform.position;
			pos.y += 2.0f;
			Vector3 point = camera_script_base.WorldToViewportPoint( pos );
			point.x -= 0.5f;
			point.y += 0.5f;
			Vector3 point2 = new Vector3(point.x*SystemManager.GetBaseScreenWidth(),(point.y*(-1.0f)+1.0f)*SystemManager.GetBaseScreenHeight(),0.0f);
			// Moves the centre piece left by half its width and up by twice its height, so the
			// label sits centred above the anchor.
			point2.x -= m_RectTextBG.width*0.5f;
			point2.y -= m_RectTextBG.height*2.0f;
			setPosition( (int)EParts.BG_C,point2);
			Vector2 posB = point2;
			// The right piece starts at the centre piece's right edge. The left piece ends at its
			// left edge, using the right piece's width.
			posB.x = point2.x + m_RectTextBG.width;
			setPosition((int)EParts.BG_R,posB);
			posB.x = point2.x - m_SubBgWidth;
			setPosition((int)EParts.BG_L,posB);
		}
	}

	/// <summary>
	/// The backgrounds are tinted white with the given alpha; the text is faded separately with
	/// m_TextColor.
	/// </summary>
	private void setAlphaBG( float alpha)
	{
		setColor( (int)EParts.BG_C, new Color(1.0f,1.0f,1.0f,alpha) );
		setColor( (int)EParts.BG_L, new Color(1.0f,1.0f,1.0f,alpha) );
		setColor( (int)EParts.BG_R, new Color(1.0f,1.0f,1.0f,alpha) );
	}

	/// <summary>
	/// Only the three background pieces are toggled here.
	/// </summary>
	private void drawChangePanel( bool yesDraw)
	{
		setVisibleFlag((int)EParts.BG_C,yesDraw);
		setVisibleFlag((int)EParts.BG_L,yesDraw);
		setVisibleFlag((int)EParts.BG_R,yesDraw);
	}
}
