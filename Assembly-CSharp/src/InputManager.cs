/*
 * Gathers keyboard, axis, touch and editor mouse input once per frame into a bit mask of
 * EInputCode flags. updateKey rebuilds the pressed mask from scratch, and Update then derives edge
 * masks by comparing it with the previous frame's mask. The IsPress, IsTrigger, IsRepeat and
 * IsRelease pairs return either a whole mask or a test for one code. The remaining getters return
 * the axis values and touch positions stored by the last update.
 */
using UnityEngine;

public class InputManager
{
	private int		m_iPress;
	private	int		m_iTrigger;
	private	int		m_iRepeat;
	private	int		m_iRelease;
	private	int		m_iOld;
	
	private float	m_fXAxisValue;
	private float	m_fYAxisValue;
	
	private Vector2	m_vTouchStartPosition;
	private Vector2	m_vTouchPosition;
	private Vector2	m_vTouchDeltaPosition;

	public InputManager()
	{
		m_iPress		= 0;
		m_iTrigger		= 0;
		m_iRepeat		= 0;
		m_iRelease		= 0;
		m_iOld			= 0;
		
		m_vTouchStartPosition	= Vector2.zero;
		m_vTouchPosition		= Vector2.zero;
		m_vTouchDeltaPosition	= Vector2.zero;
	}
	//---------------------
	//更新処理
	//---------------------
	public void Update()
	{
		updateKey();
		
		// Trigger means pressed now but not last frame, repeat means pressed in both frames, and
		// release means pressed only last frame. Example: old LEFT and now LEFT|DECISION give
		// trigger DECISION, repeat LEFT and release 0.
		m_iTrigger	= m_iPress & ~m_iOld;
		m_iRepeat	= m_iPress &  m_iOld;
		m_iRelease	= ~m_iPress & m_iOld;
		
		// Storing the mask here lets the next call detect edges, so calling Update twice in one
		// frame would turn every trigger into a repeat.
		m_iOld		= m_iPress;
	}
	//---------------------
	//Press取得
	//---------------------
	public int IsPress()
	{
		return m_iPress;
	}
	public bool IsPress( EInputCode code )
	{
		return ( ( IsPress() & (int)code ) != 0 )? true : false;
	}
	//---------------------
	//Trigger取得
	//---------------------
	public int IsTrigger()
	{
		return m_iTrigger;
	}
	public bool IsTrigger( EInputCode code )
	{
		return ( ( IsTrigger() & (int)code ) != 0 )? true : false;
	}
	//---------------------
	//リピート取得
	//---------------------
	public int IsRepeat()
	{
		return m_iRepeat;
	}
	public bool IsRepeat( EInputCode code )
	{
		return ( ( IsRepeat() & (int)code ) != 0 )? true : false;
	}
	//---------------------
	//リリース取得
	//---------------------
	public int IsRelease()
	{
		return m_iRelease;
	}
	public bool IsRelease( EInputCode code )
	{
		return ( ( IsRelease() & (int)code ) != 0 )? true : false;
	}
	
	//--------------------------
	//X軸方向の入力量取得
	//--------------------------
	public float GetXAxisValue()
	{
		return m_fXAxisValue;
	}
	//--------------------------
	//Y軸方向の入力量取得
	//--------------------------
	public float GetYAxisValue()
	{
		return m_fYAxisValue;
	}
	//--------------------------
	//タッチ開始位置取得
	//--------------------------
	public Vector2 GetTouchStartPosition()
	{
		return m_vTouchStartPosition;
	}
	//--------------------------
	//タッチ座標取得
	//--------------------------
	public Vector2 GetTouchPosition()
	{
		return m_vTouchPosition;
	}
	//--------------------------
	//タッチ座標変化量取得
	//--------------------------
	public Vector2 GetTouchDeltaPosition()
	{
		return m_vTouchDeltaPosition;
	}

	//-------------------------
	// キー情報更新
	//-------------------------
	private void updateKey()
	{
		// Cleared on each call, so a bit stays set only while its source is active this frame.
		m_iPress = 0;
		
		// 水平入力
		m_fXAxisValue	= Input.GetAxis( "Horizontal" );
		if( Mathf.Abs( m_fXAxisValue ) > 0.0f )
		{
			// Any non-zero axis value, however small, counts as a press in its direction.
			m_iPress |= ( m_fXAxisValue < 0f )? (int)EInputCode.LEFT : (int)EInputCode.RIGHT;
		}
		
		// 垂直入力
		m_fYAxisValue	= Input.GetAxis( "Vertical" );
		if( Mathf.Abs( m_fYAxisValue ) > 0.0f )
		{
			m_iPress |= ( m_fYAxisValue < 0f )? (int)EInputCode.DOWN : (int)EInputCode.UP;
		}
		
		// 1
		if( Mathf.Abs( Input.GetAxis( "Fire1" ) ) > 0.0f )
		{
			m_iPress |= (int)EInputCode.DECISION;
		}
		// 2
		if( Debug.isDebugBuild == true )
		{
			if( Mathf.Abs( Input.GetAxis( "Fire2" ) ) > 0.0f )
			{
				m_iPress |= (int)EInputCode.DEBUG;
			}
			// 'd'
			if( Input.GetKeyDown( KeyCode.D ) == true )
			{
				// GetKeyDown is true only on the frame the key goes down, so this source sets
				// DEBUG for a single frame.
				m_iPress |= (int)EInputCode.DEBUG;
			}
		}
		// キャンセル
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKey( KeyCode.Escape ) == true )
			{
				// GetKey stays true while Escape is held, so this bit repeats like the other held
				// inputs.
				m_iPress |= (int)EInputCode.ANDROID_BACK;
			}
		}

		// タッチ先頭取得
		if( Input.touchCount > 0 )
		{
			Touch touch	= Input.GetTouch( 0 );
			
			Vector2	pos	= touch.position;
			// Y is flipped so positions are measured from the top of the screen, and the direction
			// tests below use the flipped values.
			pos.y		= Screen.height - pos.y;
			
			if( touch.phase == TouchPhase.Began )
			{
				m_vTouchStartPosition	= pos;
				// Setting both positions to the new touch makes the delta zero on the frame a
				// touch begins.
				m_vTouchPosition		= pos;
			}
			else
			{
			}
			
			// Only the first touch is tracked, and the delta is the movement since the position
			// stored on the previous update.
			m_vTouchDeltaPosition	= pos - m_vTouchPosition;
			
			m_vTouchPosition		= pos;
			
			// 水平移動量
			if( Mathf.Abs( m_vTouchDeltaPosition.x ) > 0.0f )
			{
				m_iPress |= ( m_vTouchDeltaPosition.x < 0f )? (int)EInputCode.LEFT : (int)EInputCode.RIGHT;
			}
			
			// 垂直移動量
			if( Mathf.Abs( m_vTouchDeltaPosition.y ) > 0.0f )
			{
				m_iPress |= ( m_vTouchDeltaPosition.y < 0f )? (int)EInputCode.DOWN : (int)EInputCode.UP;
			}
		}
		// エディタならマウス情報をタッチ情報として使う
		else if( Application.isEditor )
		{
			Vector2	pos	= Input.mousePosition;
			pos.y		= Screen.height - pos.y;

			if( Input.GetMouseButtonDown( 0 ) )
			{
				// A fresh click resets the start and current position, so the delta set below is
				// zero on that frame.
				m_vTouchStartPosition	= pos;
				m_vTouchPosition		= pos;
			}
			else if( Input.GetMouseButtonUp( 0 ) )
			{
			}
			else if( Input.GetMouseButton( 0 ) )
			{
				Vector2	delta		= pos - m_vTouchPosition;
				
				// 水平移動量
				if( Mathf.Abs( delta.x ) > 0.0f )
				{
					m_iPress |= ( delta.x < 0f )? (int)EInputCode.LEFT : (int)EInputCode.RIGHT;
				}
				
				// 垂直移動量
				if( Mathf.Abs( delta.y ) > 0.0f )
				{
					m_iPress |= ( delta.y < 0f )? (int)EInputCode.DOWN : (int)EInputCode.UP;
				}
			}
			
			// Delta and position are refreshed every frame even with no button held, but direction
			// bits are set only while the button is held.
			m_vTouchDeltaPosition	= pos - m_vTouchPosition;
			m_vTouchPosition		= pos;
		}
		else
		{
			// With neither touch nor the editor mouse, the delta is cleared but the last positions
			// are kept.
			m_vTouchDeltaPosition	= Vector2.zero;
		}
	}
}
