/*
 * Runs the settings screen. awake builds the SettingHud and moves the ad, load and start prepare
 * the HUD, and update polls the HUD's buttons once per frame and turns a press into a sound, a
 * scene change or a HUD request. lateUpdate clears the HUD's press flags before the HUD's own late
 * update runs.
 */
using UnityEngine;

public class SettingDirectore : DirectorBase
 {
    //Hud ホモグラフィなど表示物
    private SettingHud m_hud;
	//***********************
	//ゲーム処理
	//***********************
	//*********************
	//初期化処理
	//*********************
	/// <summary>
	/// マネージャー初期化処理
	/// </summary>
	protected override void awake()
	{
		m_hud = new SettingHud();
        SystemManager.GetAd().AdSetPos(AdManager.EPosType.LANDSCAPE_BOTTOM_CEN);
    }

	/// <summary>
	/// ロード処理 インターネットからゲームに必要な情報を取得する環境なら処理を書く
	/// </summary>
	protected override void load()
	{
        m_hud.Load();
    }

	/// <summary>
	/// スタート処理
	/// </summary>
	protected override void start()
	{
        m_hud.Init();

        // The BGM is started only when none is playing, so music that is already running is not
        // restarted.
        if (m_SoundManager.IsPlayBGM() == false)
        {
            m_SoundManager.PlayBGM(EBGMId.BGMID_000);
        }
    }
    //***********************
    //更新処理
    //***********************
    /// <summary>
    /// 更新処理 毎フレーム更新
    /// </summary>
    protected override void update()
	{
        m_hud.Update();
        // Buttons are ignored until the HUD reports that input is ready, and while a scene fade is
        // in progress.
        if (m_hud.IsInputOK() == false)
        {
            return;
        }

        if(SystemManager.IsFade())
        {
            return ;
        }

		// The else-if chain acts on at most one button per frame, the first one found pressed in
		// this order.
		if (m_hud.IsPushItemUse())
		{
		   m_SoundManager.PlaySE(ESEId.SEID_001);
           SystemManager.ChangeScene("itemWindow");
        }
		else if (m_hud.IsPushShop())//shop
		{
		   m_SoundManager.PlaySE(ESEId.SEID_001);
            SystemManager.ChangeScene("shop");
        }
        else if(m_hud.IsPushItemEnd())
        {
		   m_SoundManager.PlaySE(ESEId.SEID_001);
            SaveData save_data = SystemManager.GetSaveData();
            // Marks every item id from TOY_BLOCK_A up to, but not including, EXTRA_BLOCK as not in
            // use in the active room before returning to the game scene.
            for(int itemId = (int)ItemDef.EId.TOY_BLOCK_A;itemId<(int)ItemDef.EId.EXTRA_BLOCK;++itemId)
            {
                save_data.ItemBoxItemNoUse(save_data.GetActiveRoomId(), (ItemDef.EId)itemId);
            }
            SystemManager.ChangeActiveGameScene();
        }
        else if (m_hud.IsPushReview())
        {
            // The review button opens the store page on Android only and does nothing on other
            // platforms.
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
            }
        }
		else if (m_hud.isPushBack())
		{
		   m_SoundManager.PlaySE(ESEId.SEID_002);
           SystemManager.ChangeActiveGameScene();
        }
        else if (m_hud.isPushHideAdvertising())
        {
            // Buying stays inside this scene: the HUD is given the product and put into its
            // buy-wait mode.
            m_hud.SetProductId(EProductID.HIDE_AD);
            m_hud.SetBuyWait(true);
            m_SoundManager.PlaySE(ESEId.SEID_001); 
        }
        else if(m_hud.IsPushFriend())
        {
           m_SoundManager.PlaySE(ESEId.SEID_001);
            SystemManager.ChangeScene("friend");
        }
        else if (m_hud.isPushSupport())
        {
            Application.OpenURL("https://www.gamestudio.example/agreement/");
        }
    }
    protected override void lateUpdate()
    {
        // Flags are cleared after update has read them, so each press is handled in one frame
        // only.
        m_hud.PushFlgClear();
        m_hud.LateUpdate();
    }
    
    //==============
    //終了処理
    //==============
    protected override void onDestroy()
    {
        m_hud.End();
    }
    protected override bool pushAndroidBackButton()
    {
        SystemManager.ChangeActiveGameScene();
        // Returning true reports the back button as handled after going back to the active game
        // scene.
        return true;
    }
}
