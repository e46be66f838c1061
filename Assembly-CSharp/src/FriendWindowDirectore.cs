/*
 * Scene director for the friend window. It creates one FriendWindowHud, passes each lifecycle step
 * on to it, and turns its back and end requests into scene changes. The Android back key either
 * closes an open sub-window or returns to the settings scene.
 */
using UnityEngine;

public class FriendWindowDirectore : DirectorBase
{
	private FriendWindowHud	m_hud;

	//**********************************************
	//毎回作るのがイヤだから１回で作れるように
	//**********************************************
	protected override void awake() {
		m_hud = new FriendWindowHud();
		SystemManager.GetAd().AdSetPos( AdManager.EPosType.LANDSCAPE_BOTTOM_CEN );
	}

	//**********************************************
	//ロード
	//**********************************************
	protected override void load() {
		m_hud.Load();
	}

	//------------------------------------------------------------
	// 初期化
	//------------------------------------------------------------
	protected override void start() {
		m_hud.Init();
		// 他の方法だとbgm再生中に遷移してきたら停止してしまう為
		if( !m_SoundManager.IsPlayBGM() ){
			m_SoundManager.PlayBGM( EBGMId.BGMID_000 );
		}
	}

	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	protected override void update() {
		m_hud.Update();

		//入力受付ができなければ無視
		if( !m_hud.IsInputOK() ){
		return;
		}
		// Nothing is handled while a fade runs, and back is checked before end, so a frame with
		// both requests goes to settings.
		if( SystemManager.IsFade() ){
		return;
		}
	
		//戻る
		if( m_hud.IsPushBack() ){
			SystemManager.ChangeScene("setting");
		}
		//終了
		else if( m_hud.IsEnd() ){
			SystemManager.ChangeActiveGameScene();
		}
	}

	//------------------------------------------------------------
	//再描画
	//------------------------------------------------------------
	protected override void lateUpdate() {
		// Push flags are cleared only after update has read them, so each button press acts for a
		// single frame.
		m_hud.PushFlgClear();
		m_hud.LateUpdate();
	}

	//------------------------------------------------------------
	//終了
	//------------------------------------------------------------
	protected override void onDestroy() {
		m_hud.End();
	}

	//**********************************************
	//ポーズ状態が変化した際のコールバック
	//**********************************************
	protected override void onApplicationPause( bool pauseState ) {
	}

	//**********************************************
	//androidの戻るボタンが押されたときの処理
	//何か処理をしていたらtrueを返してシーン移行しないようにする
	//**********************************************
	protected override bool pushAndroidBackButton() {

		//サブウインドウOPEN状態なら排出状態を解除する
		FriendBaseHud.EStep nowStep = m_hud.GetNowStep();
		// An open invite or remove window is closed by asking the HUD to go back to the MAIN step.
		if( nowStep == FriendBaseHud.EStep.INVITE_WINDOW || nowStep == FriendBaseHud.EStep.REMOVE_WINDOW ){
			//排出状態解除
			m_hud.RequestChangePhase( FriendBaseHud.EStep.MAIN );
		}
		//通常状態なら設定にもどる
		else{
			SystemManager.ChangeScene( "setting" );
			
		}
		// Both branches return true, so every back press counts as handled here.
		return true;
	}
}
