/*
 * Scene director for the friend screen. It creates a FriendHud and drives it through the
 * DirectorBase hooks. It turns the HUD's back and end signals into scene changes. The Android back
 * button closes an open invite or remove window by requesting the MAIN step, and otherwise leaves
 * for the setting scene.
 */
using UnityEngine;

public class FriendDirectore : DirectorBase
{
	private FriendHud			m_hud;

	// コンストラクタ
	public FriendDirectore()
	{
	}

	// 初期化
	protected override void awake()
	{
		m_hud				= new FriendHud();

		// 広告表示位置設定
		SystemManager.GetAd().AdSetPos( AdManager.EPosType.LANDSCAPE_BOTTOM_CEN );
	}

	// ロード
	protected override void load()
	{
		m_hud.Load();
	}

	// 準備
	protected override void start()
	{
		m_hud.Init();

		// BGM_000 is started only when no BGM is playing, so a track that is already running is
		// not restarted.
		if( !m_SoundManager.IsPlayBGM() )
		{
			m_SoundManager.PlayBGM( EBGMId.BGMID_000 );
		}
	}

	// 更新
	protected override void update()
	{
		// 更新
		m_hud.Update();


		// 入力できないなら抜ける
		if( !m_hud.IsInputOK() )
		{
			// Presses made while input is refused or a fade runs are never acted on, because
			// lateUpdate clears the HUD's press flags every frame.
			return;
		}

		// フェード中
		if( SystemManager.IsFade() )
		{
			return;
		}

		// ボタンクリック
		if( m_hud.IsPushBack() )
		{
			// シーン遷移
			SystemManager.ChangeScene( "setting" );
		}
		// 終了
		else if( m_hud.IsEnd() )
		{
			// ゲームシーン
			SystemManager.ChangeActiveGameScene();
		}
	}

	// 後更新処理
	protected override void lateUpdate()
	{
		// 押下フラグクリア
		m_hud.PushFlgClear();

		// 後更新
		m_hud.LateUpdate();
	}

	// 破棄
	protected override void onDestroy()
	{
		// 終了処理解放
		m_hud.End();
	}

	// アプリケーションポーズ
	protected override void onApplicationPause( bool pauseState )
	{
	}

	// Androidのバックボタン制御
	protected override bool pushAndroidBackButton()
	{
		// 現在のステップの取得
		switch( m_hud.GetNowStep() )
		{
		// 申請ウィンドウ
		case FriendBaseHud.EStep.INVITE_WINDOW:
			// フェーズ移動リクエスト
			m_hud.RequestChangePhase( FriendBaseHud.EStep.MAIN );
			break;
		case FriendBaseHud.EStep.REMOVE_WINDOW:
			// フェーズ移動リクエスト
			m_hud.RequestChangePhase( FriendBaseHud.EStep.MAIN );
			break;

		// 基本
		default:
			// シーン遷移
			SystemManager.ChangeScene( "setting" );
			break;
		}

		return true;
	}
}
