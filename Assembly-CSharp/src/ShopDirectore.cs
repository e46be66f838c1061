/// <summary>
/// Runs the shop scene around a ShopHud, with the same hook forwarding as the item window scene.
/// update checks input only when the HUD allows it and no fade is running; back goes to the setting
/// scene, and IsEnd goes back to the active game scene. On destroy it ends the HUD, which stores
/// the active tab, and then clears the shop new mark for every item id from TOY_BLOCK_A up to, but
/// not including, EXTRA_BLOCK.
/// </summary>
public class ShopDirectore : DirectorBase
{
	//================================================================
	// member property
	//================================================================
	private ShopHud m_hud;


	//================================================================
	// constructor
	//================================================================


	//================================================================
	// protected method
	//================================================================
	protected override void awake()
	{
		// m_hudを生成
		m_hud = new ShopHud();
		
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
			SystemManager.ChangeScene( "setting" );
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
		
		SaveData saveData = SystemManager.GetSaveData();

		// 購入したことを見た。END
		for( ItemDef.EId itemId = ItemDef.EId.TOY_BLOCK_A; (int)itemId < (int)ItemDef.EId.EXTRA_BLOCK; itemId ++ )
		{
			// The id is stepped as an integer, so every ItemDef.EId value in the half-open range
			// is visited, including any ids declared between those two names.
			saveData.ShopItemEndNew( itemId );
		}
	}

	protected override void onApplicationPause(bool pauseState)
	{
	}

	// Android専用機能：バックボタンが押された時のイベント
	// （コールバックしたい場合はtrueを返す）
	protected override bool pushAndroidBackButton()
	{
		ItemShopBaseHud.EStep nowStep = m_hud.GetNowStep();
		if(nowStep == ItemShopBaseHud.EStep.SUBWINDOW)
		{
			// Going through MAIN_IN brings back the list screen instead of leaving the scene.
			m_hud.RequestChangePhase(ItemShopBaseHud.EStep.MAIN);
		}
		else
		{
			SystemManager.ChangeScene( "setting" );
		}
		return true;
	}
}
