/// <summary>
/// Runs the item window scene around one ItemWindowHud, forwarding the director's awake, load,
/// start, update, lateUpdate and destroy hooks to it. update feeds the HUD first and acts on input
/// only when the HUD accepts it and no fade is running: back goes to the setting scene, and a
/// finished item use goes back to the active game scene. lateUpdate clears button flags before the
/// HUD's LateUpdate runs. The Android back key closes an open sub-window, and otherwise leaves for
/// the setting scene.
/// </summary>
public class ItemWindowDirectore : DirectorBase
{
	//================================================================
	// member property
	//================================================================
	private ItemWindowHud m_hud;


	//================================================================
	// constructor
	//================================================================


	//================================================================
	// protected method
	//================================================================
	protected override void awake()
	{
		// m_hudを生成
		m_hud = new ItemWindowHud();
		
		SystemManager.GetAd().AdSetPos(AdManager.EPosType.LANDSCAPE_BOTTOM_CEN);
	}
	
	protected override void load()
	{
		// m_hudで使用するリソースをロード
		m_hud.Load();
	}

	protected override void start()
	{
		// hudの初期化
		m_hud.Init();

		if( !m_SoundManager.IsPlayBGM() )
		{
			// BGM starts only when nothing is playing, so music already running keeps going.
			m_SoundManager.PlayBGM(EBGMId.BGMID_000);
		}
	}

	protected override void update()
	{
		// hudの更新
		m_hud.Update();
		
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
		if(m_hud.IsPushBack())
		{
			// Back is checked before IsEnd, so a back press wins when both happen in the same
			// frame.
			SystemManager.ChangeScene("setting");
		}
		else if(m_hud.IsEnd())
		{
			SystemManager.ChangeActiveGameScene();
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

	protected override void onApplicationPause(bool pauseState)
	{
	}

	protected override bool pushAndroidBackButton()
	{
		ItemWindowHud.EStep nowStep = m_hud.GetNowStep();
		if(nowStep == ItemWindowHud.EStep.SUBWINDOW)
		{
			// The request goes through MAIN_IN, so the focused item is put back and the lists pop
			// in on the following frames.
			m_hud.RequestChangePhase(ItemWindowHud.EStep.MAIN);
		}
		else
		{
			SystemManager.ChangeScene("setting");
		}
		return true;
	}
}
