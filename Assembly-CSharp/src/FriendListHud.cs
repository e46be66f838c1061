/*
 * Builds and runs a scrollable friend list: one tab panel with up and down arrows and an invite
 * button, plus one Friend row HUD for each InitData passed to the constructor. SetTextParam must
 * be called before Init, since both the panel and every row read text styles from it. Each frame,
 * update advances the scroll phase and offset. lateUpdate then clamps the offset, applies it to
 * every row and clears the press flags, so the IsPush queries are valid only between the two. Rows
 * keep their select and display state in the shared InitData objects, and UpdateFriendDisplay
 * mirrors that state into the save data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FriendListHud : HudBase
{
	// ボタンアニメーションリスト
	private enum EAnmLst
	{
		WINDOW_SNACK = 0,
		WINDOW_TOY,
		WINDOW_HUNI,
		ARROW_UP,
		ARROW_DOWN,
		MARK_NEW,
		WINDOW_FRIEND,
		INVITE_BUTTON,
	}

	// パーツ
	private enum EParts
	{
		BTN_TAB = 0,		// タブボタン
		TEXT,				// タブテキスト
		MARK_NEW,		// NEWマーク
		ARROW_UP,			// 矢印上
		ARROW_DOWN,			// 矢印下
		INVITE_BUTTON, // 招待ボタン
		INVITE_BUTTON_TEXT, // 招待文字列
		MAX,
		NONE,
	}

	// 位置
	private enum EPos
	{
		TAB_TEXT = 0,		// タブテキスト
		ARROW_UP,			// 矢印上
		ARROW_DOWN,			// 矢印下
		ITEM_01,			// アイテム１
		ITEM_02,			// アイテム２
		ITEM_03,			// アイテム３
		ITEM_04,			// アイテム４
		BUTTON_TAB,			// 上段タブボタン
		MARK_NEW,		// NEWマーク
		SCISSOR_RECT,	// リストの表示範囲
		INVITE_BUTTON, // 招待ボタン
		INVITE_BUTTON_TEXT, // 招待文字列
	}

	public enum EMode
	{
		FRIEND = 0,  // 友達リスト
		FRIEND_INVITE_WINDOW,  // 友達リストを友達申請の際のリストの表示
		FRIEND_REMOVE_WINDOW,  // 登録リストを上に上げて、削除する際のリストの表示
	}

	/// <summary>
	/// Each *_INIT phase lasts one frame, setting the timer and start offset before handing over to
	/// its running phase; finished scrolls go back through MAIN_INIT, which clears the auto-scroll
	/// and arrow flags.
	/// </summary>
	private enum EPhase
	{
		ARROW_UP_INIT,
		ARROW_UP,
		ARROW_DOWN_INIT,
		ARROW_DOWN,
		MAIN_INIT,
		MAIN,
	}

	// リストに表示する数
	private const int m_kListDrawItemNum = 4;

	// アローを動かす時間
	private const float m_kArrowMoveTime = 0.3f;

	// 縦幅補正値
	private readonly float m_k_fScreenHeightRate;

	// モード
	private EMode m_mode = EMode.FRIEND;

	/// <summary>
	/// Tab type; init only picks the tab animation and text style when this is NONE.
	/// </summary>
	private ItemDef.EFriendType m_type = ItemDef.EFriendType.NONE;

	// テキストパラメータ
	private FriendListTextParam m_Param = null;

	// 友達データ
	public class InitData
	{
		public InitData(int id, ItemDef.EFriendType type, string name, bool bSelect, bool bDisplay)
		{
			this.id = id;
			this.type = type;
			this.name = name;
			this.bSelect = bSelect;
			this.bDisplay = bDisplay;
		}

		// ID
		public int				id		= 0;

		// フレンド名
		public string			name	= null;

		// フレンドタイプ
		public ItemDef.EFriendType	type;

		// 押下選択
		public bool				bSelect	= false;

		// 表示/非表示
		public bool				bDisplay= false;
	}

	// 友達データ表示クラス
	private class Friend : HudBase
	{
		protected enum EParts
		{
			PANEL = 0,	// 背景パネル
			MARK_CHECK,	// 選択チェックマーク
			TEXT_NAME,	// 名前
			BUTTON,		// 非表示ボタン
			TEXT_BUTTON,// 非表示ボタンテキスト
			MAX,
		}

		protected enum EAnmLst
		{
			PANEL = 0,		// 背景　非選択
			MARK_CHECK_ON,	// チェックマーク表示
			BTN_OFF,		// ボタン　OFFの時
			BTN_ON,			// ボタン　ONの時
			MARK_CHECK_OFF,	// チェックマーク　非表示
		}

		protected enum EPos
		{
			PANEL = 0,	// 背景パネル
			MARK_CHECK,	// 選択チェックマーク
			TEXT_NAME,	// 名前
			BUTTON,		// ○ボタン
			MAX,
		}

		// 友達データ
		protected FriendListHud.InitData		m_Data = null;

		// テキスト用パラメータ
		protected FriendListTextParam		m_Param = null;

		// プッシュフラグ
		protected bool m_bPushRemove = false;	//  プッシュ 削除、登録拒否
		protected bool m_bPushCheck = false;	// プッシュ チェック

		protected string  m_friendName = null;

		// シザリング領域
		protected	Rect					m_ScissorRect;
		protected	bool					m_bScissor = false;

		// 前面描画フラグ
		protected	bool					m_bDrawWindow = false;

		// 生成
		private Friend()
		{
			m_bScissor = false;
		}

		public Friend( FriendListHud.InitData initData )
		{
			m_Data = initData;
			m_bScissor = false;
		}

		//-----------------------------------------------------------
		// 各種機能個別フック
		//-----------------------------------------------------------

		// UI管理番号取得
		protected override EResourceHud getResourceId()
		{
			// オブジェクトのリソースを取得
			return EResourceHud.FRIEND;
		}

		// オブジェクト個数取得
		protected override int getNumObject()
		{
			return (int)EParts.MAX;
		}

		// メッセージ管理番号取得
		protected override EResourceMessage getMessageResourceId()
		{
			// オブジェクトのリソースを取得
			return EResourceMessage.FRIEND;
		}

		// ロード
		protected override void load()
		{
		}

		// 初期化
		protected override void init()
		{
			SetDrawOt(EDrawOt.FRONT);

			// Requires a scene object named FriendListTextParam with that component; its
			// m_ByeButton style labels the hide button, while the name uses m_Param, which
			// SetTextParam must have set before Init.
			GameObject obj = GameObject.Find( "FriendListTextParam" );
			FriendListTextParam prop = obj.GetComponent<FriendListTextParam>();

			// パネル作成
			HudObj TopPanel = createButton( (int)EParts.PANEL, (int)EAnmLst.PANEL, 1, callBackPushBtn );
			
			// 名前
			HudObj NameText = createText( (int)EParts.TEXT_NAME, m_Data.name );
			setTextParameter( NameText, m_Param.m_FriendName, (int)SystemManager.GetLanguage() );
			addChild( TopPanel, NameText, (int)EPos.TEXT_NAME );

			//-----------------------------------------

			// 非表示の場合
			// ボタン
			HudObj HideButton = createButton( (int)EParts.BUTTON, (int)EAnmLst.BTN_OFF , 2, callBackPushBtn );
			addChild( TopPanel, HideButton, (int)EPos.BUTTON );
			HideButton.StopAnimation();

			// ○ボタン
			NameText = createText( (int)EParts.TEXT_BUTTON, 3 );
			setTextParameter( NameText, prop.m_ByeButton, (int)SystemManager.GetLanguage() );
			addChild( HideButton, NameText, 0 );

			// チェックマーク
			HudObj MarkCheckmark = createPatanm( (int)EParts.MARK_CHECK, (int)EAnmLst.MARK_CHECK_OFF );
			addChild( TopPanel, MarkCheckmark, (int)EPos.MARK_CHECK );
			
			TopPanel.LateUpdate();

			// 表示変更
			if( m_Data.bSelect )
			{
				this.drawChangeYesSelect();

				// 表示
				if( m_Data.bDisplay )
				{
					this.drawChangeYesDisplay();
				}
				else
				{
					this.drawChangeNoDisplay();
				}
			}
			else
			{
				this.drawChangeNoSelect();
			}
		}

		// 更新
		protected override void update()
		{
		}

		// 後更新
		protected override void lateUpdate()
		{
			// プッシュ状態リセット
			m_bPushRemove	= false;	// プッシュ 削除、登録拒否
			m_bPushCheck	= false;	// プッシュ チェック
		}

		// シザリング領域に入っているか
		private bool IsInScissorRect()
		{
			// 画面サイズごとの比率．
			float ratio = Common.Utility.GetBaseScreenHeightRate(Screen.height);

			Rect refRect = getRect(0, 0);

			refRect.y += 2.0f * ratio;
			refRect.height -= 4.0f * ratio;
			
			// refRectがシザリング領域内に入っているか
			if( refRect.x >= m_ScissorRect.x && refRect.x <= m_ScissorRect.x + m_ScissorRect.width &&
				refRect.x + refRect.width <= m_ScissorRect.x + m_ScissorRect.width &&
				refRect.y >= m_ScissorRect.y && refRect.y <= m_ScissorRect.y + m_ScissorRect.height &&
				refRect.y + refRect.height <= m_ScissorRect.y + m_ScissorRect.height
				)
			{
				return true;
			}

			return false;
		}

		// 表示できる友達数が上限値に達しているかどうか
		private bool IsDisplayFriendMax()
		{
			SaveData saveData = SystemManager.GetSaveData();

			// 表示できる友達数上限値取得
			int friendDispMax = saveData.GetDispFriendMax();
			
			short[] dispAll = saveData.GetDisplayFriendAll();
			
			for( int ii = 0; ii < friendDispMax; ++ii )
			{
				if( dispAll[ii] == -1 )
				{
					return false;
				}
			}

			return true;
		}

		//-------------------------------------------------------------
		// 内部関数
		//-------------------------------------------------------------

		// 全体プッシュボタンコールバック
		private void callBackPushBtn(uint uiId)
		{
			// シザリング領域外の場合、ボタン反応させない
			if( m_bScissor && !this.IsInScissorRect() )
			{
				return;
			}

			switch ( (EParts)uiId )
			{
				// パネル
				case EParts.PANEL:
					{
						// ウィンドウ表示
						if( !m_bDrawWindow && m_Data.bSelect )
						{
							SoundManager sm = SystemManager.GetSoundManager();
							sm.PlaySE( ESEId.SEID_001 );
							
							m_bPushCheck = true;
						}

						break;
					}

				// 削除ボタン
				case EParts.BUTTON:
					{
						// ウィンドウ表示
						if( !m_bDrawWindow && m_Data.bSelect )
						{
							SoundManager sm = SystemManager.GetSoundManager();
							sm.PlaySE( ESEId.SEID_001 );
							
							m_bPushRemove = true;
						}

						break;
					}
			}
		}

		//-----------------------------------------------------------
		// 外部露出関数
		//-----------------------------------------------------------

		// シザリングの設定
		public void EnableScissoring( ref Rect refRect)
		{
			m_ScissorRect = refRect;
			setScissoring( 0, m_ScissorRect );
			m_bScissor = true;
		}
		public void DisableScissoring()
		{
			clrScissoring( 0 );
			m_bScissor = false;
		}

		// 最前面描画フラグ
		public void EnableDrawFront( bool enable )
		{
			m_bDrawWindow = enable;

			this.DrawChange( m_bDrawWindow );

			// 表示したら一度 消した後、 表示!!
			if( m_bDrawWindow )
			{
				CancelDrawEntry();
				DrawEntry();
			}
		}
		
		// テキストパラメータの設定
		public void SetTextParam( FriendListTextParam Param )
		{
			m_Param = Param;
		}

		// ポジションの設定
		public void SetPos( Vector2 vPos )
		{
			HudObj obj = getHudObj( (int)EParts.PANEL );
			obj.SetPosition( vPos );
		}

		// ポジションの取得
		public Vector2 GetPos()
		{
			HudObj obj = getHudObj( (int)EParts.PANEL );
			return obj.GetPosition();
		}

		// オフセットポジションの設定
		public void SetOffsetPos( Vector2 vOffset )
		{
			HudObj obj = getHudObj( (int)EParts.PANEL );
			obj.SetOffset( vOffset );
		}

		// オフセットポジションの取得
		public Vector2 GetOffsetPos()
		{
			HudObj obj = getHudObj( (int)EParts.PANEL );
			return obj.GetOffset();
		}

		// データの取得
		public InitData GetData()
		{
			return m_Data;
		}

		// 友達の名前
		public void SetFriendName()
		{
			setString( (int)EParts.TEXT_NAME , m_Data.name );
		}

		// 高さを取得
		public float GetHeight()
		{
			return getRect( 0, 0 ).height;
		}

		// ボタンが押されたかどうか
		public bool IsPushButtonRemove()
		{
			return m_bPushRemove;
		}
		// ボタンが押されたかどうか
		public bool IsPushCheckMark()
		{
			return m_bPushCheck;
		}

		/// <summary>
		/// Only the visibility flag of object 0, the panel, is changed.
		/// </summary>
		public void DrawChange( bool yesDrawFlg )
		{
			setVisibleFlag( 0, yesDrawFlg );
		}

		// 描画変更(選択解除)
		public void NoSelect()
		{
			if( !m_Data.bSelect )
			{
				return;
			}

			this.drawChangeNoSelect();
			this.drawChangeNoDisplay();

			m_Data.bSelect	= false;
		}

		// 描画変更(選択)
		public void YesSelect()
		{
			if( m_Data.bSelect )
			{
				return;
			}

			drawChangeYesSelect();

			m_Data.bSelect	= true;
		}

		// 描画変更(非表示)
		public void NoDisplay()
		{
			if( !m_Data.bSelect )
			{
				return;
			}

			if( !m_Data.bDisplay )
			{
				return;
			}

			this.drawChangeNoDisplay();

			m_Data.bDisplay	= false;
		}

		// 描画変更(表示)
		public void YesDisplay()
		{
			if( !m_Data.bSelect )
			{
				return;
			}

			if( m_Data.bDisplay )
			{
				return;
			}

			this.drawChangeYesDisplay();

			m_Data.bDisplay	= true;
		}

		// 描画変更(非選択時)
		protected virtual void drawChangeNoSelect()
		{
			setColor( (int)EParts.PANEL, Color.gray );
			setColor( (int)EParts.BUTTON, Color.gray );
			setColor( (int)EParts.TEXT_BUTTON, Color.gray );
		}

		// 描画変更(選択時)
		protected virtual void drawChangeYesSelect()
		{
			setColor( (int)EParts.PANEL, Color.white );
			setColor( (int)EParts.BUTTON, Color.white );
			setColor( (int)EParts.TEXT_BUTTON, Color.white );
		}

		// 描画変更(非表示選択時)
		virtual protected void drawChangeNoDisplay()
		{
			changeAnimation( (int)EParts.MARK_CHECK, (int)EAnmLst.MARK_CHECK_OFF );		// チェックマーク
		}

		// 描画変更(表示選択時)
		virtual protected void drawChangeYesDisplay()
		{
			changeAnimation( (int)EParts.MARK_CHECK, (int)EAnmLst.MARK_CHECK_ON );		// チェックマーク
		}

		//-----------------------------------------

		// フレンド描画の更新
		public void UpdateFriendDraw()
		{
			if( m_Data.bSelect )
			{
				this.drawChangeYesSelect();

				// 表示
				if( m_Data.bDisplay )
				{
					this.drawChangeYesDisplay();
				}
				else
				{
					this.drawChangeNoDisplay();
				}
			}
			else
			{
				this.drawChangeNoSelect();
				this.drawChangeNoDisplay();
			}
		}
	}

	// 表示リストエントリー
	private Friend[]					m_FriendAry;		// データエントリー

	// フレンド数
	private int							m_friendNum	= 0;

	private InputManager				m_InputMgr	= null;

	// プッシュフラグ
	private bool m_pushBtn = false;		// プッシュ

	// Save
	private Vector2	m_vSavePos;
	private Vector2	m_vSaveOffset;

	// プッシュ 招待ボタン
	private bool	m_pushInviteBtn = false;							// プッシュ


	//-------------------------------------------------------------
	// スクロールに関する 変数
	//-------------------------------------------------------------
	private bool m_bScroll			= false;	// スクロール中フラグ
	/// <summary>
	/// True for snap scrolls started on release, whose distance mainUpdate sets; false for arrow
	/// scrolls, which move one row height.
	/// </summary>
	private bool m_bAutoScroll		= false;	// 自動スクロールか
	/// <summary>
	/// Set by an arrow press until the next MAIN_INIT; it stops a release during that time from
	/// starting a snap.
	/// </summary>
	private bool m_bPushArrow		= false;	// 矢印押下か
	private float m_vAutoScrollMoveY = 0.0f;	// 自動スクロール移動量

	/// <summary>
	/// Vertical scroll shared by all rows: 0 shows the start of the list, and negative values down
	/// to m_fLimitOffsetY show later rows.
	/// </summary>
	private Vector2 m_vOffset		= new Vector2();	// 現在のスクロールオフセット
	private Rect m_ScissorRect;	// シザリング領域
	
	/// <summary>
	/// Scissor rect converted by the screen rate matrix; mainUpdate tests touch positions against
	/// it.
	/// </summary>
	private Rect m_ScrollRect;	// 領域
	private	float m_fFriendHeight;		// フレンドの高さ
	private	float m_fListHeight;		// リスト全体の高さ
	private EPhase m_phase;				// フェーズ
	private float m_fTimer;				// 時間
	private Vector2 m_vStartOffset;	// 開始オフセット
	private	float m_fLimitOffsetY;		// リミット

	// 現在リストに表示している友達の数
	private		int		m_friendDispMax;
	/// <summary>
	/// Number of rows with bDisplay set; UpdateFriendDisplay refuses to show more once this reaches
	/// m_friendDispMax.
	/// </summary>
	private		int		m_friendDispNum;

	//------------------------------------------------

	private FriendListHud()
	{

	}

	// 生成
	public FriendListHud( EMode mode, ItemDef.EFriendType tabType, List<InitData> ListFriendData )
	{
		// ListFriendData must not be null; an empty list gives zero rows.
		m_k_fScreenHeightRate = Common.Utility.GetBaseScreenHeightRate( Screen.height );

		// モード設定
		m_mode	= mode;

		// 種別
		m_type = tabType;

		// フレンド数
		m_friendNum = ListFriendData.Count;

		// フレンド情報の割り当て
		m_FriendAry = new Friend[m_friendNum];

		// Each row keeps the caller's InitData object itself, since InitData is a class.
		for( int ii=0; ii < m_FriendAry.Length; ++ii )
		{
			// フレンドリスト
			m_FriendAry[ii] = new Friend( ListFriendData[ii] );
		}
	}	
	
	//-----------------------------------------------------------
	// 各種機能個別フック
	//-----------------------------------------------------------
	
	// UI管理番号取得
	protected override EResourceHud getResourceId()
	{
		return EResourceHud.SHOP_TAB;
	}
	
	// オブジェクト個数取得
	protected override int getNumObject()
	{
		return (int)EParts.MAX;
	}

	// メッセージ管理番号取得
	protected override EResourceMessage getMessageResourceId()
	{
		// オブジェクトのリソースを取得
		return EResourceMessage.FRIEND;
	}

	// ロード
	protected override void load()
	{
		// Each row loads its own resources.
		foreach( Friend friend in m_FriendAry )
		{
			friend.Load();
		}
	}
	
	// 初期化
	protected override void init()
	{
		int uiAnmListType = 0;
		int uiTextIdType = 0;
		TextParameter[] tabTextParam = null;
			
		// Only NONE sets the tab text style and animation. Any other type leaves tabTextParam null and
		// uses animation 0.
		switch (m_type)
		{
			case ItemDef.EFriendType.NONE:
				uiAnmListType = (int)EAnmLst.WINDOW_FRIEND;
				uiTextIdType = 1;	// フレンド
				tabTextParam = m_Param.m_TabFriend;
				break;
		}
		
		// 全体パネル
		HudObj TopPanel = createButton( (int)EParts.BTN_TAB, uiAnmListType, (int)EPos.BUTTON_TAB, callBackPushBtn );

		// タブ用テキスト
		HudObj Text = createText( (int)EParts.TEXT, uiTextIdType );
		setTextParameter( Text, tabTextParam, 0 );
		addChild( TopPanel, Text, (int)EPos.TAB_TEXT );

		// 矢印_上
		HudObj Arrow = createButton( (int)EParts.ARROW_UP, (int)EAnmLst.ARROW_UP, 0, callBackPushBtn );
		addChild( TopPanel, Arrow, (int)EPos.ARROW_UP );
		
		// 矢印_下
		Arrow = createButton( (int)EParts.ARROW_DOWN, (int)EAnmLst.ARROW_DOWN, 0, callBackPushBtn );
		addChild( TopPanel, Arrow, (int)EPos.ARROW_DOWN );

		// 招待ボタン
		Arrow = createButton( (int)EParts.INVITE_BUTTON , (int)EAnmLst.INVITE_BUTTON, 0, callBackPushBtn );
		addChild( TopPanel, Arrow, (int)EPos.INVITE_BUTTON );

		// 招待ボタン文字列
		Text = createText( (int)EParts.INVITE_BUTTON_TEXT, 2 );
		setTextParameter( Text, m_Param.m_Button, 0 );
		addChild( Arrow , Text , 1 );
		Text.SetPosition( TopPanel.GetScreenPos( (int)EPos.INVITE_BUTTON_TEXT ) );


		// Called before getRect and getScreenPos below, which read the panel's layout.
		TopPanel.LateUpdate();
		
		m_ScissorRect = getRect( 0, (int)EPos.SCISSOR_RECT );

		// リストの座標
		m_ScrollRect = Common.Utility.RectMultiMatrix4x4( m_ScissorRect, SystemManager.GetScreenRateMatrix() );

		// フレンドの設定
		for( int ii = 0; ii < m_FriendAry.Length; ++ii )
		{
			// Rows get m_Param before Init because their init reads the name style from it.
			m_FriendAry[ii].SetTextParam( m_Param );
			m_FriendAry[ii].Init();
		}

		// With no friends, row and list heights stay 0, so m_fLimitOffsetY comes out positive;
		// ChangeScroll still turns scrolling off for such a list.
		if( m_FriendAry.Length > 0 )
		{
			TopPanel.LateUpdate();

			// フレンドの作成
			// フレンドの位置
			Vector2 StartPos = getScreenPos( (int)EParts.BTN_TAB, (int)EPos.ITEM_01 );

			// Y軸補正
			StartPos.y -= 1.0f * m_k_fScreenHeightRate;
		
			// All rows are assumed to share row 0's height. Example: with height 80, rows sit at
			// y, y+80, y+160 and so on.
			m_fFriendHeight = m_FriendAry[0].GetHeight();

			// フレンドの位置設定
			foreach( Friend friend in m_FriendAry )
			{
				friend.SetPos( StartPos );
				StartPos.y += m_fFriendHeight;
			}

			m_fListHeight = m_fFriendHeight * m_FriendAry.Length;
		}

		// 終端
		m_fLimitOffsetY = -(m_fListHeight - m_ScissorRect.height - 1.0f * m_k_fScreenHeightRate);

		// Scrolling is requested here, but ChangeScroll refuses it for 4 rows or fewer and sets
		// row scissoring to match.
		ChangeScroll( true );

		m_pushBtn = false;
		m_pushInviteBtn = false;

		m_vOffset = new Vector2( 0.0f, 0.0f );

		m_InputMgr = SystemManager.GetInputManager();
		m_phase = EPhase.MAIN_INIT;

		// 表示数
		m_friendDispNum = this.GetFriendDisplayNum();
		m_friendDispMax = SystemManager.GetSaveData().GetDispFriendMax();
	}
	
	// 更新
	protected override void update()
	{
		if( m_bScroll )
		{
			// フェーズごとの動作
			switch( m_phase )
			{
			case EPhase.MAIN_INIT:
				m_phase = EPhase.MAIN;
				m_bAutoScroll = false;
				m_bPushArrow = false;
				break;
			case EPhase.MAIN:
				break;
			case EPhase.ARROW_UP_INIT:
				m_phase = EPhase.ARROW_UP;
				m_fTimer = m_kArrowMoveTime;
				m_vStartOffset = m_vOffset;
				// 矢印押下時
				if( !m_bAutoScroll )
				{
					// An arrow press scrolls exactly one row; a snap keeps the distance mainUpdate
					// stored.
					m_vAutoScrollMoveY = m_fFriendHeight;
				}
				break;
			case EPhase.ARROW_UP:
				if( m_fTimer > 0.0f )
				{
					m_fTimer -= Time.deltaTime;
					if( m_fTimer < 0.0f )
					{
						m_fTimer = 0.0f;
					}
					// Easing factor that rises from 0 to 1 as the timer counts down:
					// (cos(pi*t/T)+1)/2 is 0 at t=T, 0.5 at t=0.15 and 1 at t=0. The offset is
					// rebuilt from the start offset each frame, so it ends exactly at start plus
					// distance.
					float sin = ( Mathf.Cos( (m_fTimer * Mathf.PI) / m_kArrowMoveTime) + 1.0f ) * 0.5f;
					m_vOffset.y = m_vStartOffset.y + sin * m_vAutoScrollMoveY;

					foreach( Friend friend in m_FriendAry )
					{
						friend.SetOffsetPos( m_vOffset );
					}
				}
				else
				{
					// The phase ends on the frame after the timer reached 0, after the final
					// offset was already set.
					m_phase = EPhase.MAIN_INIT;
				}
				break;

			case EPhase.ARROW_DOWN_INIT:
				m_phase = EPhase.ARROW_DOWN;
				m_fTimer = m_kArrowMoveTime;
				m_vStartOffset = m_vOffset;
				// 矢印押下時
				if( !m_bAutoScroll )
				{
					m_vAutoScrollMoveY = m_fFriendHeight;
				}
				break;
			case EPhase.ARROW_DOWN:
				if( m_fTimer > 0.0f )
				{
					m_fTimer -= Time.deltaTime;
					if( m_fTimer < 0.0f )
					{
						m_fTimer = 0.0f;
					}
					float sin = ( Mathf.Cos( (m_fTimer * Mathf.PI) / m_kArrowMoveTime) + 1.0f ) * 0.5f;
					// Same easing as ARROW_UP, but the offset moves the other way.
					m_vOffset.y = m_vStartOffset.y - sin * m_vAutoScrollMoveY;

					foreach( Friend friend in m_FriendAry )
					{
						friend.SetOffsetPos( m_vOffset );
					}
				}
				else
				{
					m_phase = EPhase.MAIN_INIT;
				}
				break;
			}

			// Runs in every phase; during an eased scroll any drag it adds is overwritten next
			// frame, because the phase rebuilds the offset from its start.
			mainUpdate();
		}
		else
		{
			// リストのスクロールを禁止されている場合
			foreach( Friend friend in m_FriendAry )
			{
				friend.Update();
			}
		}
	}

	// メインの動作
	private void mainUpdate()
	{
		Vector2 touchPos = m_InputMgr.GetTouchPosition();
		float checkLength = 10.0f * m_k_fScreenHeightRate;
		Vector2 delta = m_InputMgr.GetTouchDeltaPosition();
		delta.x = 0.0f;
		// Only vertical drag counts, and it is divided by the screen height rate.
		delta.y = delta.y / m_k_fScreenHeightRate;

		if( m_InputMgr.IsPress( EInputCode.DECISION ) )
		{
			// リストの領域なら
			if (touchPos.x >= m_ScrollRect.x && touchPos.x <= m_ScrollRect.x + m_ScrollRect.width &&
				touchPos.y >= m_ScrollRect.y && touchPos.y <= m_ScrollRect.y + m_ScrollRect.height)
			{
				// The drag moves the offset directly; clamping waits for lateUpdate.
				m_vOffset.y += delta.y;
			}
		}
		else if( !m_bPushArrow && m_InputMgr.IsRelease( EInputCode.DECISION ) )
		{
			// On a release not caused by an arrow, the offset snaps to a row boundary. sub is the
			// remainder within one row, 0 or negative since the offset is at most 0. With row
			// height 80 and offset -100, sub is -20 > -40, so ARROW_DOWN eases to -100-(-20) =
			// -80. With offset -130, sub is -50, so ARROW_UP moves by -30 to -160.
			float sub = m_vOffset.y % m_fFriendHeight;
			if( sub > -m_fFriendHeight * 0.5f )
			{
				m_phase = EPhase.ARROW_DOWN_INIT;
				m_bAutoScroll = true;
				m_vAutoScrollMoveY = sub;
			}
			else
			{
				m_phase = EPhase.ARROW_UP_INIT;
				m_bAutoScroll = true;
				m_vAutoScrollMoveY = -(m_fFriendHeight + sub);
			}
		}

		// スワイプしてない時だけ選択処理
		Vector2 touchAreaPos = m_InputMgr.GetTouchStartPosition() - touchPos;
		if( touchAreaPos.y < checkLength && touchAreaPos.y > -checkLength )
		{
			foreach( Friend friend in m_FriendAry )
			{
				friend.Update();
			}
		}
	}
	
	// 後更新
	protected override void lateUpdate()
	{
		// 最終位置の制限
		if( m_bScroll )
		{
			// Clamped here, after both drag and eased scroll have moved the offset, then applied
			// to every row.
			if( m_vOffset.y > 0.0f )
			{
				m_vOffset.y = 0.0f;
			}
			else if( m_vOffset.y < m_fLimitOffsetY )
			{
				m_vOffset.y = m_fLimitOffsetY;
			}
			// フレンドのオフセット設定
			foreach( Friend friend in m_FriendAry )
			{
				friend.SetOffsetPos( m_vOffset );
			}
		}

		// 矢印の描画更新
		drawArrowUpdate();

		// プッシュ状態リセット
		m_pushBtn			= false;

		m_pushInviteBtn		= false;

		// Rows clear their own press flags after the callers have read them through
		// IsPushRemoveButton and IsPushCheckMark.
		foreach( Friend friend in m_FriendAry )
		{
				friend.LateUpdate();
		}
	}

	// 終了
	protected override void finalized()
	{
		foreach( Friend it in m_FriendAry )
		{
			if( it.GetData().bDisplay == true )
			{
			}
		}
	}

	//-------------------------------------------------------------
	// 内部関数
	//-------------------------------------------------------------

	// 全体プッシュボタンコールバック
	private void callBackPushBtn (uint uiId)
	{
		switch ((EParts)uiId)
		{
			// 矢印_上
			case EParts.ARROW_UP:
				{
					if( m_phase != EPhase.MAIN )
					{
						return;
					}
					m_phase = EPhase.ARROW_UP_INIT;
					m_bPushArrow = true;
				}
				break;
			// 矢印_下
			case EParts.ARROW_DOWN:
				{
					if( m_phase != EPhase.MAIN )
					{
						return;
					}

					m_phase = EPhase.ARROW_DOWN_INIT;
					m_bPushArrow = true;
				}
				break;
			// タブ
			case EParts.BTN_TAB:
				m_pushBtn		= true;
				break;

			case EParts.INVITE_BUTTON :
				m_pushInviteBtn = true;
				break;

		}
		
		SoundManager sm = SystemManager.GetSoundManager();
		sm.PlaySE( ESEId.SEID_001 );
	}

	// 矢印の可視化更新
	private void drawArrowUpdate()
	{
		if( m_bScroll)
		{
			setVisibleFlag( (int)EParts.ARROW_UP, true);
			setVisibleFlag( (int)EParts.ARROW_DOWN, true);

			if( m_vOffset.y >= 0.0f )
			{
				setVisibleFlag( (int)EParts.ARROW_UP, false);
			}
			else if( m_vOffset.y <= m_fLimitOffsetY )
			{
				setVisibleFlag( (int)EParts.ARROW_DOWN, false);
			}
		}
		else
		{
			setVisibleFlag( (int)EParts.ARROW_UP, false);
			setVisibleFlag( (int)EParts.ARROW_DOWN, false);
		}
	}

	//-------------------------------------------------------------
	// 外部公開関数
	//-------------------------------------------------------------

		// 登録済みの友達の選択状態表示を更新
	public void UpdateFriendSelectEnable()
	{
		if( m_mode == EMode.FRIEND )
		{
			for( int ii=0; ii < m_FriendAry.Length; ++ii )
			{
				Friend friend = m_FriendAry[ii];
				InitData data = friend.GetData();

				// もし選択されていない友達であったなら
				if( !data.bSelect )
				{
					friend.UpdateFriendDraw();
				}	
			}
		}
	}

	// 表示するアイテムの表示状態表示を更新
	public void UpdateFriendDisplay( int id )
	{
		// 不正チェック
		if( id < 0 || m_FriendAry.Length <= id )
		{
			return;
		}

		if( m_mode == EMode.FRIEND )
		{
			// 対象取得
			InitData dataFriend = m_FriendAry[id].GetData();

			// 表示中なら非表示にする
			if( dataFriend.bDisplay == true )
			{
				m_FriendAry[id].NoDisplay();
				m_friendDispNum--;

				// 保存枠から ID を削除する
				SystemManager.GetSaveData().NotDisplayFriend( dataFriend.id );
			}
			else
			{
				// 表示数の限界枠を超えていたら、登録しない
				if( m_friendDispNum >= m_friendDispMax )
				{
					Debug.Log( "Display Num is Over " );
					return;
				}

				m_FriendAry[id].YesDisplay();
				m_friendDispNum++;

				// 保存枠へ ID を登録
				SystemManager.GetSaveData().DisplayFriend( dataFriend.id );
			}
		}
	}

	// 表示中の友達の数
	public int GetFriendDisplayNum()
	{
		int num = 0;
		for( int ii=0; ii < m_FriendAry.Length; ++ii )
		{
			Friend friend = m_FriendAry[ii];
			InitData data = friend.GetData();

			if( data.bDisplay )
			{
				++num;
			}
		}

		return num;
	}
	

	// テキストパラメータの設定
	public void SetTextParam( FriendListTextParam Param )
	{
		m_Param = Param;
	}

	// データの取得
	public InitData GetItemData( int id )
	{
		foreach( Friend it in m_FriendAry )
		{
			if( it.GetData().id == id )
			{
				return it.GetData();
			}
		}

		return null;
	}

	// リストIDを見て、目的のデータ取得
	public InitData GetListItemData( int itemlistID )
	{
		if( itemlistID < 0 || m_FriendAry.Length <= itemlistID )
		{
			return null;
		}
		
		return m_FriendAry[ itemlistID ].GetData();
	}

	// データの取得
	public int GetListFriendMax()
	{
		return m_FriendAry.Length;
	}
	
	// 友達をリストから探して、選択状態を解除
	public void SetFriendNoSelect( int itemlistID )
	{
		// 不正チェック
		if( itemlistID < 0 || m_FriendAry.Length <= itemlistID )
		{
			return;
		}
		
		m_FriendAry[itemlistID].NoSelect();
	}

	// 友達をリストから探して、選択状態にする
	public void SetFriendYesSelect( int itemlistID, int friendCodeIndex )
	{
		// 不正チェック
		if( itemlistID < 0 || m_FriendAry.Length <= itemlistID )
		{
			return;
		}

		// フレンドコード取得
		string data = SystemManager.GetSaveData().GetFriendCode( friendCodeIndex );
		
		// フレンドコードを変換
		friend_code_data fcode = Common.GlobalWork.Base64StringToStruct( data );

		InitData initData = m_FriendAry[itemlistID].GetData();
		initData.name = fcode.name;
		initData.bDisplay = false;

		// Text設定
		m_FriendAry[itemlistID].SetFriendName();

		m_FriendAry[itemlistID].YesSelect();
	}

	// フレンドリストの更新
	public void UpdateFriendDraw()
	{
		m_friendDispNum = 0;

		int friendListMax = Common.GlobalWork.friendListMax;
		List<FriendData> friendList = Common.GlobalWork.friendList;

		for( int ii=0; ii < friendListMax; ++ii )
		{
			Friend friend		= m_FriendAry[ii];
			InitData nowData	= friend.GetData();

			// もしデータが無ければ
			if( friendList[ii].id == -1 )
			{
				// 選択不可
				nowData.id		= -1;
				// なんのIDか分からないから、選択不可
				nowData.name	= string.Empty;
				nowData.bDisplay = false;
				nowData.bSelect = false;

				// 友達名の設定
				friend.SetFriendName();
			}

			// データがあれば
			else
			{
				nowData.id		= friendList[ii].id;
				nowData.name	= friendList[ii].fdata.name;
				nowData.bDisplay = false;
				nowData.bSelect = true;

				// 保存枠に表示IDが一致してれば、表示
				if( SystemManager.GetSaveData().IsFriendDisplay( nowData.id ) )
				{
					nowData.bDisplay = true;
					m_friendDispNum++;
				}

				// 友達名の設定
				friend.SetFriendName();
			}
			
			// 更新
			friend.UpdateFriendDraw();
		}
	}

	// 描画の変更
	public void DrawChange( bool yesDrawFlg )
	{
		// 子も
		foreach( Friend friend in m_FriendAry )
		{
			friend.DrawChange( yesDrawFlg );
		}

		// 自分コアも
		for( int ii=0; ii < (int)EParts.MAX; ++ii )
		{
			setVisibleFlag( ii, yesDrawFlg );
		}
	}
	
	// 描画の変更(背景の色変更)
	public void DrawChangeActive( bool yesDrawFlg )
	{
		// 子も
		foreach( Friend friend in m_FriendAry )
		{
			friend.DrawChange( yesDrawFlg );
		}
		
		// 自分コアも

		// yesドローフラグ
		if( yesDrawFlg )
		{
			setColor( 0, Color.white );
		}
		// ノードローフラグ
		else
		{
			float col = 0.85f;
			setColor( 0, new Color(col, col, col, 1.0f ) );
		}
	}

	// Listの押下オブジェクトの位置を退避
	public void AddFrontDrawRemove( int listNo, Vector2 setPos )
	{
		if( listNo < 0 || m_FriendAry.Length <= listNo )
		{
			return;
		}

		// 位置とオフセットを退避
		m_vSavePos = m_FriendAry[ listNo ].GetPos();
		m_vSaveOffset = m_FriendAry[ listNo ].GetOffsetPos();

		m_FriendAry[ listNo ].EnableDrawFront( true );
	}

	// Listの押下オブジェクトの位置を退避
	public void AddFrontDrawInvite( int listNo, Vector2 setPos )
	{
		if( listNo < 0 || m_FriendAry.Length <= listNo )
		{
			return;
		}
		m_vSavePos = m_FriendAry[ listNo ].GetPos();
		m_vSaveOffset = m_FriendAry[ listNo ].GetOffsetPos();

		m_FriendAry[ listNo ].EnableDrawFront( true );
	}

	// Listの押下オブジェクトを元に戻す
	public void RemoveFrontDraw( int listNo )
	{
		if( listNo < 0 || m_FriendAry.Length <= listNo )
		{
			return;
		}

		m_FriendAry[ listNo ].EnableDrawFront( false );

		// 位置とオフセットを復元
		m_FriendAry[ listNo ].SetPos( m_vSavePos );
		m_FriendAry[ listNo ].SetOffsetPos( m_vSaveOffset );
	}

	// スクロールの変更
	public void ChangeScroll( bool yesScroll )
	{
		m_bScroll = yesScroll;
		if( m_FriendAry.Length <= m_kListDrawItemNum )
		{
			m_bScroll = false;
		}

		// スクロール可能ならば、シザリング設定
		if( m_bScroll )
		{
			// 全てのフレンドにシザリング設定
			foreach( Friend friend in m_FriendAry )
			{
				friend.EnableScissoring( ref m_ScissorRect );
			}
		}
		else
		{
			foreach( Friend friend in m_FriendAry )
			{
				friend.DisableScissoring();
			}
		}
		
		drawArrowUpdate();
	}

	// ボタンが押されたかどうか
	public bool IsPushButton()
	{
		return m_pushBtn;
	}
	
	// どっかが押されていたら
	public bool IsPushRemoveButton( out int pushListNo )
	{
		for (int ii = 0; ii < m_FriendAry.Length; ++ii )
		{
			if ( m_FriendAry[ii].GetData().bSelect && m_FriendAry[ii].IsPushButtonRemove() )
			{
				pushListNo = ii;
				return true;	// プッシュがあった
			}
		}
		pushListNo = -1;

		return false;
	}

	// ボタンが押されたかどうか
	public bool IsPushInviteButton()
	{
		return m_pushInviteBtn;
	}

	// どれかのボタンが押されていたら
	public bool IsPushCheckMark( out int pushListNo )
	{
		for (int ii = 0; ii < m_FriendAry.Length; ++ii )
		{
			if ( m_FriendAry[ii].GetData().bSelect && m_FriendAry[ii].IsPushCheckMark() )
			{
				pushListNo = ii;
				return true;	// プッシュがあった
			}
		}
		pushListNo = -1;

		return false;
	}
}
