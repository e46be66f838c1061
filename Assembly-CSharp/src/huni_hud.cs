/*
 * Builds the main game HUD. It owns a fade, an info panel and a name label, and passes load, init,
 * update and lateUpdate on to them. It creates four buttons, and records the last one pressed so
 * other code can poll it with GetPushFlg and clear it with PushClear. Holding a press in either
 * side strip of an upper screen band requests camera rotation every frame.
 */
using UnityEngine;

public class huni_hud : HudBase
{
	public enum EParts
	{
		ARROW01=0,
		ARROW02,
		CAM_ROLL_X,
		CAM_ZOOM,	
		MAX,
		/// <summary>
		/// NONE is 5, outside the created slots 0–3, so it never equals a real part.
		/// </summary>
		NONE=5
	}

	private enum EAnmLst {
		POSITION=0,
		ARROW00,
		ARROW01,
		ARROW02,
		INFO_PANEL,
		CAM_ROLL_UP,	
		CAM_ROLL_DOWN,	
		CAM_ZOOM_IN,
		CAM_ZOOM_OUT,
	}

	public enum EInfoMsg
	{
		SLEEP=0,
		SLEEP2,
		HUNI_PLUS_1,
		HUNI_PLUS_2,
		HUNI_ANGRY,	
		START,	
		CHANGE_NAME,
		TIPS_01,
		TIPS_02,
		TIPS_03,
		TIPS_04,	
		TIPS_05,
		TIPS_06,
		TIPS_07,	
		TIPS_08,	
		TIPS_09,
		TIPS_10,
		TIPS_11,
		TIPS_12,	
		TIPS_13,
		TIPS_14,
		TIPS_15,	
		TIPS_16,

	}

	private enum EPosNo
	{
		TITLE=0,	
		BTN_PLAY,	
		BTN_MORE,	
		BTN_SOUND,	
	}

	private enum EPhase
	{
		NONE=0,
		MAIN,
	}
	
	private Fade m_Fade;
	private InfoHud m_Info;
	
	private float m_time;
	private EPhase m_phase,m_oldPhase;
	private EParts m_ePushParts;
	
	private bool m_CamRollUp;
	private bool m_CamZoomIn;

	private HuniNameHud m_HuniName;


    private HudButton   main_;
    private HudButton   main2_;

    private Vector2 v_start_;
    private bool    old_touch_;

	protected override EResourceHud getResourceId(){return EResourceHud.GAME;}
	protected override int  getNumObject(){return (int)EParts.MAX;}

	/// <summary>
	/// The child HUDs exist from construction. load must run before init, because init calls their
	/// Init after load has called their Load.
	/// </summary>
	public huni_hud()
	{
		m_Fade = new Fade();
		m_Info = new InfoHud();
		m_HuniName = new HuniNameHud();
	}
	
	protected override void load()
	{
		// The fade is set up and registered in the front draw layer so it draws over the HUD.
		m_Fade.FadeOut(0.0f,0.0f);

		SystemManager.GetDrawManager().Add( m_Fade, EDrawOt.FRONT );
		m_Info.Load();
		m_HuniName.Load();
		
	}
	/*---------------------------------------------------------------*/
	protected override void init()
	{
        main_         = (HudButton)createButton((int)EParts.ARROW01,(int)EAnmLst.ARROW01, 0, new PushButtonFunc(callBackPushBtn), new ActiveButtonFunc(callActiveButtonFunc));
		main_         .SetVisibleFlag(true);
        main2_        = (HudButton)createButton((int)EParts.ARROW02,(int)EAnmLst.ARROW02, 0, new PushButtonFunc(callBackPushBtn), new ActiveButtonFunc(callActiveButtonFunc));
		main2_        .SetVisibleFlag(true);
		// The camera buttons use the push callback only, and start on the up and zoom-in
		// animations to match the flags set to true at the end of init.
		HudObj button = createButton( (int)EParts.CAM_ROLL_X, (int)EAnmLst.CAM_ROLL_UP, 0, new PushButtonFunc(callBackPushBtn) );
		button.SetVisibleFlag(true);
		button        = createButton( (int)EParts.CAM_ZOOM, (int)EAnmLst.CAM_ZOOM_IN, 0, new PushButtonFunc(callBackPushBtn) );
		button.SetVisibleFlag(true);
		
        v_start_.Set( 0.0f, 0.0f );

		changePhase( m_phase );
		m_Info.Init();
		m_HuniName.Init();
		
		// The info panel and name label start hidden, with no fade.
		InfoPanelHide();
		HuniNameHide( false );
		m_ePushParts = EParts.NONE;
		m_CamRollUp = true;
		m_CamZoomIn = true;
    }

	public void FriendNameChange( int  index)
	{
		m_HuniName.FriendNameChange( index );
	}

	/*---------------------------------------------------------------*/
	protected override void update()
	{
		m_Info.Update();
		m_HuniName.Update();
        //カメラ制御メモ(実験)
        if ( Input.GetMouseButton( 0 ) ) {
            // Input.mousePosition has its origin at the bottom left, so the 65%–80% height band
            // lies in the upper part of the screen.
            Vector2 v = Input.mousePosition;
			
			// The first frame of a press records where it started.
			if( old_touch_ == false ) {
				v_start_ = v;
			}
            if(v_start_.y > Screen.height*0.65f && v_start_.y < Screen.height*0.8f) {
	            if(v.y > Screen.height*0.65f && v.y < Screen.height*0.8f) {
		            // Both the start point and the current point must lie in the same strip (the
		            // leftmost or rightmost 13% of the width) for the rotation to fire. It fires
		            // with ±1.5 on every frame the press is held there.
		            if ( v.x < Screen.width * 0.13f ) {
						if( v_start_.x < Screen.width * 0.13f ) {
			                camera_script_base.ReqRot( -1.5f );
						}
		            }
		            if ( v.x > Screen.width * 0.87f ) {
						if( v_start_.x > Screen.width * 0.87f ) {
			                camera_script_base.ReqRot( 1.5f );
						}
		            }
	            }
	        }
			old_touch_ = true;
        }
        else {
			old_touch_ = false;
		}
		
	}
	
	protected override void lateUpdate(){
		m_Info.LateUpdate();
		m_HuniName.LateUpdate();
	}
	/*---------------------------------------------------------------*/
	private void changePhase( EPhase nextPhase )
	{
	}

	private void callBackPushBtn( uint uiId )
	{
		// Every button press is recorded, including the arrows, and it stays recorded until
		// PushClear is called or another button is pressed.
		m_ePushParts = (EParts)(int)uiId;

		switch( m_ePushParts ) {
		case EParts.CAM_ROLL_X:
			// Each press flips the state and swaps the button's animation to match.
			m_CamRollUp = !m_CamRollUp;
			if( m_CamRollUp ) {
				changeAnimation((int)m_ePushParts,(int)EAnmLst.CAM_ROLL_UP);
			}
			else {
				changeAnimation((int)m_ePushParts,(int)EAnmLst.CAM_ROLL_DOWN);
			}
			break;
		case EParts.CAM_ZOOM:
			m_CamZoomIn = !m_CamZoomIn;
			if( m_CamZoomIn ) {
				changeAnimation((int)m_ePushParts,(int)EAnmLst.CAM_ZOOM_IN);
			}
			else {
				changeAnimation((int)m_ePushParts,(int)EAnmLst.CAM_ZOOM_OUT);
			}
			break;
		}
	}

	private void callActiveButtonFunc( uint uiId )
	{
	}

	public EParts GetPushFlg()
	{
		return m_ePushParts;
	}

	public void PushClear()
	{
		m_ePushParts = EParts.NONE;
	}

	public void InfoPanelShow( EInfoMsg id ,float fWaitTime)
	{
		m_Info.Show( id, fWaitTime );
	}

	public void InfoPanelHide()
	{
		m_Info.Hide();
	}

	public void HuniNameSetPosParent( Transform posParent)
	{
		m_HuniName.SetParentTransform( posParent );
	}
	public void HuniNameShow()
	{
		Debug.Log("NameShow");
		m_HuniName.Show();
	}

	public void HuniNameHide(bool yesFadeOut)
	{
		m_HuniName.Hide( yesFadeOut );
	}

	public void End()
	{
	}

	/// <summary>
	/// Sets visibility on all four buttons. Either way, it hides the info panel and the name label
	/// without a fade.
	/// </summary>
	public void DrawChange( bool yesDraw )
	{
		for( int no=0;no<(int)EParts.MAX;no++) {
			setVisibleFlag(no,yesDraw);
		}
		InfoPanelHide();
		HuniNameHide( false );
	}
}
