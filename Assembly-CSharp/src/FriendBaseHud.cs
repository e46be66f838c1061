/*
 * Runs a friend-list screen made of a common HUD (background, description text, back button), a
 * fixed array of one list tab and a sub-window for removing or inviting friends. Update first
 * updates every part, then advances a phase state machine that polls their button flags.
 * LateUpdate notices a phase change by comparing m_phase with m_oldPhase and calls changePhase to
 * show and hide parts for the new phase. The transient *_IN phases last one Update, so their setup
 * runs in the LateUpdate between entering a window and polling it. A friend code travels from the
 * touch keyboard through a native confirm dialog into m_keepFriendCode, which the invite button
 * validates and saves; callers must call Load, then Init, then Update and LateUpdate each frame,
 * and End last.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Runtime.CompilerServices;

/// <summary>
/// フレンドリスト HUD基底
/// </summary>
public abstract class FriendBaseHud
{
	/// <summary>
	/// Holds one list of entry data per tab; the constructor hands list i to tab i, so the array
	/// needs at least as many lists as m_FriendTabAry has tabs.
	/// </summary>
	protected class FriendTree
	{
		public List<FriendListHud.InitData>[] friendList;

		/// <summary>
		/// Constructor class
		/// </summary>
		public FriendTree ()
		{
			this.friendList = new List<FriendListHud.InitData>[ 1 ];

			for ( int i = 0; i < 1; i++ ) {
				this.friendList[ i ] = new List<FriendListHud.InitData>();
			}
		}
	}

	/// <summary>
	/// 手順
	/// </summary>
	protected enum EPhase
	{
		NONE = 0,
		MAIN_IN,	// 初期化後のメイン描画変更時
		MAIN, 		// メイン
		REMOVE_WINDOW_IN, // 解除ウィンドウ状態変更時
		REMOVE_WINDOW, //  解除ウィンドウ状態
		INVITE_WINDOW_IN, // 招待ウィンドウ状態変更時
		INVITE_WINDOW, //招待ウィンドウ状態
	}

	/// <summary>
	/// 遷移内容：スクロール・ダイヤル追加で利用
	/// </summary>
	public enum EStep
	{
		NONE = 0,
		MAIN,
		INVITE_WINDOW,	// 招待ウィンドウ状態変更時
		REMOVE_WINDOW	// 解除ウィンドウ状態
	}

	private enum EDialogPhase
	{
		NONE = 0,
		NOW_SHOW,
		NOW_SHOW_FINISH,
	}

	private enum EDialogResult
	{
		NONE = 0,
		PUSH_NO,
		PUSH_YES,
	}

	protected abstract FriendListHud.EMode getModeID();
	protected abstract FriendBaseHud.FriendTree getFriendList ();

	/// <summary>
	/// 共通でのボタンや背景用：以下、タブの数だけリスト作成
	/// </summary>
	protected FriendCommonHud m_baseHud;
	/// <summary>
	/// Indexed by ItemDef.EFriendType cast to int, so m_activeTab and any tab index used with it
	/// must stay below its length of one.
	/// </summary>
	protected FriendListHud[] m_FriendTabAry;
	protected FriendCommonSubWindow m_FriendSubWindow;

	protected float m_time;
	protected EPhase m_phase;
	protected EPhase m_oldPhase;

	protected ItemDef.EFriendType m_activeTab;
	/// <summary>
	/// Row of the last pressed list button, filled through out parameters and -1 after Init; each
	/// out call overwrites it.
	/// </summary>
	protected int m_pushListID;

	private bool m_exitFlg = false;

	private readonly int m_kMaxNameLen;

    private TouchScreenKeyboard m_Keyboard;
	/// <summary>
	/// Last code accepted through the dialog; the keyboard opens prefilled with it, and a No answer
	/// falls back to it.
	/// </summary>
	private string m_FriendCode;
	private bool m_KeyboardUse = false;
	private bool m_FriendCodeInputFinish;
	private string m_OldKeyboardText;
	private AndroidDialog m_Dialog;
	/// <summary>
	/// NOW_SHOW while the native dialog is open; the dialog callback sets it back to NONE.
	/// </summary>
	private EDialogPhase m_DialogPhase;
	private EDialogResult m_DialogResult;
	/// <summary>
	/// Code most recently finished on the keyboard, which the invite button uses; it may still be
	/// awaiting the dialog's answer.
	/// </summary>
	private string m_keepFriendCode;

	/// <summary>
	/// Constructor instance
	/// </summary>
	public FriendBaseHud ()
	{
		this.m_baseHud = new FriendCommonHud();
		// getModeID and getFriendList are virtual calls made from the base constructor, so they
		// run before any subclass constructor body.
		this.m_FriendSubWindow = new FriendCommonSubWindow( this.getModeID());
		this.m_FriendTabAry = new FriendListHud[ 1 ];
		FriendBaseHud.FriendTree tree = getFriendList ();
		for (int i = 0; i < m_FriendTabAry.Length; i++) {
			this.m_FriendTabAry[ i ] = new FriendListHud (
				this.getModeID(), ( ItemDef.EFriendType )( i ), tree.friendList[ i ] );
		}
        // フレンドリストダイアログ
        m_Dialog = AndroidDialog.Create();
		// Answers from the native dialog arrive through CallBackAndroidDialog, which updates the
		// code fields that Update and LateUpdate read.
		m_Dialog.SetCallBack (CallBackAndroidDialog);
		m_DialogPhase = EDialogPhase.NONE;
		m_DialogResult = EDialogResult.NONE;
	}

	/// <summary>
	/// 初期化前にHudを作成
	/// </summary>
	public virtual void Load ()
	{
		foreach (FriendListHud view in m_FriendTabAry) {
			view.Load ();
		}
		m_FriendSubWindow.Load ();
		m_baseHud.Load ();
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public virtual void Init ()
	{
		// GameObject.Find returns null when no object has this name, and GetComponent on null then
		// throws, so the scene must contain it with a FriendListTextParam component.
		GameObject FriendListTextParamObj = GameObject.Find ("FriendListTextParam");
		FriendListTextParam Param = FriendListTextParamObj.GetComponent<FriendListTextParam> ();
		// 対象のHud座標
		m_baseHud.SetTextParam (Param,friendMessage.ELabels.DESC_FRIEND);
		m_baseHud.Init ();
		foreach (FriendListHud view in m_FriendTabAry) {
			view.SetTextParam (Param);
			view.Init ();
		}
		m_FriendSubWindow.Init ();
		m_FriendCode = string.Empty;
		m_keepFriendCode = m_FriendCode;

		// changePhase is called directly here so the first LateUpdate sees no phase change until
		// Update moves on to MAIN.
		m_phase = EPhase.MAIN_IN;
		m_oldPhase = EPhase.NONE;
		m_activeTab = ItemDef.EFriendType.FRIEND;
		m_pushListID = -1;
		m_OldKeyboardText = string.Empty;
		m_exitFlg = false;
		// Activates the first tab's drawing and scrolling before changePhase(MAIN_IN) redraws the
		// main view through m_activeTab.
		changeTab (ItemDef.EFriendType.FRIEND);
		changePhase (m_phase);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public virtual void Update ()
	{
		// Parts are updated before the phase switch, so the switch reads button flags as they
		// stand after the parts' own updates.
		m_baseHud.Update ();
		foreach (FriendListHud view in m_FriendTabAry) {
			view.Update ();
		}
		m_FriendSubWindow.Update ();
		switch (m_phase) {
		// Entering the main view shows the score again after the invite window hid it, refreshes
		// tab selectability and clears both codes so the next keyboard opens empty.
		case EPhase.MAIN_IN:
			m_phase = EPhase.MAIN;
			DrawChangeScore( true );
			for( int i = 0; i < m_FriendTabAry.Length; ++i )
			{
				m_FriendTabAry[i].UpdateFriendSelectEnable();
			}

			m_KeyboardUse = false;
			m_FriendCode = string.Empty;
			m_keepFriendCode = m_FriendCode;
            break;
		case EPhase.MAIN:
			// Checks run in the order remove, check mark, tab, invite, and the first hit ends the
			// loop; only the remove and invite hits change phase, and after a tab or invite hit
			// m_pushListID holds what IsPushCheckMark returned.
			for (int i = 0; i < m_FriendTabAry.Length; i++) {
				if( m_FriendTabAry[ i ].IsPushRemoveButton( out m_pushListID ) ){
					m_phase = EPhase.REMOVE_WINDOW_IN;
					break;
                }else if(m_FriendTabAry[i].IsPushCheckMark(out m_pushListID))
                {
                    // A check mark only refreshes that row and stays in MAIN.
                    m_FriendTabAry[i].UpdateFriendDisplay(m_pushListID);
                    break;
                }else if (m_FriendTabAry[i].IsPushButton()) {
					changeTab ((ItemDef.EFriendType)i );
					break;
                }else if (m_FriendTabAry[i].IsPushInviteButton()) {
					m_phase = EPhase.INVITE_WINDOW_IN;
					break;
				}
			}
            break;
		case EPhase.REMOVE_WINDOW_IN:
			m_phase = EPhase.REMOVE_WINDOW;
            break;
		// Back and No close the window the same way: clear pushed flags, return to MAIN_IN and put
		// the sub-window back in FRIEND mode.
		case EPhase.REMOVE_WINDOW:
			if ( IsPushBack() )
			{
				m_baseHud.PushFlgClear();
				m_phase = EPhase.MAIN_IN;
				m_FriendSubWindow.SetWindowMode(FriendListHud.EMode.FRIEND);
			}
			else if (m_FriendSubWindow.IsPushButtonNo())
			{
				m_baseHud.PushFlgClear();
				m_phase = EPhase.MAIN_IN;
				m_FriendSubWindow.SetWindowMode(FriendListHud.EMode.FRIEND);
			}
			else if (m_FriendSubWindow.IsPushButtonYes())
			{
				// Yes removes the pushed row's friend by id; the global list changes only if the
				// save-data removal succeeds and is sorted and redrawn only if that also succeeds,
				// but the window closes in every case.
				FriendListHud friendTab = m_FriendTabAry[(int)m_activeTab];
                int friendId = friendTab.GetListItemData(m_pushListID).id;
                Debug.Log("m_pushListID: " + m_pushListID);
                Debug.Log("FriendList Id: " + friendId);
                if (SystemManager.GetSaveData().RemoveFriend(friendId))
                {
                    if (Common.GlobalWork.RemoveFriendData(friendId))
                    {
                        Common.GlobalWork.SortFriendList();
                        friendTab.UpdateFriendDraw();
                    }
                }
				m_baseHud.PushFlgClear();
				m_phase = EPhase.MAIN_IN;
				m_FriendSubWindow.SetWindowMode(FriendListHud.EMode.FRIEND);
			}
            break;
		case EPhase.INVITE_WINDOW_IN:
			m_phase = EPhase.INVITE_WINDOW;
			// The score stays hidden while the invite window is open.
			DrawChangeScore( false );
            break;
		case EPhase.INVITE_WINDOW:
			if (IsPushBack())
			{
				m_baseHud.PushFlgClear();
				m_phase = EPhase.MAIN_IN;
				m_FriendSubWindow.SetWindowMode(FriendListHud.EMode.FRIEND);
			}
			else if (m_FriendSubWindow.IsPushButtonCopy ())
			{
				// コピー処理
				Common.GlobalWork.SetUserFriendCodeData();
				// Copies the user's own code to the clipboard and stays in the invite window.
				string copyString = Common.GlobalWork.GetUserFriendCode();

				AndroidBinder.CopyClipboard(copyString);
				Debug.Log ("Copy Clipbord: " + copyString);
				m_baseHud.PushFlgClear();
			}
			else if (m_FriendSubWindow.IsPushButtonInputBox ()) {
				// 「フレンドＩＤ入力処理」
				m_Keyboard = TouchScreenKeyboard.Open( m_FriendCode );
				// Common HUD buttons stay blocked while typing; LateUpdate re-enables them once
				// the keyboard closes.
				m_baseHud.SetButtonTouchFlg(false);
				m_FriendCodeInputFinish = false;
				m_KeyboardUse = true;
			}
			else if (m_FriendSubWindow.IsPushButtonInvite ()) {
				// 「招待」
				FriendListHud friendTab = m_FriendTabAry[(int)m_activeTab];

                // バリデーション確認
                if (friendCodeValidation(m_keepFriendCode))
				{
                    int nId = SystemManager.GetSaveData().AddFriend(m_keepFriendCode);
                    Debug.Log("FliendList Index is " + nId);
                    if (nId != -1)
                    {
                        Common.GlobalWork.SetFriendData(m_keepFriendCode, nId);
                        Common.GlobalWork.SortFriendList();
                        friendTab.UpdateFriendDraw();
                        m_baseHud.PushFlgClear();
                        m_phase = EPhase.MAIN_IN;
                        m_FriendSubWindow.SetWindowMode(FriendListHud.EMode.FRIEND);
                        Debug.Log("m_phase is " + EPhase.MAIN_IN);
                        return;
                    }
				}else
				{
					m_FriendSubWindow.SetInputBoxMessageId ((int)friendMessage.ELabels.MSG_03, 2);	// 「フレンドＩＤ入力処理」
				}
				m_baseHud.PushFlgClear();
			}
            break;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public virtual void LateUpdate ()
	{
			m_baseHud.LateUpdate ();
			foreach (FriendListHud view in m_FriendTabAry) {
				view.LateUpdate ();
			}
		m_FriendSubWindow.LateUpdate ();

		// Runs the setup for a phase in the first LateUpdate after Update or RequestChangePhase
		// sets it.
		if( m_oldPhase != m_phase)
		{
			changePhase ( m_phase );
			m_oldPhase = m_phase;
		}

		// Polled only while a keyboard opened from the invite window is in use.
		if ( m_Keyboard != null && m_KeyboardUse == true)
		{
			string inputName = m_Keyboard.text;
			if ( inputName != m_OldKeyboardText )
			{
				m_OldKeyboardText = inputName;
			}

			// Once the keyboard closes, buttons are re-enabled; this check comes before the code
			// below deactivates the keyboard, so in that case it takes effect on the next
			// LateUpdate.
			if ( m_Keyboard.active == false )
			{
				m_baseHud.SetButtonTouchFlg(true);
				m_KeyboardUse = false;
			}

			// A finished non-empty entry is kept and shown in the native dialog once; while that
			// dialog is open, a further pass with the keyboard still done hands the code straight
			// to friendCodeInputFinish.
			if ( m_Keyboard.done == true && m_Keyboard.text != string.Empty )
			{
				m_keepFriendCode = m_Keyboard.text;
				if (m_DialogPhase == EDialogPhase.NONE)
				{
					if (m_Keyboard.active == true)
					{
						m_Keyboard.active = false;
					}

					// ネイティブダイアログ表示
					string text = SystemManager.GetSystemMessageNo((int)systemMessage.ELabels.DIALOG_TITLE_01);
					m_Dialog.Show(text, m_keepFriendCode);
					m_DialogPhase = EDialogPhase.NOW_SHOW;
				}
				else
				{
					// コールバック先
					friendCodeInputFinish (m_keepFriendCode);
				}
			}
		}
	}

	/// <summary>
	/// 終了前の最後の更新
	/// </summary>
	public virtual void End ()
	{
		// Restores button touch, which would stay off if the screen ended with the keyboard in
		// use.
		for( int i = 0; i < m_FriendTabAry.Length; ++i )
		{
			m_FriendTabAry[i].Finalized();
		}
		m_baseHud.SetButtonTouchFlg(true);
	}

	/// <summary>
	/// ボタン確定情報クリア
	/// </summary>
	public virtual void PushFlgClear ()
	{
		m_baseHud.PushFlgClear ();
	}

	/// <summary>
	/// 入力許可取得
	/// </summary>
	public virtual bool IsInputOK ()
	{
		// False during the one-frame MAIN_IN and while either window is open.
		return ( ( m_phase == EPhase.MAIN ) );
	}

	/// <summary>
	/// 戻るボタンの確定情報
	/// </summary>
	public virtual bool IsPushBack ()
	{
		return m_baseHud.IsPushBack ();
	}

	/// <summary>
	/// 各描画（BGやテキスト・ボタンなど）の表示変更処理
	/// </summary>
	/// <param name="flag">表示：真</param>
	public virtual void DrawChangeScore (bool flag)
	{
		m_baseHud.DrawChangeScore (flag);
	}

	/// <summary>
	/// 終了条件
	/// </summary>
	public virtual bool IsEnd ()
	{
		// Reports m_exitFlg, which Init resets to false.
		return m_exitFlg;
	}

	/// <summary>
	/// Only EStep.MAIN is acted on, restarting the main view through MAIN_IN; other steps are
	/// ignored.
	/// </summary>
	public virtual void RequestChangePhase (EStep reqStep)
	{
		switch ( reqStep )
		{
		case EStep.MAIN:
			m_phase = EPhase.MAIN_IN;
			break;
		}
	}
	/// <summary>
	/// 現在の遷移内容
	/// </summary>
	public virtual EStep GetNowStep ()
	{
		// The *_IN phases and NONE map to EStep.NONE, so callers see NONE during a setup frame.
		switch( m_phase )
		{
		case EPhase.MAIN:		       return EStep.MAIN;
		case EPhase.REMOVE_WINDOW:	   return EStep.REMOVE_WINDOW;
		case EPhase.INVITE_WINDOW:	   return EStep.INVITE_WINDOW;
		}
		return EStep.NONE;
	}

	/// <summary>
	/// フェーズ変更
	/// </summary>
	/// <param name="nextPhase">変更後のフェーズ</param>
	protected virtual void changePhase (EPhase nextPhase)
	{
		switch (nextPhase) {
		// Restores the main view: drops the front-drawn copy of the pushed row on the active tab,
		// hides the sub-window, shows the description and all tabs, reselects the active tab so
		// its scroll returns, and releases any keyboard lock.
		case EPhase.MAIN_IN:
			// 全Tab内の説明、NG、ロック描画OFF
			m_FriendTabAry[(int)m_activeTab].RemoveFrontDraw( m_pushListID );
			m_FriendSubWindow.DrawChange (false);
			m_baseHud.PushFlgClear ();
			m_baseHud.DrawChangeText (true);
			foreach (FriendListHud view in m_FriendTabAry) {
				view.DrawChange (true);
			}
			changeTab ( m_activeTab );
			keyboardHide ();
			break;
		case EPhase.MAIN:
			break;
		// Hides the main view and stops scrolling on every tab, then draws the pushed row in front
		// at the sub-window's item position and shows its name; m_pushListID must be a valid row
		// of the active tab.
		case EPhase.REMOVE_WINDOW_IN:
			// 初期化
			m_FriendSubWindow.DrawChange (true);
			m_baseHud.DrawChangeText (false);
			foreach (FriendListHud view in m_FriendTabAry) {
				view.DrawChange (false);
				view.ChangeScroll (false);
			}
			m_FriendTabAry [(int)m_activeTab].AddFrontDrawRemove ( m_pushListID,m_FriendSubWindow.GetItemPos () );
			string name = m_FriendTabAry [(int)m_activeTab].GetListItemData ( m_pushListID ).name;
			m_FriendSubWindow.SetFriendName ( name );				// 名前設定
			m_FriendSubWindow.SetWindowMode (FriendListHud.EMode.FRIEND_REMOVE_WINDOW);  // フレンドを解除ウィンドウ
			break;
		case EPhase.REMOVE_WINDOW:
			break;
		case EPhase.INVITE_WINDOW_IN:
			m_FriendSubWindow.DrawChange (true);
			m_baseHud.DrawChangeText (false);
			foreach (FriendListHud view in m_FriendTabAry) {
				view.DrawChange (false);
				view.ChangeScroll (false);
			}
			m_FriendTabAry [(int)m_activeTab].AddFrontDrawInvite (m_pushListID,m_FriendSubWindow.GetItemPos ());
			m_FriendSubWindow.SetWindowMode (FriendListHud.EMode.FRIEND_INVITE_WINDOW);  // 招待サブ・ウィンドウ
			// When the friend list is full, the window shows a limit message and the invite
			// control gets its unselectable look; otherwise it shows the prompt and the selectable
			// look.
			if (Common.GlobalWork.CheckFriendListMax ()) {
				m_FriendSubWindow.SetInputBoxMessageId ((int)friendMessage.ELabels.MSG_05,2);
				// 招待機能不可能状態
				m_FriendSubWindow.SetFriendListOver(true);
				m_FriendSubWindow.drawChangeNoSelectInvite();
			}else{
				m_FriendSubWindow.SetInputBoxMessageId ((int)friendMessage.ELabels.MSG_02,0);
				m_FriendSubWindow.SetFriendListOver(false);
				m_FriendSubWindow.drawChangeYesSelectInvite();
			}

			break;
		case EPhase.INVITE_WINDOW:
				break;
		}
	}
	/// <summary>
	/// Every other tab is deactivated and stops scrolling; the target then has its draw entries
	/// cancelled and rebuilt and its scrolling re-enabled, and nextTab must index m_FriendTabAry.
	/// </summary>
	protected virtual void changeTab (ItemDef.EFriendType nextTab)
	{
		for (int i = 0; i < m_FriendTabAry.Length; i++) {
			m_FriendTabAry [(int)nextTab].ChangeScroll (false);
			if (i != (int)nextTab) {
				m_FriendTabAry [i].DrawChangeActive (false);
				m_FriendTabAry [i].ChangeScroll (false);
			}
		}
		m_FriendTabAry [(int)nextTab].DrawChangeActive (true);
		m_FriendTabAry[(int)nextTab].CancelDrawEntry();
		m_FriendTabAry [(int)nextTab].DrawEntry ();
		m_FriendTabAry [(int)nextTab].ChangeScroll (true);
		m_activeTab = nextTab;
	}

	/// <summary>
	/// Sets the invalid-code message itself before returning false.
	/// </summary>
	private bool friendCodeValidation( string finalCodeText )
	{

		if ( Common.GlobalWork.IsValidFriendCode (finalCodeText) == false  )
		{
			Debug.Log ("FriendCode is Invalid");
			m_FriendSubWindow.SetInputBoxMessageId ((int)friendMessage.ELabels.MSG_03, 2);	// 「フレンドＩＤ入力処理」
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows the accepted code in the input box and makes it m_FriendCode, the value a later No
	/// answer reverts to and the next keyboard opens with.
	/// </summary>
	private void friendCodeInputFinish( string finalCodeText )
	{
		m_FriendSubWindow.SetInputBoxMessage (finalCodeText);
		m_FriendCodeInputFinish = true;

		m_FriendCode = finalCodeText;
	}

	/// <summary>
	/// Re-enables common HUD buttons only if the keyboard was in use, leaving the touch flag alone
	/// otherwise.
	/// </summary>
	private void keyboardHide ()
	{
		if (m_KeyboardUse == true) {
			m_baseHud.SetButtonTouchFlg (true);
			m_KeyboardUse = false;
		}
	}

	/// <summary>
	/// Yes accepts the kept code, No discards it by restoring the last accepted one, and any answer
	/// ends NOW_SHOW so a later finished entry can show the dialog again.
	/// </summary>
	public void CallBackAndroidDialog(AndroidDialog.ECallBackMsg msg)
	{
		switch (msg)
		{
		case AndroidDialog.ECallBackMsg.PUSH_YES:
			m_DialogResult = EDialogResult.PUSH_YES;
			friendCodeInputFinish (m_keepFriendCode); // 本処理.
			break;
		case AndroidDialog.ECallBackMsg.PUSH_NO:
			m_DialogResult = EDialogResult.PUSH_NO;
			m_keepFriendCode = m_FriendCode;
			break;
		}
		m_DialogPhase = EDialogPhase.NONE;
	}
}
