/// <summary>
/// ItemShopCommonHud.
/// </summary>
public class ItemShopCommonHud : HudBase
{
	/// <summary>
	/// Child slot numbers on the position node; the description text is attached at
	/// TEXT_DESCRIPTION.
	/// </summary>
	private enum EPosNo
	{
		BTN_BACK,
		TEXT_DESCRIPTION,
	}

	private enum EPhase
	{
		NONE,
		
		TELDANOR_IN,
		TELDANOR_UPDATE,
		TELDANOR_OUT,
		
		MAIN_IN,
		MAIN,
		
		SUBWINDOW_IN,
		SUBWINDOW,
	}
	
	private enum EAnmLst
	{
		POSITION,
		BG,

	}
	
	/// <summary>
	/// Object slots created in init. getNumObject returns MAX as the object count, so a new part
	/// belongs before MAX.
	/// </summary>
	private enum EParts
	{
		POS, //アトラスの方で半分（縦横）の位置を知りたい
		BG, //背景
		TEXT_DESCRIPTION,
		
		MAX,
		NONE,
	}
	
	private ItemListTextParam m_Param;
	
	//共通ノード
	private ICommonHud m_HudCom;
	private bool m_bTouch;
	/// <summary>
	/// Message id of the description text. SetTextParam sets it and init reads it, so SetTextParam
	/// must be called first.
	/// </summary>
	private int m_textID;
	
	//コンストラクタ
	public ItemShopCommonHud()
	{
	}
	

	//======================================================
	// オーバーライド
	//============================
	protected override EResourceHud getResourceId()
	{
		return EResourceHud.SHOP_BG;
	}
	
	protected override int getNumObject()
	{
		return (int)EParts.MAX;
	}
	
	protected override EResourceMessage getMessageResourceId()
	{
		return EResourceMessage.SHOP;
	}

	protected override void load()
	{
	}

	//pos用のノード作る
	protected override void init()
	{
		//半分の位置を決めるノード　黒い空き領域を決めるのに使用する。
		HudObj posObj = createPatanm( (int)EParts.POS, (int)EAnmLst.POSITION );
		// The position node stays hidden and serves only as the parent of the description text.
		posObj.SetVisibleFlag( false );

		//位置決めしていないと、作られることはない。
		posObj.LateUpdate();

		//背景作る
		HudObj bgObj = createPatanm( (int)EParts.BG, (int)EAnmLst.BG );
		bgObj.SetVisibleFlag( true );
		
		//テキスト作る
		HudObj textObj = createText( (int)EParts.TEXT_DESCRIPTION, m_textID );
		// The text style comes from the ItemListTextParam that SetTextParam stored.
		setTextParameter( textObj, m_Param.m_Text, 0 );
		
		//ファミリーツリー
		addChild( posObj, textObj, (int)EPosNo.TEXT_DESCRIPTION );
		
		//各々共通部を更新する
		m_HudCom = SystemManager.GetCommonHud();
		m_HudCom.InitCommon();
		
        // The buttons become touchable again on every init.
        SetButtonTouchFlg(true);
	}

	protected override void update()
	{
		//共通処理の更新
		m_HudCom.Update();
	}

	protected override void lateUpdate()
	{
		m_HudCom.LateUpdate();
	}
	
	//終了処理
	public void End()
	{

	}


	public void SetTextParam( ItemListTextParam Param, shopMessage.ELabels tileTextNo )
	{
		m_Param = Param;
		
		m_textID = (int)tileTextNo;
	}
	

	public void DrawChangeText( bool yesDrawFlg )
	{
		//テキスト
		setVisibleFlag( (int)EParts.TEXT_DESCRIPTION, yesDrawFlg );
	}
	
	public void SetButtonTouchFlg( bool yesTouch )
	{
		// The flag is kept here and also passed to m_HudCom. m_HudCom is assigned in init, so this
		// call needs init to have run.
		m_bTouch = yesTouch;
		m_HudCom.SetTouchFlg( m_bTouch );
	}

	public void PushFlgClear()
	{
		m_HudCom.PushBtnFlgClear();
	}
	
	public bool IsPushBack()
	{
		// Reads the back press from the common HUD, whose push flags PushFlgClear resets.
		return m_HudCom.IsPushBtn( CommonHud.EPush.BACK );
	}

}	// ItemShopCommonHud
