/*
 * Runs the mole game scene. start places the main character and a model for every friend display
 * slot at the wait position below the field, filling any unmatched slot with an extra model.
 * update keeps the tips timer and handles the tweet and setting buttons. Static hole methods let
 * other code claim and release holes through the one instance that awake stores. They return 0,
 * -1, false or a zero vector when no instance exists.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class moguraGame_director : DirectorBase {
	private static string current_scene_name_ = null;
	private static string last_scene_name_ = null;
	/// <summary>
	/// Set in awake. Every static hole method reads the hole state through it.
	/// </summary>
	private static moguraGame_director m_instance = null;

	// 共通のヘッダーフッター用
	private ICommonHud m_HudCom;

	public static string GetLastSceneName(){
		return last_scene_name_;
	}

	/**
	 * 応答メッセージ表示の要求
	 */
	public static bool req_msg_disp_ = false;
	public static huni_hud.EInfoMsg req_msg_id_;

	private CTimer msg_timer_ = 0;
	private const float msg_timer_max_ = 30.0f;
	private static int msg_tips_type_ = 0;
	private static bool init_flag = false;

	public static void ReqMsgShow(huni_hud.EInfoMsg msg){
		req_msg_disp_ = true;
		req_msg_id_ = msg;
	}

	// Use this for initialization
	override protected void awake(){
		m_instance = this;

		// Two rows of three holes at x -18, 0 and 18, with z +9 for the front row and -9 for the
		// back row.
		hole_pos = new Vector3[6]{
			new Vector3(-18.0f,4.01f,9.0f),
			new Vector3(0.0f  ,4.01f,9.0f),
			new Vector3(18.0f ,4.01f,9.0f),

			new Vector3(-18.0f,4.01f,-9.0f),
			new Vector3(0.0f  ,4.01f,-9.0f),
			new Vector3(18.0f ,4.01f,-9.0f),
		};

		current_scene_name_ = Application.loadedLevelName;
		
		m_bEnableCamera = false;
		SystemManager.GetAd().AdSetPos(AdManager.EPosType.LANDSCAPE_TOP_CEN);
	}

	/// <summary>
	/// Nothing to load for this scene.
	/// </summary>
	override protected void load(){

	}

	ITwitter m_Twitter;
	string   m_TweetText = string.Empty;

	/// <summary>
	/// Restores the hidden UI for any callback message.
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
		m_HudCom.InitMoguraGame();

		// ハニー(マジメ)配置 + 初期化
		if( huni_ == null ) {
			Object obj = null;
			obj = SystemManager.GetIO().GetObj( EResource.MODEL, 0 );

			GameObject res = Instantiate(obj) as GameObject;
			huni_ = res.AddComponent<mogura_huni_script>();
			huni_.transform.position = GetWaitPosition();
			huni_.transform.rotation = Quaternion.Euler(0,180,0 );
			huni_.Origin = true;
		}

		// friendNum counts the friends placed; they fill slots by index, so the fill-up loop below
		// fills every slot still empty.
		int friendNum = 0;
		// フレンンズ配置
		short[] friend_dispFriend = SystemManager.GetSaveData().GetDisplayFriendAll();

		// A saved entry of -1 is an empty slot. Only a friend found in the global list by id gets
		// a model, and only one per slot.
		for (int i = 0; i < disp_friend_max; i++)
		{
			if (friend_dispFriend [i] != -1) {
				for (int j = 0; j < friend_max; j++) {
					if (fdata_list_ [j] == null) continue;
					if (fdata_list_ [j].id != friend_dispFriend [i])	continue;
					if (huni_friend_ [i] != null) continue;

					// ハニー(マジメ)配置 + 初期化
					Object obj = null;
					obj = SystemManager.GetIO().GetObj(EResource.MODEL, 0);
					
					GameObject res = Instantiate(obj) as GameObject;
					huni_friend_ [i] = res.AddComponent<mogura_huni_script> ();
					huni_friend_ [i].transform.position = GetWaitPosition ();
					huni_friend_ [i].transform.rotation = Quaternion.Euler (0, 180, 0);
					friendNum ++;
				}
			}
		}

		// Every slot still empty gets a plain model, so after this loop every display slot holds a
		// model.
		for (int i = 0; i < disp_friend_max; i++) {
			if (huni_friend_ [i] != null) continue;
			// ハニー(マジメ)配置 + 初期化
			Object obj = null;
			obj = SystemManager.GetIO().GetObj(EResource.MODEL, 0);
			
			GameObject res = Instantiate(obj) as GameObject;
			huni_friend_ [i] = res.AddComponent<mogura_huni_script> ();
			huni_friend_ [i].transform.position = GetWaitPosition ();
			huni_friend_ [i].transform.rotation = Quaternion.Euler (0, 180, 0);
		}

		// 通し番号初期化
		SystemManager.GetDispFriend().InitDisplayFriendIndex();

		// BGM
		if (!m_SoundManager.IsPlayBGM()) {
			m_SoundManager.PlayBGM( EBGMId.BGMID_000);
		}

		// Picks a starting tip index from 0 to 13, once per run, as in the main game.
		if (!init_flag) {
			int messageNum = 14;
			msg_tips_type_ = UnityEngine.Random.Range (0, messageNum);
			msg_tips_type_ = UnityEngine.Random.Range (0, messageNum);
			init_flag = true;
		}
	}

	override protected void update(){
		// Tips rotate as in the main game, but no info panel is shown here. A pending request is
		// just cleared and the timer restarted.
		msg_timer_ ++;
		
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
			msg_tips_type_++;
			if (msg_tips_type_ >= tips.Length) {
				msg_tips_type_ = 0;
			}
		}
		
		if( req_msg_disp_ ) {
			req_msg_disp_ = false;
			msg_timer_ = 0.0f;
		}

		{
			// Touch flags are cleared every frame so they do not pile up.
			huni_.TouchFlgClear();

			for (int i = 0; i < disp_friend_max; i++)
			{
				if (huni_friend_[i] != null)
				{
					huni_friend_[i].TouchFlgClear();
				}
			}

		}

		// Hides the buttons and score for the tweet screenshot. callBackTwitter restores them, and
		// a later update with no push calls CallBackPostCancelled.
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

		// Clears the push flags before the HUD update, so each press is handled once.
		m_HudCom.PushBtnFlgClear();
		m_HudCom.Update();
	}
	
	override protected void lateUpdate(){
		m_HudCom.LateUpdate();
	}

	/// <summary>
	/// Records this scene for GetLastSceneName.
	/// </summary>
	override protected void onDestroy(){
		last_scene_name_ = current_scene_name_;
	}

	/// <summary>
	/// Returns true without changing scene, so back does nothing visible here.
	/// </summary>
	override protected bool pushAndroidBackButton(){
		return true;
	}

	/// <summary>
	/// Counts hole_flag, which has five entries, so the hole methods use indexes 0 to 4 while
	/// hole_pos holds six positions.
	/// </summary>
	public static int GetHoleNum(){
		if (m_instance == null)
			return 0;

		return m_instance.hole_flag.GetLength (0);
	}

	/// <summary>
	/// Frees old_index first (an invalid or already-free index is ignored), lists the free holes,
	/// and claims one at random. With holes 0 and 3 taken and old_index 3, the pick is among 1, 2,
	/// 3 and 4, so the hole just left can come back. Returns -1 with no instance or no free hole.
	/// </summary>
	public static int GetNextHole(int old_index){
		if (m_instance == null)
			return -1;

		ResetHole (old_index);

		int[] use_flag = new int[GetHoleNum()];
		int use_flag_length = 0;
		for (int i = 0; i < GetHoleNum(); i++) {
			if( m_instance.hole_flag[i] == true )
				continue;

			use_flag [use_flag_length] = i;
			use_flag_length++;
		}

		if (use_flag_length == 0)
			return -1;

		int use_flag_index = UnityEngine.Random.Range (0, use_flag_length);

		if (SetHole (use_flag [use_flag_index])) {
			return use_flag[use_flag_index];
		}

		return -1;
	}

	/// <summary>
	/// Fails for no instance, an index out of range, or a hole already taken. Otherwise it marks
	/// the hole taken.
	/// </summary>
	public static bool SetHole(int index){
		if (m_instance == null)
			return false;

		if (index < 0 || m_instance.hole_flag.GetLength (0) <= index)
			return false;

		if (m_instance.hole_flag [index] == true)
			return false;

		m_instance.hole_flag [index] = true;

		return true;
	}

	/// <summary>
	/// Mirror of SetHole. It fails unless the hole is currently taken.
	/// </summary>
	public static bool ResetHole(int index){
		if (m_instance == null)
			return false;

		if (index < 0 || m_instance.hole_flag.GetLength (0) <= index)
			return false;

		if (m_instance.hole_flag [index] == false)
			return false;

		m_instance.hole_flag [index] = false;

		return true;
	}

	/// <summary>
	/// The range is checked against hole_pos, not hole_flag, so index 5 still returns a position.
	/// </summary>
	public static Vector3 GetHolePosition(int index){
		if (m_instance == null)
			return new Vector3(0.0f, 0.0f, 0.0f);
		
		if (index < 0 || m_instance.hole_pos.GetLength (0) <= index)
			return new Vector3(0.0f, 0.0f, 0.0f);

		return m_instance.hole_pos[index];
	}

	/// <summary>
	/// Off-field point below the ground, where models wait between holes.
	/// </summary>
	public static Vector3 GetWaitPosition(){
		return new Vector3(0.0f, -5.0f ,0.0f);
	}

	/// <summary>
	/// Hides or shows the tweet and setting buttons and the score.
	/// </summary>
	private void drawChangeUI(bool yesDraw) {
		m_HudCom.DrawChangeBtn( CommonHud.EPush.TWEET, yesDraw );
		m_HudCom.DrawChangeBtn( CommonHud.EPush.SYS, yesDraw );
		m_HudCom.DrawChangeScore( yesDraw );
	}

	/// <summary>
	/// One entry per usable hole. true means some caller holds it.
	/// </summary>
	public bool[] hole_flag = new bool[5]{ false, false, false, false, false, };
	public Vector3[] hole_pos;

	/// <summary>
	/// Copied from the global settings when the director is created.
	/// </summary>
	private int friend_max = Common.GlobalWork.friendListMax;
	private int disp_friend_max = Common.GlobalWork.friendDispMax;
	private System.Collections.Generic.List<FriendData> fdata_list_ = Common.GlobalWork.friendList;

	private mogura_huni_script   huni_;
	private mogura_huni_script[] huni_friend_ = new mogura_huni_script[Common.GlobalWork.friendDispMax];

	private bool m_Twitter_flg;
}
