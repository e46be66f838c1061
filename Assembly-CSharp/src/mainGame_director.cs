/*
 * Drives the main room scene. awake and start build the HUDs, the main character, one model per
 * filled friend display slot, the target arrow, and the toys and snacks marked in use for the
 * active room. update then runs the info-message timer, the tap-to-hide name labels and the HUD
 * buttons each frame. Static fields outlive the scene: the tips rotation, the first-message flag,
 * the re-init flag and the scene name that onDestroy records. ReqMsgShow only queues a message,
 * and update shows it on its next pass. The friend arrays are all indexed by display slot, below
 * friendDispMax.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class mainGame_director : DirectorBase {
	/// <summary>
	/// Static: awake records the active scene name here, and onDestroy copies it into
	/// last_scene_name_, which is what GetLastSceneName reports.
	/// </summary>
	private static string current_scene_name_ = null;
	private static string last_scene_name_ = null;

	private DrawText m_Fps;
	private float m_fOldTime;
	private int   m_iFrameCount;

	// 共通のヘッダーフッター用
	private ICommonHud m_HudCom;

	/// <summary>
	/// Returns null until a main-game director has been destroyed at least once.
	/// </summary>
	public static string GetLastSceneName(){
		return last_scene_name_;
	}

	/// <summary>
	/// A set flag stays true until the first update after some caller has read it as true. For
	/// example, SetReinitFlag(true), then GetReinitFlag returns true and marks it accessed, and the
	/// next update clears both. If nobody reads it, it stays set.
	/// </summary>
	private static bool reinit_flag_ = false;
	private static bool reinit_flag_accessed = false;
	public static void SetReinitFlag(bool flag){
		reinit_flag_ = flag;
	}
	public static bool GetReinitFlag(){
		if (reinit_flag_) {
			reinit_flag_accessed = true;
		}
		return reinit_flag_;
	}

	/**
	 * 応答メッセージ表示の要求
	 */
	public static bool req_msg_disp_ = false;
	/// <summary>
	/// Queue slot for one info message. A second request before the next update overwrites the
	/// first. req_msg_id_ keeps its last value after display, and the first update checks it.
	/// </summary>
	public static huni_hud.EInfoMsg req_msg_id_;

	/// <summary>
	/// Time since the last shown message, compared against msg_timer_max_ in update.
	/// </summary>
	private CTimer msg_timer_ = 0;
	private const float msg_timer_max_ = 30.0f;
	/// <summary>
	/// Static index of the next tip. It is randomized once per run because init_flag is static, and
	/// continues from where it stopped on later loads of this scene.
	/// </summary>
	private static int msg_tips_type_ = 0;
	private static bool init_flag = false;

	/// <summary>
	/// Only sets the request. Nothing is displayed until update runs.
	/// </summary>
	public static void ReqMsgShow(huni_hud.EInfoMsg msg){
		req_msg_disp_ = true;
		req_msg_id_ = msg;
	}

	// Use this for initialization
	override protected void awake(){
		current_scene_name_ = SceneManager.GetActiveScene().name;
		
		m_bEnableCamera = false;

		m_hud = new huni_hud();
		// All slots start null. start fills only the slots whose saved friend is found, and later
		// loops treat a non-null entry here as meaning the slot has a friend model.
		m_FriendNameHud = new HuniNameHud[Common.GlobalWork.friendDispMax];
		SystemManager.GetAd().AdSetPos(AdManager.EPosType.LANDSCAPE_TOP_CEN);
	}

	/// <summary>
	/// Friend name HUDs are created in start, so this loads only the entries that already exist
	/// when load runs.
	/// </summary>
	override protected void load(){
		m_hud.Load();
		for (int i = 0; i < disp_friend_max; i++) {
			if (m_FriendNameHud[i] != null) {
				m_FriendNameHud[i].Load();
			}
		}
	}

	/// <summary>
	/// Instantiates snack model no, tags it with its item id, and lines snacks up along x at 10
	/// units per index. Index 2 lands at (20, 10, -10).
	/// </summary>
	private void CreateOyatsu(ItemDef.EId id, int no, int index){
		Object obj = SystemManager.GetIO().GetObj(EResource.OYATSU, (uint)no);
		GameObject res = Instantiate(obj) as GameObject;
		huni_oyatsu object_ = res.AddComponent<huni_oyatsu>();
		object_.oyatsu_no_ = no;
		object_.id_ = id;
		object_.transform.position = new Vector3 (index * 10, 10.0f, -10.0f);
	}
	
	/// <summary>
	/// Center toys are spread along x, centered on the origin. With 3 of them, half_width is 40,
	/// giving x = -20, 0, 20. Ring toys sit at radius 20 or 40 (0 for any other type) and are
	/// turned about y. With 4 of them the step is 90 and the half-step offset gives 45, 135, 225
	/// and 315 degrees. A lone ring toy uses 45. Both radii share one angle sequence. The ref
	/// counters advance the caller's indexes across calls.
	/// </summary>
	private void CreateToy(ItemDef.EId id, int no, ref int centerToyIndex, ref int ringPlaceToyIndex, int centerToyCount, int ringPlaceToyCount){
		Object obj = SystemManager.GetIO().GetObj(EResource.TOY, (uint)no);
		GameObject res = Instantiate(obj) as GameObject;
		
		ItemDef.EToyPosType type = ItemDef.getToyPosType(id);
		Vector3 pos = new Vector3(0, 0, 0);
		Quaternion rotate = new Quaternion(0, 0, 0,1 );
		if (type == ItemDef.EToyPosType.CENTER) {
			float spacing = 20.0f;
			float half_width = (float) (centerToyCount - 1) * spacing ;
			pos.Set (centerToyIndex * spacing - half_width * 0.5f, 0.0f, 0.0f);
			centerToyIndex ++;
		} else {
			float radius = 0.0f;
			switch (type) {
			case ItemDef.EToyPosType.RING_RADIUS_1:
				radius = 20.0f;
				break;
			case ItemDef.EToyPosType.RING_RADIUS_2:
				radius = 40.0f;
				break;
			}
			pos.Set (0, 0, radius);
			if (ringPlaceToyCount <= 1) {
				rotate = Quaternion.Euler (0, 45.0f, 0);
			} else {
				float rotStep = 360.0f / ringPlaceToyCount;
				rotate = Quaternion.Euler (0, rotStep * ringPlaceToyIndex + rotStep * 0.5f, 0);
			}
			
			pos = rotate * pos;
			ringPlaceToyIndex++;
		}
		
		res.transform.position = pos;
		res.transform.rotation = rotate;
	}

	ITwitter m_Twitter;
	string   m_TweetText = string.Empty;

	/// <summary>
	/// Every callback, including messages the switch does not list, restores the UI that the tweet
	/// button hid.
	/// </summary>
	void callBackTwitter (Twitter.ECallBackMsg msg){
		switch (msg) {
		case Twitter.ECallBackMsg.POST_SUCCESS:
			if (Debug.isDebugBuild) {
				Debug.Log("Twitter Post OK !");
			}
			break;
		case Twitter.ECallBackMsg.POST_CANCELLED:
			if (Debug.isDebugBuild) {
				Debug.Log("Twitter Post Cancel !");
			}
			break;
		}
		drawChangeUI (true);
	}

	override protected void start(){

		m_Twitter = Twitter.Create ();
		m_Twitter.SetCallBack (callBackTwitter);

		m_TweetText = SystemManager.GetSystemMessageNo(8);
		
		m_HudCom = SystemManager.GetCommonHud();
		m_HudCom.InitMainGame();

		dispFriend dispFriend = SystemManager.GetDispFriend();
		// Restarts the display-friend index at 0 before this scene uses it.
		dispFriend.Index = 0;

		m_hud.Init();

		// ハニー(マジメ)配置 + 初期化
		if (huni_ == null) {
			Object obj = null;
			obj = SystemManager.GetIO ().GetObj (EResource.MODEL, 0);

			GameObject res = Instantiate(obj) as GameObject;
			huni_ = res.AddComponent<huni_script>();
			huni_.transform.position = new Vector3( 0 ,10 ,20);
			huni_.transform.rotation = Quaternion.Euler(0,210,0 );
			huni_.Origin = true;
		}
		//フレンズ配置
		{
			// A -1 entry is an empty slot. The inner loop looks up the saved friend id in the
			// global list, and the null check on huni_friend_[i] keeps one model per slot even if
			// the id appears twice.
			short[] main_disp_friend = SystemManager.GetSaveData ().GetDisplayFriendAll ();

			for (int i = 0; i < disp_friend_max; i++) {
				if (main_disp_friend [i] != -1) {
					for (int j = 0; j < friend_max; j++) {
						if (fdata_list_ [j] == null)
							continue;
						if (fdata_list_ [j].id != main_disp_friend [i])
							continue;
						if (huni_friend_ [i] != null)
							continue;

						// ハニー(マジメ)配置 + 初期化
						Object obj = null;
						obj = SystemManager.GetIO ().GetObj (EResource.MODEL, 0);
						
						GameObject res = Instantiate (obj) as GameObject;
						huni_friend_ [i] = res.AddComponent<huni_script>();

						// Odd slots go right at 20·i and even slots go left at -20·(i+1). Slots 0
						// to 3 give x = -20, 20, -60, 60, spread on both sides of the main
						// character at x 0.
						int addPosition = 0;
						if( i % 2 == 1){
							addPosition += 20 * i;
						}else{
							addPosition -= 20 * (i + 1);
						}

						huni_friend_ [i].transform.position = new Vector3 (addPosition, 10, 20);
						huni_friend_ [i].transform.rotation = Quaternion.Euler(0,210,0 );

						m_FriendNameHud[i] = new HuniNameHud();
						Debug.Log(i + "Init()");

						m_FriendHuniNameHides[i] = false;
					}
				}
			}
		}

		// Filled only for slots that have a friend, matching the null checks in update and
		// lateUpdate.
		m_FriendHudComTest = new ICommonHud[disp_friend_max];
		for (int i = 0; i < disp_friend_max; i++) {
			if (m_FriendNameHud[i] != null) {
				// Every friend slot holds the shared HUD that GetCommonHud returns.
				m_FriendHudComTest[ i ] = SystemManager.GetCommonHud();
				m_FriendHudComTest[ i ].InitMainGame();
			}
		}


		// The target arrow is created once, like the main character.
		if (tgt_ == null) {
			Object obj_tgt = null;
			obj_tgt = SystemManager.GetIO ().GetObj (EResource.MODEL, 2);
			
			GameObject res_tgt = Instantiate (obj_tgt) as GameObject;
			tgt_ = res_tgt.AddComponent<arrow_move_tgt>();
		}

		// おもちゃ関係
		{
			SaveData saveData = SystemManager.GetSaveData();

			// The toys are counted by position type before any are placed, because CreateToy needs
			// the totals for center spacing and ring angles. These counts must match the toys
			// placed below, or the spacing comes out uneven.
			var useCenter = 0;
			var useRing = 0;
			for( int i = 0; i < (int)ItemDef.EId.EXTRA_BLOCK; i ++ ) {
				bool itemUse = saveData.IsItemBoxItemUse( saveData.GetActiveRoomId(), (ItemDef.EId)i );
				if( itemUse == false )
					continue;

				if( ItemDef.getType( (ItemDef.EId)i ) != ItemDef.EType.TOY )
					continue;

				var toyType = ItemDef.getToyPosType( (ItemDef.EId)i );
				if( toyType == ItemDef.EToyPosType.CENTER )
					useCenter ++;
				else
					useRing ++;
			}

			int oyatsuIndex = 0;
			int centerToyIndex = 0;
			int ringPlaceToyIndex = 0;
			// Room items are skipped, and so is anything not in use. The switch maps each item to
			// its model number, and ids it does not list place nothing.
			foreach( ItemDef.EId id in System.Enum.GetValues(typeof(ItemDef.EId)) )
			{
				if( ItemDef.getType( id ) == ItemDef.EType.ROOM )
					continue;

				bool useToy = saveData.IsItemBoxItemUse( saveData.GetActiveRoomId(), id );
				if( useToy == false )
					continue;

				switch( id ){
				// おやつ
				case ItemDef.EId.SNACK_BANANA		: CreateOyatsu( id, 1, oyatsuIndex ++ ); break;
				case ItemDef.EId.SNACK_DAIFUKU		: CreateOyatsu( id, 4, oyatsuIndex ++ ); break;
				case ItemDef.EId.SNACK_PEACH		: CreateOyatsu( id, 3, oyatsuIndex ++ ); break;
				case ItemDef.EId.SNACK_COOKIES		: CreateOyatsu( id, 5, oyatsuIndex ++ ); break;
				case ItemDef.EId.SNACK_ICE_BAR		: CreateOyatsu( id, 6, oyatsuIndex ++ ); break;
				case ItemDef.EId.SNACK_PETIT_DONUT	: CreateOyatsu( id, 7, oyatsuIndex ++ ); break;
				case ItemDef.EId.SNACK_JUMBO_DONUT	: CreateOyatsu( id, 8, oyatsuIndex ++ ); break;

				// おもちゃ
				case ItemDef.EId.TOY_BLOCK_A		: CreateToy( id, 0,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_BLOCK_B		: CreateToy( id, 1,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_BLOCK_C		: CreateToy( id, 2,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_BLOCK_D		: CreateToy( id, 3,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_BLOCK_E		: CreateToy( id, 4,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_DHARUMA		: CreateToy( id, 5,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_SPOON			: CreateToy( id, 6,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_ICE_GLASS		: CreateToy( id, 7,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_GOLF			: CreateToy( id, 8,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_BLOCK_F		: CreateToy( id, 9,  ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				case ItemDef.EId.TOY_BLOCK_G		: CreateToy( id, 10, ref centerToyIndex, ref ringPlaceToyIndex, useCenter, useRing ); break;
				}
			}

			// アイテム消費
			// 名前が変更されたら言ってあげる
			if( saveData.IsItemBoxItemUse( saveData.GetActiveRoomId(), ItemDef.EId.TOY_NAME_SEAL ) ) {
				ReqMsgShow(huni_hud.EInfoMsg.CHANGE_NAME);
				saveData.ShopItemBuyReset( ItemDef.EId.TOY_NAME_SEAL );
				saveData.ItemBoxItemNoUse( saveData.GetActiveRoomId(), ItemDef.EId.TOY_NAME_SEAL );
			}
		}

		m_hud.HuniNameSetPosParent(huni_.transform);
		// Clearing the flag first keeps huniNameHide from returning early, so the label really is
		// hidden.
		m_HuniNameHide = false;
		huniNameHide();

		for (int i = 0; i < disp_friend_max; i++) {
			if (m_FriendNameHud[i] != null) {
				m_FriendNameHud[i].Init();
				m_FriendNameHud[i].FriendNameChange(i);
				m_FriendNameHud[i].SetParentTransform(huni_friend_ [i].transform);
				// Same reset-then-hide order for each friend label.
				m_FriendHuniNameHides[i] = false;
				friendHuniNameHide(i);
			}
		}

		// 通し番号初期化
		SystemManager.GetDispFriend().InitDisplayFriendIndex();

		// BGM はじめから？
		if (!m_SoundManager.IsPlayBGM()) {
			m_SoundManager.PlayBGM( EBGMId.BGMID_000);
		}

		// Picks a starting tip index from 0 to 13, once per run.
		if (!init_flag) {
			int messageNum = 14;
			msg_tips_type_ = UnityEngine.Random.Range (0, messageNum);
			msg_tips_type_ = UnityEngine.Random.Range (0, messageNum);
			init_flag = true;
		}

		// Labels start hidden by huniNameHide; the timers start full, so they show again on the
		// first update.
		m_HuniNameShowTimer = m_kHuniNameShowTime;
		for (int i = 0; i < disp_friend_max; i++) {
			if (m_FriendNameHud[i] != null) {
				m_FriendHuniNameShowTimers[i] = m_kHuniNameShowTime;
			}
		}
	}
	
	private static bool first_flag_ = true;

	/// <summary>
	/// Called once per frame.
	/// </summary>
	override protected void update(){
		m_hud.Update();
		for (int i = 0; i < disp_friend_max; i++) {
			if (m_FriendNameHud[i] != null) {
				m_FriendNameHud[i].Update();
			}
		}

		{
			// CTimer adds the frame time on each ++, so it is compared with 30 in seconds, not frames.
			msg_timer_ ++;
			
			// Static, so the START greeting is queued only on the first update of the run, and not
			// when a name-change message from start is still pending.
			if( first_flag_ == true ) {
				if( req_msg_id_ != huni_hud.EInfoMsg.CHANGE_NAME )
				ReqMsgShow(huni_hud.EInfoMsg.START);
				
				first_flag_ = false;
			}
			
			// Every 30 seconds with nothing pending, the next tip is queued. The index is clamped
			// to the last entry, then advanced and wrapped. Index 15 shows TIPS_16 and wraps to 0.
			if( req_msg_disp_ == false && msg_timer_ >= msg_timer_max_ ) {
				var tips = new huni_hud.EInfoMsg[] {
					huni_hud.EInfoMsg.TIPS_01,
					huni_hud.EInfoMsg.TIPS_02,
					huni_hud.EInfoMsg.TIPS_03,
					huni_hud.EInfoMsg.TIPS_04,
					huni_hud.EInfoMsg.TIPS_05,
					huni_hud.EInfoMsg.TIPS_06,
					huni_hud.EInfoMsg.TIPS_07,
					huni_hud.EInfoMsg.TIPS_08,
					huni_hud.EInfoMsg.TIPS_09,
					huni_hud.EInfoMsg.TIPS_10,
					huni_hud.EInfoMsg.TIPS_11,
					huni_hud.EInfoMsg.TIPS_12,
					huni_hud.EInfoMsg.TIPS_13,
					huni_hud.EInfoMsg.TIPS_14,
					huni_hud.EInfoMsg.TIPS_15,
					huni_hud.EInfoMsg.TIPS_16,
				};
				if (msg_tips_type_ >= tips.Length) {
					msg_tips_type_ = tips.Length - 1;
				}
				ReqMsgShow (tips [msg_tips_type_]);
				msg_tips_type_ ++;
				if( msg_tips_type_ >= tips.Length ) {
					msg_tips_type_ = 0;
				}
			}
			
			// TIPS_16 is shown only when CheckFriendListNull returns true. Otherwise it is
			// dropped. Either way the request is cleared and the timer restarts.
			if( req_msg_disp_ ) {
				if (req_msg_id_ == huni_hud.EInfoMsg.TIPS_16) {
					if( Common.GlobalWork.CheckFriendListNull() ){
						m_hud.InfoPanelShow(req_msg_id_,7.5f);
					}
				} else {
					m_hud.InfoPanelShow(req_msg_id_,7.5f);
				}
				req_msg_disp_ = false;
				msg_timer_ = 0.0f;
			}

			// Ends a re-init flag that was read since the last update. See GetReinitFlag.
			if (reinit_flag_accessed) {
				reinit_flag_ = false;
			}
			reinit_flag_accessed = false;

			{
				// A touch hides the label and zeroes its timer on every touched frame. Once
				// untouched, the timer adds deltaTime, and the label returns after 6 seconds.
				// Clearing the touch flag each frame means each frame reads only new touches.
				bool TouchFlg = huni_.IsTouchFlg();

				if (m_HuniNameHide && TouchFlg == false)
				{
					m_HuniNameShowTimer += Time.deltaTime;
					if (m_HuniNameShowTimer >= m_kHuniNameShowTime)
					{
						huniNameShow();
					}
				}
				else if (TouchFlg == true)
				{
					huniNameHide();
				}

				huni_.TouchFlgClear();
			}

			// Same hide-and-timer logic for each friend that has a model.
			for (int i = 0; i < disp_friend_max; i++)
			{
				if (huni_friend_[i] != null)
				{
					bool TouchFlg = huni_friend_[i].IsTouchFlg();

					if (m_FriendHuniNameHides[i] && TouchFlg == false)
					{
						m_FriendHuniNameShowTimers[i] += Time.deltaTime;
						if (m_FriendHuniNameShowTimers[i] >= m_kHuniNameShowTime)
						{
							Debug.Log(i + " NameShow");
							friendHuniNameShow(i);
						}
					}
					else if (TouchFlg == true)
					{
						Debug.Log(i + " NameHide");
						friendHuniNameHide(i);
					}
	
					huni_friend_[i].TouchFlgClear();
				}
			}

		}


		// ボタンイベント
		switch (m_hud.GetPushFlg()){
		case huni_hud.EParts.CAM_ROLL_X:	
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			camera_script_base.ReqCameraChange();
			break;
		case huni_hud.EParts.CAM_ZOOM:  
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			camera_script_base.ReqCameraZoom();
			break;
		}
		m_hud.PushClear();

		// The buttons, score and HUD are hidden before the screenshot is requested, and
		// callBackTwitter shows them again. On a later update where neither button is pushed,
		// CallBackPostCancelled is called and the flag is dropped.
		if( m_HudCom.IsPushBtn( CommonHud.EPush.TWEET ) ) {
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			drawChangeUI( false );
			m_Twitter.RequestTweetDialogInit();
			m_Twitter.SetTweetText( m_TweetText );
			m_Twitter.RequestAddTweetScreenShot();
			m_Twitter.RequestShowDialog();
			m_Twitter_flg = true;
		} 
		else if( m_HudCom.IsPushBtn( CommonHud.EPush.SYS ) ) {
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			SystemManager.ChangeScene( "setting" );
		} 
		else if( m_Twitter_flg == true ) {
			m_Twitter.CallBackPostCancelled();
			m_Twitter_flg = false;
		}

		// Push flags are cleared before the HUD update, so a press is seen by only one update.
		m_HudCom.PushBtnFlgClear();
		m_HudCom.Update();

		for (int i = 0; i < disp_friend_max; i++)
		{
			if (m_FriendHudComTest[i] != null)
			{
				m_FriendHudComTest[i].Update();
			}
		}
	}
	
	/// <summary>
	/// Friend slots with a name HUD also have a common HUD entry from start, so both can be called
	/// here.
	/// </summary>
	override protected void lateUpdate(){
		m_HudCom.LateUpdate();
		m_hud.LateUpdate();
		for (int i = 0; i < disp_friend_max; i++) {
			if (m_FriendNameHud[i] != null) {
				m_FriendNameHud[i].LateUpdate();
				m_FriendHudComTest[i].LateUpdate();
			}
		}
	}

	/// <summary>
	/// Records this scene as the last one for GetLastSceneName.
	/// </summary>
	override protected void onDestroy(){
		m_hud.End();

		last_scene_name_ = current_scene_name_;
	}
	/// <summary>
	/// Back goes to the title scene, and returning true reports the press as handled.
	/// </summary>
	override protected bool pushAndroidBackButton(){
		SystemManager.ChangeScene("title");
		return true;
	}

	/// <summary>
	/// Hides or shows the tweet and setting buttons, the score and the main HUD together.
	/// </summary>
	private void drawChangeUI(bool yesDraw) {
		m_HudCom.DrawChangeBtn( CommonHud.EPush.TWEET, yesDraw );
		m_HudCom.DrawChangeBtn( CommonHud.EPush.SYS, yesDraw );
		m_HudCom.DrawChangeScore( yesDraw );
		m_hud.DrawChange( yesDraw );
	}

	private void huniNameShow()
	{
		Debug.Log("Origin NameShow");
		m_hud.HuniNameShow();
		m_HuniNameHide = false;
	}

	/// <summary>
	/// The timer is zeroed even when the label is already hidden, which keeps it hidden while
	/// touches continue. The early return avoids calling HuniNameHide again.
	/// </summary>
	private void huniNameHide()
	{
		Debug.Log("Origin NameHide");
		m_HuniNameShowTimer = 0.0f;
		if (m_HuniNameHide) return;
		m_hud.HuniNameHide(true);
		m_HuniNameHide = true;
	}

	private void friendHuniNameShow(int num)
	{
		m_FriendNameHud[num].Show();
		m_FriendHuniNameHides[num] = false;
	}

	/// <summary>
	/// Friend version of huniNameHide, with the same timer reset and early return.
	/// </summary>
	private void friendHuniNameHide(int num)
	{
		m_FriendHuniNameShowTimers[num] = 0.0f;
		if (m_FriendHuniNameHides[num]) return;
		m_FriendNameHud[num].Hide(true);
		m_FriendHuniNameHides[num] = true;
	}


	// ユーザが入力して表示するHUNINAMEのタイマー
	private const float m_kHuniNameShowTime = 6.0f;

	private huni_hud m_hud;
	private bool m_HuniNameHide;
	private float m_HuniNameShowTimer;
	private HuniNameHud[] m_FriendNameHud;
	private ICommonHud[] m_FriendHudComTest;
	
	/// <summary>
	/// Field initializers copy the global sizes and take the shared global friend list.
	/// </summary>
	private int friend_max = Common.GlobalWork.friendListMax;
	private int disp_friend_max = Common.GlobalWork.friendDispMax;
	List<FriendData> fdata_list_ = Common.GlobalWork.friendList;

	/// <summary>
	/// These arrays, like huni_friend_ and m_FriendNameHud, are indexed by display slot.
	/// </summary>
	private bool[] m_FriendHuniNameHides = new bool[Common.GlobalWork.friendDispMax];
	private float[] m_FriendHuniNameShowTimers = new float[Common.GlobalWork.friendDispMax];

	private huni_script[] huni_friend_ = new huni_script[Common.GlobalWork.friendDispMax];

	private huni_script huni_;
	private arrow_move_tgt tgt_;

	// TWEET ?
	private bool m_Twitter_flg;
}
