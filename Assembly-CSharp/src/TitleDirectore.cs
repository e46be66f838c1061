/*
 * Runs the title scene. It places the camera, starts the title HUD, finds the character and the
 * background plane in the scene, and widens the plane by the ratio of screen width to base width.
 * The logo animation starts when the character reaches MAIN_INIT or when the decision input is
 * released, whichever comes first, and m_skip keeps it from starting twice. Input waits until the
 * HUD accepts it and no fade is running. Then play, more games and restore are checked in that
 * order, so at most one is handled per frame, and the Android back key quits the application.
 */
using UnityEngine;

public class TitleDirectore : DirectorBase
{
	//================================================================
	// member property
	//================================================================
	private TitleHud m_hud;
	private TitleHuni m_huni;
	private GameObject m_TitleBG;		// タイトルの背景用のPlaneオブジェクト
	/// <summary>
	/// True once the logo animation has started, whether the character or the decision input
	/// started it.
	/// </summary>
	private bool m_skip;


	//================================================================
	// constructor
	//================================================================


	//================================================================
	// protected method
	//================================================================
	protected override void awake()
	{
		// m_hudを生成
		m_hud = new TitleHud();
		
		SystemManager.GetAd().AdSetPos(AdManager.EPosType.LANDSCAPE_BOTTOM_CEN);
	}
	
	protected override void load()
	{
		// m_hudで使用するリソースをロード
		m_hud.Load();
	}

	protected override void start()
	{
		//// カメラを設定
		SystemManager.GetActiveCamera().SetPosition(new Vector3(0f,18f,32f));
		SystemManager.GetActiveCamera().SetRotation(Quaternion.Euler(0f, 0f, 0f));

		// hudの初期化
		m_hud.Init();
		
		GameObject obj = GameObject.Find("huni");
		m_huni = (TitleHuni)obj.GetComponent("TitleHuni");
		
		m_TitleBG = GameObject.Find("Title/Plane");
		float scr = Screen.width;
		float scrScale = scr / SystemManager.GetBaseScreenWidth();
		Vector3 s = m_TitleBG.transform.localScale;
		// For example, with a screen 1280 wide and a base width of 640, the scale is 2, so the
		// plane's x scale doubles while y and z stay as they were.
		s.x = m_TitleBG.transform.localScale.x * scrScale;
		m_TitleBG.transform.localScale = s;
		
		m_skip = false;
	}

	protected override void update()
	{
		// The sound effect plays on every frame the character is in MAIN_INIT, and the first such
		// frame also starts the logo.
		if(m_huni.nowPhase == TitleHuni.EPhase.MAIN_INIT && !m_skip)
		{
			m_SoundManager.PlaySE(ESEId.SEID_017);
			m_hud.StartTitleLogoAnim();
			m_skip = true;
		}
		else if(m_huni.nowPhase == TitleHuni.EPhase.MAIN_INIT)
		{
			m_SoundManager.PlaySE(ESEId.SEID_017);
		}
		
		// hudの更新
		m_hud.Update();
		
		// The character's animation is switched on while the HUD is in MAIN_IN.
		if(m_hud.nowPhase == TitleHud.EPhase.MAIN_IN)
		{
			// ハニーの3Dモデルにアニメーションを付ける
			m_huni.enabled = true;
		}
		
		if(!m_hud.IsInputOK())
		{
			// 入力を受け付けない場合は、入力チェックはしない
			return;
		}
		
		if(SystemManager.IsFade())
		{
			return;
		}
		
		// 入力チェック
		if(!m_skip && m_InputManager.IsRelease(EInputCode.DECISION))
		{
			// A released decision input starts the logo early, and m_skip then keeps the MAIN_INIT
			// branch from starting it again.
			m_skip = true;
			m_hud.StartTitleLogoAnim();
		}
		
		if(m_hud.IsPushPlay())
		{
			m_SoundManager.PlaySE(ESEId.SEID_001);
			SystemManager.ChangeActiveGameScene();
		}
		else if(m_hud.IsPushMoreGame())
		{
			m_SoundManager.PlaySE(ESEId.SEID_001);
			// おすすめ機能.
			Application.OpenURL("http://www.moregames.example/wp/?page_id=322");
		}
		else if(m_hud.IsPushRestore())
		{
			m_SoundManager.PlaySE(ESEId.SEID_001);
			// 購入履歴復元.
			m_hud.SetRestoreWait(true);
		}
	}

	protected override void lateUpdate()
	{
		// ボタンのフラグをクリア
		m_hud.PushFlgClear();

		// hudの遅延更新
		m_hud.LateUpdate();
	}

	protected override void onDestroy()
	{
		m_hud.End();
	}

	protected override bool pushAndroidBackButton()
	{
		// The back key on the title screen quits instead of changing scene.
		Application.Quit();
		return true;
	}
}
