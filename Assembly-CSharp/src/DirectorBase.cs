/*
 * Base for scene directors: a step machine in Update calls the subclass hooks in the order load,
 * loadWait, createObj, start, an optional fade-in, then update on every frame after that. Heavy
 * work is deferred through a delegate list that a coroutine drains in time slices. Objects queued
 * for instantiation are created there and handed back first-in first-out through popFrontObject.
 * Awake registers this director, fetches the shared managers, creates the camera and shows or
 * hides ads from the saved HIDE_AD purchase. LateUpdate and FixedUpdate reach the subclass only
 * once the step has reached LOADWAIT.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//==========================================================================
//!	ディレクター基底クラス
public class DirectorBase : MonoBehaviour
{
	protected	DrawManager		m_DrawManager;
	protected	InputManager	m_InputManager;
	protected	SoundManager	m_SoundManager;

	protected	ObjCamera		m_Camera;
	protected	ObjLight		m_Light;

	protected delegate void	Func();
	/// <summary>
	/// Work queued by addDelegate; coroutine() runs it and clears the list, and CREATE_OBJ_WAIT
	/// blocks until the list is empty.
	/// </summary>
	private List<Func>		m_delegateList;

	/// <summary>
	/// Originals waiting for instantiation, each paired with one objectInstantiate delegate;
	/// m_ObjectList holds the results in the same order.
	/// </summary>
	private List<Object>	m_QueueObjectList;
	private	List<Object>	m_ObjectList;

	/// <summary>
	/// m_Step is the current stage; m_NextStep is where FADEWAIT goes next, and NETWORK reads it to
	/// choose between LOAD and LOADWAIT.
	/// </summary>
	private	EMode			m_Step;
	private	EMode			m_NextStep;

	/// <summary>
	/// True until the first pass through LOADWAIT, so the 0.5 s fade-in runs at most once unless
	/// setInitFadeIn sets it again.
	/// </summary>
	private bool			m_bInitFadeIn;

	/// <summary>
	/// A subclass can clear this in awake(), which runs before Awake creates the camera.
	/// </summary>
	protected	bool		m_bEnableCamera = true;

	// ステップ管理
	private enum EMode
	{
		/// <summary>
		/// The order of these values matters: LateUpdate and FixedUpdate compare against LOADWAIT,
		/// so LOADWAIT, FADEWAIT and MOVE must stay last.
		/// </summary>
		NETWORK = 0,		// 通信
		LOAD,				// ロード
		LOAD_WAIT,			// ロード終了待ち
		CREATE_OBJ_WAIT,	// create オブジェクト、終了待ち
		INIT,				// イニシャラザイト
		LOADWAIT,			// フェードイン前の描画用に一時停止
		FADEWAIT,			// フェードイン終了待ち
		MOVE,				// 通常動作
	};

	protected	enum ENetMode
	{
		NONE = 0,
		APPVER,			// アプリバージョンチェック
		TOKEN,			// token 処理
		END,			// 終わり
		FIRST,			// 初回
		ERROR,			// エラー
		LOGIN_OK,		// ログイン成功

		APPVER_OK,		// アプリバージョン終了
		TOKEN_OK,		// token 終了
		SYSTEMCHECK_COMPLETE,	// 検査完了

		LOGIN_ERROR,	// ログイン失敗

		ERRORWAIT_RETRY,	// リトライエラーでの待ち
		ERRORWAIT_APPEND,	// エラーのアペンドのみ終了待ち
		DEBUG,			// デバッグ用
		MAX
	};

	//--------------------------------------------------------------------------
	protected	enum ENetRet
	{
		NONE = 0,		// 
		RETRY,			// リトライ
		END,			// 終了
		MAX
	};

	private	uint	m_iNetState;

	private	uint	m_iNetSaveState;

	private	uint	m_iNetResultState;

	private	uint	m_iNetDebugState;
	
	//==========================================================================
	//!	初期化インターフェース
	//--------------------------------------------------------------------------
	public void Awake()
	{
		SystemManager.SetActiveDirector( this );
		m_DrawManager		= SystemManager.GetDrawManager();
		m_InputManager		= SystemManager.GetInputManager();
		m_SoundManager		= SystemManager.GetSoundManager();
		
		m_delegateList 		= new List<Func>();
		m_QueueObjectList 	= new List<Object>();
		m_ObjectList 		= new List<Object>();
		m_Step				= DirectorBase.EMode.LOAD;
		m_NextStep			= DirectorBase.EMode.MOVE;
		m_bInitFadeIn		= true;
		// Runs before the camera block, so a subclass can change m_bEnableCamera or call
		// setInitFadeIn first.
		awake();

		// カメラの作成
		if( m_bEnableCamera )
		{
			m_Camera 			= ObjCamera.Create();
			m_Camera.SetAudioListener();
			SystemManager.SetActiveCamera( m_Camera );
		}

		// Adの有無を決定
		if(SystemManager.GetSaveData().IsPurchaseItemBuy(EProductID.HIDE_AD))
		{
			SystemManager.GetAd().AdHide();
			Debug.Log("Ad Hide");
		}
		else
		{
			SystemManager.GetAd().AdShow();
			Debug.Log("Ad Show");
		}

		m_iDebugWait	= 0;
	}

	//--------------------------------------------------------------------------
	public void Start()
	{
		StartCoroutine( coroutine() );
		// SystemTask calls Update, LateUpdate and FixedUpdate itself, so the engine's own messages
		// are turned off; the coroutine keeps running while the component is disabled.
		enabled	= false;
	}

	private float m_iDebugWait;
		
	//==========================================================================
	//!	更新関数
	//--------------------------------------------------------------------------
	public void Update()
	{
		// When pushAndroidBackButton returns true, the step machine is skipped for this frame.
		if( m_InputManager.IsTrigger( EInputCode.ANDROID_BACK ) )
		{
			// アンドロイドバックボタンの検知を行っている為、staticにしてはいけない。
			if( pushAndroidBackButton() )
			{
				return;
			}
		}

		switch( m_Step )
		{
		case EMode.NETWORK:
			// NetworkConnect returns true at once. With m_NextStep at MOVE, as setNetworkMode
			// leaves it, the step goes to LOADWAIT, which then goes to MOVE with or without a fade
			// depending on m_bInitFadeIn.
			if( NetworkConnect() )
			{
				if( m_NextStep != EMode.LOAD )
				{
					m_Step = EMode.LOADWAIT;
				}
				else
				{
					m_Step = m_NextStep;
					m_NextStep = EMode.MOVE;
				}
			}
			break;

		case EMode.LOAD:
			System.GC.Collect();

			load();
			m_Step = EMode.LOAD_WAIT;
			break;

		case EMode.LOAD_WAIT:
			System.GC.Collect();

			// loadWait returns true while loading is still in progress; the default reports
			// whether SystemIO still has pending requests.
			if( loadWait() )
			{
				break;
			}
			createObj();
			m_Step = EMode.CREATE_OBJ_WAIT;
			break;

		case EMode.CREATE_OBJ_WAIT:
			// Waits until coroutine(), started in Start, has run the queued delegates and cleared
			// this list.
			if( 0 < m_delegateList.Count )
			{
				break;
			}
			m_Step = EMode.INIT;
			break;

		case EMode.INIT:
			start();
			m_Step = EMode.LOADWAIT;
			break;
		case EMode.LOADWAIT:
			if( m_bInitFadeIn ){
				fadeIn( 0.5f );
				m_Step = EMode.FADEWAIT;
			}
			else{
				m_Step = EMode.MOVE;
			}
			// Cleared on both paths, so a later return to LOADWAIT goes straight to MOVE.
			m_bInitFadeIn	= false;
			break;
		case EMode.FADEWAIT:
			if( SystemManager.IsFade() )
			{
				break;
			}
			// Every assignment to m_NextStep in this class sets MOVE, so the fade ends in MOVE.
			m_Step	= m_NextStep;
			break;
		case EMode.MOVE:
		default:
			update();
			break;
		}
	}
	//--------------------------------------------------------------------------
	public void LateUpdate()
	{
		// True for LOADWAIT, FADEWAIT and MOVE only, relying on the enum order.
		if( EMode.LOADWAIT <= m_Step )
		{
			lateUpdate();
		}
	}
	//--------------------------------------------------------------------------
	public void FixedUpdate()
	{
		if( EMode.LOADWAIT <= m_Step )
		{
			fixedUpdate();
		}
	}


	//==========================================================================
	//!	終了関数
	//--------------------------------------------------------------------------
	public void OnDestroy()
	{
		onDestroy();
	}

	//==========================================================================
	//!	ポーズ開始終了イベント
	//--------------------------------------------------------------------------
	public	void OnApplicationPause( bool pauseState ){
		onApplicationPause( pauseState );
	}

	//==========================================================================
	//!	各デリゲートに登録されている関数の呼び出し
	//--------------------------------------------------------------------------
	private	System.Collections.Generic.IEnumerator<WaitForSeconds>	coroutine()
	{
		// Example: targetFrameRate 30 gives fFps of about 0.0333 s, a slice budget fWaitTime of
		// about 0.0133 s, and a 0.0667 s pause between drains.
		float	fFps		= 1.0f / (float)Application.targetFrameRate;
		float	fWaitTime	= fFps * 0.4f;

		while( true ){
			float	fTime	= Time.realtimeSinceStartup;

			// Runs queued work in order and yields to the next frame whenever one slice has used
			// up fWaitTime, so a long queue is spread over several frames.
			foreach( var func in m_delegateList ){
				func();
				if( fTime + fWaitTime <= Time.realtimeSinceStartup ){
					yield return new WaitForSeconds( 0 );
					fTime	= Time.realtimeSinceStartup;
				}
			}
			// Emptying the list here is what lets CREATE_OBJ_WAIT move on to INIT.
			m_delegateList.Clear();
			yield return new WaitForSeconds( fFps * 2 );
		}
	}

	//==========================================================================
	//!	インスタンス化
	//--------------------------------------------------------------------------
	private	void	objectInstantiate()
	{
		// Always takes the oldest queued original, so results line up with the order of the
		// addObjectInstantiate calls.
		Object	original	= m_QueueObjectList[ 0 ];
		m_ObjectList.Add( Object.Instantiate( original ) );
		m_QueueObjectList.Remove( original );
	}

	//--------------------------------------------------------------------------
	//! 
	protected virtual void awake(){}
	//--------------------------------------------------------------------------
	//! ロードのスタート
	protected virtual void load(){}
	//--------------------------------------------------------------------------
	//! ロード待ち
	protected virtual bool loadWait()
	{
		return SystemManager.GetIO().RequestExist();
	}
	//--------------------------------------------------------------------------
	//!	オブジェクトの生成（ディレクター駆動オブジェクトの完全移行でDirector着火へ
	protected	virtual void createObj(){}
	//--------------------------------------------------------------------------
	//!　ネットワーク
	protected	virtual ENetRet network(){
		return ENetRet.END;
	}

	//--------------------------------------------------------------------------
	//! スタート
	protected virtual void start()
	{
	}
	//--------------------------------------------------------------------------
	//!	更新
	protected virtual void update()
	{
	}
	//--------------------------------------------------------------------------
	//! フレーム単位更新
	protected virtual void fixedUpdate(){}
	//--------------------------------------------------------------------------
	//! 最後の更新
	protected virtual void lateUpdate(){}
	//--------------------------------------------------------------------------
	//! デストロイのタイミング
	protected virtual void onDestroy(){}
	//--------------------------------------------------------------------------
	//! ポーズ開始終了イベント
	protected virtual void onApplicationPause( bool pauseState ){}
	//--------------------------------------------------------------------------
	//! アンドロイドのバックボタン
	protected	virtual	bool	pushAndroidBackButton()
	{
		return false;
	}

	//--------------------------------------------------------------------------
	//! ネットワーク
	private	bool	NetworkConnect()
	{
		return true;
	}

	//--------------------------------------------------------------------------
	//! ライトのON
	protected	void	enableLight()
	{
		m_Light	= ObjLight.Create();
	}

	//--------------------------------------------------------------------------
	//! フェードイン
	protected	void	fadeIn( float fTime )
	{
		SystemManager.FadeIn( fTime );
	}
	//--------------------------------------------------------------------------
	//! フェードアウト
	protected	void	fadeOut( float fTime, Color color )
	{
		SystemManager.FadeOut( fTime, color );
	}

	//--------------------------------------------------------------------------
	//!　デリゲート登録
	protected	void	addDelegate( Func obj )
	{
		m_delegateList.Add( obj );
	}

	//--------------------------------------------------------------------------
	// インスタンス化
	// return	キューに追加している数
	protected	int	addObjectInstantiate( Object obj )
	{
		// Each call queues one original and one delegate; the return value counts the originals
		// still waiting, this one included.
		m_QueueObjectList.Add( obj ); 
		addDelegate( objectInstantiate );
		return m_QueueObjectList.Count;
	}

	//--------------------------------------------------------------------------
	// インスタンス化したオブジェクトの取得
	protected	Object	popFrontObject()
	{
		Object	obj;
		// Returns the oldest instantiated object; on an empty list the indexer throws
		// ArgumentOutOfRangeException, so call it only after the matching delegate has run, for
		// example once CREATE_OBJ_WAIT has passed.
		obj	= m_ObjectList[ 0 ];
		m_ObjectList.Remove( obj );
		return obj; 
	}

	//--------------------------------------------------------------------------
	//! ネットワークシーケンス開始
	protected	void	setNetworkMode()
	{
		// Takes effect on the next Update; from NETWORK the step then goes to LOADWAIT rather than
		// LOAD, because m_NextStep is MOVE.
		m_Step		= EMode.NETWORK;
		m_NextStep	= EMode.MOVE;

	}

	//--------------------------------------------------------------------------
	//! 起動時のフェードインフラグを設定
	protected	void	setInitFadeIn( bool bFlag )
	{
		// Call before the first LOADWAIT, for example in awake or start, to skip or keep the
		// initial fade-in.
		m_bInitFadeIn	= bFlag;
	}
}
