/*
 * Builds a friend pop-up in init, with remove parts under one background and invite parts under
 * another, then runs each button press through a phase machine in update. A press callback sets a
 * *_IN phase; the next update plays a sound and starts the ON animation, and once it ends the
 * button returns to OFF, its push flag is raised and the phase goes back to MAIN_IN. Callers poll
 * the flags through the IsPushButton* methods. Every lateUpdate clears the flags, and so does
 * entering MAIN. SetWindowMode shows one half of the parts, and DrawChange shows or hides all of
 * them.
 */
using UnityEngine;
/// <summary>
/// Friend pop-up that runs in one of two modes: remove (yes/no) or invite (code entry and copy).
/// HudObj indices throughout are EParts values.
/// </summary>
public class FriendCommonSubWindow : HudBase
{
	/// <summary>
	/// Push flags are raised when a press finishes. While a flag is set, callBackPushBtn ignores
	/// another press of the same button.
	/// </summary>
	private bool m_bPushNo;
	private bool m_bPushYes;
	private bool m_bPushInvite;
	private bool m_bPushInputBox;
	private bool m_bPushCopy;
	/// <summary>
	/// Stays true until the first input-box press, which blanks the box text and switches it to
	/// text parameter 1.
	/// </summary>
	private bool m_bPushInputBoxFirst;
	private bool m_bCorrectFriendCode;
	/// <summary>
	/// When true, presses on the invite button and the input box are ignored. Only
	/// SetFriendListOver changes it after init.
	/// </summary>
	private bool m_bFriendOver;
	/// <summary>
	/// Chooses the button labels in initButtonMsgID and the half of the parts that SetVisibleWindow
	/// shows.
	/// </summary>
	private FriendListHud.EMode m_mode;
	private FriendCommonSubWindow.EPhase m_phase;
	private FriendCommonSubWindow()
	{
	}
	/// <summary>
	/// Only stores the mode; visibility is applied later by SetWindowMode.
	/// </summary>
	public FriendCommonSubWindow(FriendListHud.EMode mode)
	{
		this.m_mode = mode;
	}
	protected override EResourceHud getResourceId()
	{
		return EResourceHud.SHOP_CHECK;
	}
	protected override int getNumObject()
	{
		// DrawChange and SetVisibleWindow loop over the same EParts.MAX parts.
		return (int)FriendCommonSubWindow.EParts.MAX;
	}
	/// <summary>
	/// getMessageString and the message numbers given to createText and setMessageNo read from this
	/// resource.
	/// </summary>
	protected override EResourceMessage getMessageResourceId()
	{
		return EResourceMessage.FRIEND;
	}
	protected override void load()
	{
	}
	protected override void init()
	{
		base.SetDrawOt(EDrawOt.FRONT);
		// Requires an object named FriendListTextParam in the scene; its fields give the text
		// styles used below.
		GameObject objParam = GameObject.Find("FriendListTextParam");
		FriendListTextParam textParam = objParam.GetComponent<FriendListTextParam>();
		// Remove half: background, description, and yes/no buttons, each with a child label. The
		// labels start at message 0 and get their real text in initButtonMsgID.
		HudBase.HudObj removeBg = this.createPatanm((int)EParts.BG_REMOVE, (int)EAnmLst.BG_REMOVE);
		HudBase.HudObj text = this.createText((int)EParts.TEXT_REMOVE_DESCRIPTION, 0);
		this.setTextParameter(text, textParam.m_FriendDescription, 0);
		this.addChild(removeBg, text, (int)EPos.TEXT_DESCRIPTION);
		HudBase.HudObj button = this.createButton((int)EParts.BTN_YES, (int)EAnmLst.BTN_OFF, 1, new HudBase.PushButtonFunc(this.callBackPushBtn));
		this.addChild(removeBg, button, (int)EPos.BTN_YES);
		// Buttons are stopped right after creation so they rest on the OFF animation until update
		// restarts them on a press.
		button.StopAnimation();
		text = this.createText((int)EParts.TEXT_BTN_YES, 0);
		this.setTextParameter(text, textParam.m_Button, 0);
		this.addChild(button, text, 0);
		button = this.createButton((int)EParts.BTN_NO, (int)EAnmLst.BTN_OFF, 1, new HudBase.PushButtonFunc(this.callBackPushBtn));
		this.addChild(removeBg, button, (int)EPos.BTN_NO);
		button.StopAnimation();
		text = this.createText((int)EParts.TEXT_BTN_NO, 0);
		this.setTextParameter(text, textParam.m_Button, 0);
		this.addChild(button, text, 0);
		// Invite half: description, invite button, input box, friend-code panel, attention text
		// and copy button, placed at EInvitePos slots.
		HudBase.HudObj inviteBg = this.createPatanm((int)EParts.BG_INVITE, (int)EAnmLst.BG_INVITE);
		text = this.createText((int)EParts.TEXT_INVITE_DESCRIPTION, (int)friendMessage.ELabels.MSG_01);
		this.setTextParameter(text, textParam.m_FriendDescription, 0);
		this.addChild(inviteBg, text, (int)EInvitePos.TEXT_DESCRIPTION);
		button = this.createButton((int)EParts.BTN, (int)EAnmLst.BTN_OFF, 1, new HudBase.PushButtonFunc(this.callBackPushBtn));
		this.addChild(inviteBg, button, (int)EInvitePos.BTN);
		button.StopAnimation();
		text = this.createText((int)EParts.TEXT_BTN, 0);
		this.setTextParameter(text, textParam.m_Button, 0);
		this.addChild(button, text, 0);
		button = this.createButton((int)EParts.INPUT_BOX, (int)EAnmLst.INPUT_BOX, 1, new HudBase.PushButtonFunc(this.callBackPushBtn));
		this.addChild(inviteBg, button, (int)EInvitePos.INPUT_BOX);
		button.StopAnimation();
		text = this.createText((int)EParts.TEXT_INPUT_BOX, 0);
		this.setTextParameter(text, textParam.m_InputBox, 0);
		this.addChild(button, text, 0);
		// The code panel is created as a button with the shared callback, but callBackPushBtn has
		// no case for FRIEND_CODE_BG, so its presses do nothing.
		button = this.createButton((int)EParts.FRIEND_CODE_BG, (int)EAnmLst.CODE_BG, 1, new HudBase.PushButtonFunc(this.callBackPushBtn));
		this.addChild(inviteBg, button, (int)EInvitePos.FRIEDN_CODE_BG);
		text = this.createText((int)EParts.TEXT_FRIEND_CODE, 0);
		// Called before GetUserFriendCode, so the code is read only after this call.
		Common.GlobalWork.SetUserFriendCodeData();
		string userFriendCode = Common.GlobalWork.GetUserFriendCode();
		this.setString((int)EParts.TEXT_FRIEND_CODE, userFriendCode);
		this.setTextParameter(text, textParam.m_FirendCode, 0);
		this.addChild(button, text, 0);
		text = this.createText((int)EParts.TEXT_CODE_ATTENTNION, (int)friendMessage.ELabels.MSG_04);
		this.setTextParameter(text, textParam.m_Text, 0);
		this.addChild(inviteBg, text, (int)EInvitePos.TEXT_CODE_ATTENTNION);
		button = this.createButton((int)EParts.BTN_COPY, (int)EAnmLst.COPY_BTN_OFF, 1, new HudBase.PushButtonFunc(this.callBackPushBtn));
		this.addChild(inviteBg, button, (int)EInvitePos.BTN_COPY);
		text = this.createText((int)EParts.TEXT_BTN_COPY, (int)friendMessage.ELabels.BUTTON_04);
		this.setTextParameter(text, textParam.m_Button, 1);
		this.addChild(button, text, 0);
		// The window starts with every part hidden. DrawChange also sets MAIN_IN, which the next
		// line repeats.
		this.DrawChange(false);
		this.m_bPushInputBoxFirst = true;
		this.m_bFriendOver = false;
		this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
	}
	protected override void update()
	{
		switch (this.m_phase)
		{
		// Each *_IN phase lasts one update and then moves to its waiting phase.
		case FriendCommonSubWindow.EPhase.PUSH_YES_IN:
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_YES;
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			this.getHudObj((int)EParts.BTN_YES).ChangeAnim((int)EAnmLst.BTN_ON);
			this.getHudObj((int)EParts.BTN_YES).RestartAnimation();
			break;
		case FriendCommonSubWindow.EPhase.PUSH_YES:
			// Waits on later updates until the ON animation stops, then restores OFF and reports
			// the press for the frames until the flags are next cleared.
			if (!this.isAnimation((int)EParts.BTN_YES))
			{
				this.getHudObj((int)EParts.BTN_YES).ChangeAnim((int)EAnmLst.BTN_OFF);
				this.getHudObj((int)EParts.BTN_YES).StopAnimation();
				this.m_bPushYes = true;
				this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
			}
			break;
		case FriendCommonSubWindow.EPhase.PUSH_NO_IN:
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_NO;
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			this.getHudObj((int)EParts.BTN_NO).ChangeAnim((int)EAnmLst.BTN_ON);
			this.getHudObj((int)EParts.BTN_NO).RestartAnimation();
			break;
		case FriendCommonSubWindow.EPhase.PUSH_NO:
			if (!this.isAnimation((int)EParts.BTN_NO))
			{
				this.getHudObj((int)EParts.BTN_NO).ChangeAnim((int)EAnmLst.BTN_OFF);
				this.getHudObj((int)EParts.BTN_NO).StopAnimation();
				this.m_bPushNo = true;
				this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
			}
			break;
		case FriendCommonSubWindow.EPhase.PUSH_INVITE_IN:
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_INVITE;
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			this.getHudObj((int)EParts.BTN).ChangeAnim((int)EAnmLst.BTN_ON);
			this.getHudObj((int)EParts.BTN).RestartAnimation();
			break;
		case FriendCommonSubWindow.EPhase.PUSH_INVITE:
			if (!this.isAnimation((int)EParts.BTN))
			{
				this.getHudObj((int)EParts.BTN).ChangeAnim((int)EAnmLst.BTN_OFF);
				this.getHudObj((int)EParts.BTN).StopAnimation();
				this.m_bPushInvite = true;
				this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
			}
			break;
		case FriendCommonSubWindow.EPhase.PUSH_COPY_IN:
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_COPY;
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			this.getHudObj((int)EParts.BTN_COPY).ChangeAnim((int)EAnmLst.COPY_BTN_ON);
			this.getHudObj((int)EParts.BTN_COPY).RestartAnimation();
			break;
		case FriendCommonSubWindow.EPhase.PUSH_COPY:
			if (!this.isAnimation((int)EParts.BTN_COPY))
			{
				this.getHudObj((int)EParts.BTN_COPY).ChangeAnim((int)EAnmLst.COPY_BTN_OFF);
				this.getHudObj((int)EParts.BTN_COPY).StopAnimation();
				this.m_bPushCopy = true;
				this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
			}
			break;
		// The input box has no press animation. On the first press only, the box text is cleared
		// and restyled with parameter 1.
		case FriendCommonSubWindow.EPhase.PUSH_INPUT_IN:
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_INPUT;
			SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
			if (this.m_bPushInputBoxFirst)
			{
				this.setString((int)EParts.TEXT_INPUT_BOX, string.Empty);
				GameObject objParam = GameObject.Find("FriendListTextParam");
				FriendListTextParam textParam = objParam.GetComponent<FriendListTextParam>();
				this.setTextParameter(this.getHudObj((int)EParts.TEXT_INPUT_BOX), textParam.m_InputBox, 1);
				this.m_bPushInputBoxFirst = false;
			}
			break;
		// Raises the flag one update after PUSH_INPUT_IN, and MAIN_IN follows.
		case FriendCommonSubWindow.EPhase.PUSH_INPUT:
			this.m_bPushInputBox = true;
			this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
			break;
		// Entering MAIN clears all push flags and re-applies the labels for the current mode. MAIN
		// itself does nothing and waits for the next callback.
		case FriendCommonSubWindow.EPhase.MAIN_IN:
			this.m_phase = FriendCommonSubWindow.EPhase.MAIN;
			this.PushBtnFlgClear();
			this.initButtonMsgID();
			break;
		}
	}
	protected override void lateUpdate()
	{
		// Clears the flags again, so a flag raised in update can be read only before this runs.
		this.PushBtnFlgClear();
	}
	/// <summary>
	/// uiId is the EParts index given to createButton, so casting it back picks the pressed part.
	/// </summary>
	private void callBackPushBtn(uint uiId)
	{
		FriendCommonSubWindow.EParts eParts = (FriendCommonSubWindow.EParts)uiId;
		switch (eParts)
		{
		case FriendCommonSubWindow.EParts.BTN_YES:
			if (this.m_bPushYes)
			{
				return;
			}
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_YES_IN;
			return;
		case FriendCommonSubWindow.EParts.BTN_NO:
			if (this.m_bPushNo)
			{
				return;
			}
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_NO_IN;
			return;
		// The invite button and the input box are also blocked while m_bFriendOver is set.
		case FriendCommonSubWindow.EParts.BTN:
			if (this.m_bFriendOver)
			{
				return;
			}
			if (this.m_bPushInvite)
			{
				return;
			}
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_INVITE_IN;
			return;
		case FriendCommonSubWindow.EParts.INPUT_BOX:
			if (this.m_bFriendOver)
			{
				return;
			}
			if (this.m_bPushInputBox)
			{
				return;
			}
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_INPUT_IN;
			return;
		case FriendCommonSubWindow.EParts.BTN_COPY:
			if (this.m_bPushCopy)
			{
				return;
			}
			this.m_phase = FriendCommonSubWindow.EPhase.PUSH_COPY_IN;
			return;
		default:
			return;
		}
	}
	/// <summary>
	/// Only the two named modes set labels; any other mode leaves the label text as it is.
	/// </summary>
	private void initButtonMsgID()
	{
		if (this.m_mode == FriendListHud.EMode.FRIEND_REMOVE_WINDOW)
		{
			this.setMessageNo((int)EParts.TEXT_BTN_YES, (int)friendMessage.ELabels.BUTTON_02);
			this.setMessageNo((int)EParts.TEXT_BTN_NO, (int)friendMessage.ELabels.BUTTON_03);
		}
		else if (this.m_mode == FriendListHud.EMode.FRIEND_INVITE_WINDOW)
		{
			this.setMessageNo((int)EParts.TEXT_BTN, (int)friendMessage.ELabels.BUTTON_00);
		}
	}
	/// <summary>
	/// Besides showing or hiding all 17 parts, this resets the phase to MAIN_IN, which drops any
	/// press still being animated.
	/// </summary>
	public void DrawChange(bool yesDrawFlg)
	{
		for (int i = 0; i < (int)FriendCommonSubWindow.EParts.MAX; i++)
		{
			this.setVisibleFlag(i, yesDrawFlg);
		}
		this.m_phase = FriendCommonSubWindow.EPhase.MAIN_IN;
	}
	/// <summary>
	/// Returns the screen position of the description slot on the remove background.
	/// </summary>
	public Vector2 GetItemPos()
	{
		return this.getScreenPos((int)EParts.BG_REMOVE, (int)EPos.TEXT_DESCRIPTION);
	}
	public void SetFriendName(string name)
	{
		// MSG_00 is used as a format string, and name fills its {0} placeholder.
		string messageString = this.getMessageString((int)friendMessage.ELabels.MSG_00);
		string s = string.Format(messageString, name);
		this.setString((int)EParts.TEXT_REMOVE_DESCRIPTION, s);
	}
	/// <summary>
	/// paramIndex chooses which style from m_InputBox is applied before the text from message id is
	/// shown.
	/// </summary>
	public void SetInputBoxMessageId(int id, int paramIndex)
	{
		GameObject objParam = GameObject.Find("FriendListTextParam");
		FriendListTextParam textParam = objParam.GetComponent<FriendListTextParam>();
		this.setTextParameter(this.getHudObj((int)EParts.TEXT_INPUT_BOX), textParam.m_InputBox, paramIndex);
		string messageString = this.getMessageString(id);
		this.setString((int)EParts.TEXT_INPUT_BOX, messageString);
	}
	public void SetInputBoxMessage(string str)
	{
		GameObject objParam = GameObject.Find("FriendListTextParam");
		FriendListTextParam textParam = objParam.GetComponent<FriendListTextParam>();
		// Always uses style 1, the same one the first input-box press switches to.
		this.setTextParameter(this.getHudObj((int)EParts.TEXT_INPUT_BOX), textParam.m_InputBox, 1);
		this.setString((int)EParts.TEXT_INPUT_BOX, str);
	}
	/// <summary>
	/// Called from MAIN_IN and lateUpdate, and also public so the owner can clear the flags itself.
	/// </summary>
	public void PushBtnFlgClear()
	{
		this.m_bPushNo = false;
		this.m_bPushYes = false;
		this.m_bPushInvite = false;
		this.m_bPushInputBox = false;
		this.m_bPushCopy = false;
	}
	public bool IsPushButtonNo()
	{
		return this.m_bPushNo;
	}
	public bool IsPushButtonYes()
	{
		return this.m_bPushYes;
	}
	public bool IsPushButtonInvite()
	{
		return this.m_bPushInvite;
	}
	public bool IsPushButtonCopy()
	{
		return this.m_bPushCopy;
	}
	public bool IsPushButtonInputBox()
	{
		return this.m_bPushInputBox;
	}
	public bool IsFriendListOver()
	{
		return this.m_bFriendOver;
	}
	public void SetFriendListOver(bool flag)
	{
		this.m_bFriendOver = flag;
	}
	/// <summary>
	/// The mode must be stored before SetVisibleWindow, because that method switches on m_mode.
	/// </summary>
	public void SetWindowMode(FriendListHud.EMode mode)
	{
		this.m_mode = mode;
		this.SetVisibleWindow(this.m_mode);
	}
	/// <summary>
	/// Tints the invite button and its label gray; drawChangeYesSelectInvite restores white.
	/// </summary>
	public void drawChangeNoSelectInvite()
	{
		this.setColor((int)EParts.BTN, Color.gray);
		this.setColor((int)EParts.TEXT_BTN, Color.gray);
	}
	public void drawChangeYesSelectInvite()
	{
		this.setColor((int)EParts.BTN, Color.white);
		this.setColor((int)EParts.TEXT_BTN, Color.white);
	}
	public void SetVisibleWindow(FriendListHud.EMode mode)
	{
		HudBase.HudObj hudObj = null;
		HudBase.HudObj hudObj2 = null;
		// Switches on the field m_mode, not on the mode parameter.
		switch (this.m_mode)
		{
		case FriendListHud.EMode.FRIEND_INVITE_WINDOW:
			// Parts below BG_INVITE (0 to 5) are the remove half, and BG_INVITE up to MAX (6 to
			// 16) are the invite half. In invite mode, 6 to 16 are shown and 0 to 5 are hidden.
			// Any other mode changes nothing.
			for (int i = (int)EParts.BG_INVITE; i < (int)FriendCommonSubWindow.EParts.MAX; i++)
			{
				hudObj = this.getHudObj(i);
				hudObj.SetVisibleFlag(true);
			}
			for (int j = 0; j < (int)EParts.BG_INVITE; j++)
			{
				hudObj2 = this.getHudObj(j);
				hudObj2.SetVisibleFlag(false);
			}
			break;
		case FriendListHud.EMode.FRIEND_REMOVE_WINDOW:
			for (int k = 0; k < (int)EParts.BG_INVITE; k++)
			{
				hudObj = this.getHudObj(k);
				hudObj.SetVisibleFlag(true);
			}
			for (int l = (int)EParts.BG_INVITE; l < (int)FriendCommonSubWindow.EParts.MAX; l++)
			{
				hudObj2 = this.getHudObj(l);
				hudObj2.SetVisibleFlag(false);
			}
			break;
		}
	}
	/// <summary>
	/// Animation numbers passed to createPatanm, createButton and ChangeAnim.
	/// </summary>
	private enum EAnmLst
	{
		BG,
		BTN_OFF,
		BTN_ON,
		DUMMY_00,
		BG_INVITE,
		BG_REMOVE,
		INPUT_BOX,
		CODE_BG,
		COPY_BTN_OFF,
		COPY_BTN_ON
	}
	/// <summary>
	/// Child slots on the invite background, passed to addChild.
	/// </summary>
	private enum EInvitePos
	{
		BG,
		TEXT_DESCRIPTION,
		BTN,
		INPUT_BOX,
		FRIEDN_CODE_BG,
		BTN_COPY,
		TEXT_CODE_ATTENTNION,
		MAX
	}
	/// <summary>
	/// The order matters: BG_INVITE splits the remove and invite halves, and MAX (17) is the part
	/// count used by getNumObject, DrawChange and SetVisibleWindow.
	/// </summary>
	private enum EParts
	{
		BG_REMOVE,
		TEXT_REMOVE_DESCRIPTION,
		BTN_YES,
		BTN_NO,
		TEXT_BTN_YES,
		TEXT_BTN_NO,
		BG_INVITE,
		TEXT_INVITE_DESCRIPTION,
		BTN,
		TEXT_BTN,
		INPUT_BOX,
		TEXT_INPUT_BOX,
		FRIEND_CODE_BG,
		TEXT_FRIEND_CODE,
		BTN_COPY,
		TEXT_BTN_COPY,
		TEXT_CODE_ATTENTNION,
		MAX
	}
	/// <summary>
	/// Each button has an _IN phase for the one-update start step and a plain phase for the wait;
	/// MAIN_IN and MAIN are the idle pair.
	/// </summary>
	private enum EPhase
	{
		MAIN_IN,
		MAIN,
		PUSH_YES_IN,
		PUSH_YES,
		PUSH_NO_IN,
		PUSH_NO,
		PUSH_INVITE_IN,
		PUSH_INVITE,
		PUSH_INPUT_IN,
		PUSH_INPUT,
		PUSH_COPY_IN,
		PUSH_COPY
	}
	/// <summary>
	/// Child slots on the remove background, passed to addChild and to getScreenPos.
	/// </summary>
	private enum EPos
	{
		BG,
		TEXT_DESCRIPTION,
		BTN_YES,
		BTN_NO
	}
}
