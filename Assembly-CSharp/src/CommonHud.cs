using UnityEngine;
using EAnmLst = Score.EAnmLst;	// the "Hud/common" layout's anims, shared with the score

/// <summary>
/// The HUD shared by every screen: the score of points and the system, back, sound and camera
/// buttons. CreateCommonHud builds it once at start-up; each screen then picks its parts through
/// an Init method and must call Update and LateUpdate every frame.
/// </summary>
public class CommonHud : HudBase, ICommonHud
{
	/// <summary>
	/// The buttons a screen can ask about with IsPushBtn. TWEET is the camera button.
	/// </summary>
	public enum EPush
	{
		BACK,
		SOUND,
		SYS,
		TWEET,
	}

	/// <summary>
	/// The buttons follow EPush in the same order, so a button's part is BTN_BACK + its EPush.
	/// </summary>
	private enum EParts
	{
		POS,
		BTN_BACK,
		BTN_SOUND,
		BTN_SYS,
		BTN_TWEET,

		MAX,
	}

	/// <summary>
	/// Sprites of the POSITION animation: where the score sits on most screens and where it sits
	/// on the settings screen. EntrySettingPos moves the score by the difference.
	/// </summary>
	private enum EPosNo
	{
		SCORE,
		SCORE_SETTING,
	}

	/// <summary>
	/// Rest and pressed animations by EPush. The sound button has no pressed picture (-1).
	/// </summary>
	private static readonly int[] s_m_aBtnAnmOff = { (int)EAnmLst.BTN_BACK_OFF, -1, (int)EAnmLst.BTN_SYSTEM_OFF, (int)EAnmLst.BTN_CAM_OFF };
	private static readonly int[] s_m_aBtnAnmOn = { (int)EAnmLst.BTN_BACK_ON, -1, (int)EAnmLst.BTN_SYSTEM_ON, (int)EAnmLst.BTN_CAM_ON };

	private const int m_kNumPush = (int)EParts.MAX - (int)EParts.BTN_BACK;

	/// <summary>
	/// The score display, built on the same "Hud/common" layout.
	/// </summary>
	private Score m_Score;

	/// <summary>
	/// Saved points last shown; the display follows SaveData whenever they change.
	/// </summary>
	private int m_iSaveScore;

	/// <summary>
	/// Pushed buttons by EPush, kept until PushBtnFlgClear.
	/// </summary>
	private bool[] m_abPush = new bool[m_kNumPush];

	/// <summary>
	/// Sound state the sound button shows now.
	/// </summary>
	private bool m_bSoundOn;

	protected override EResourceHud getResourceId()
	{
		return EResourceHud.COMMON;
	}

	protected override int getNumObject()
	{
		return (int)EParts.MAX;
	}

	protected override void init()
	{
		// The position part is never drawn; it is laid out once so its sprites can be read.
		HudObj pos = createPatanm((int)EParts.POS, (int)EAnmLst.POSITION);
		pos.LateUpdate();
		pos.SetVisibleFlag(false);

		for (int i = 0; i < m_kNumPush; i++)
		{
			int iAnimNo = s_m_aBtnAnmOff[i];
			if (i == (int)EPush.SOUND)
			{
				iAnimNo = (int)EAnmLst.BTN_SOUND_ON;
			}
			createButton((int)EParts.BTN_BACK + i, iAnimNo, 0, new PushButtonFunc(callBackPushBtn));
		}

		// Score loads nothing of its own: this HUD has already loaded the common layout.
		m_Score = new Score();
		m_Score.Init();
		m_iSaveScore = SystemManager.GetSaveData().GetScore();

		refreshSoundBtn(true);

		// Nothing shows until a screen asks for it.
		DrawChange(false);
		PushBtnFlgClear();
	}

	protected override void update()
	{
		// Points change in the save data (pets, whack-a-mole, shop); the display rolls to them.
		int iScore = SystemManager.GetSaveData().GetScore();
		if (iScore != m_iSaveScore)
		{
			m_iSaveScore = iScore;
			m_Score.SetScore(iScore);
		}

		refreshSoundBtn(false);

		m_Score.Update();
	}

	protected override void lateUpdate()
	{
		m_Score.LateUpdate();
	}

	/// <summary>
	/// Rooms: score, system and camera buttons.
	/// </summary>
	public void InitMainGame()
	{
		initParts();

		DrawChangeBtn(EPush.SYS, true);
		DrawChangeBtn(EPush.TWEET, true);
		DrawChangeScore(true);
	}

	/// <summary>
	/// The whack-a-mole room: score, system and camera buttons, as in the rooms.
	/// </summary>
	public void InitMoguraGame()
	{
		InitMainGame();
	}

	/// <summary>
	/// Shop, item window, friends and settings: the back button; settings adds the rest itself.
	/// </summary>
	public void InitCommon()
	{
		initParts();

		DrawChangeBtn(EPush.BACK, true);
	}

	/// <summary>
	/// Registers every part for drawing. Registering twice draws nothing twice.
	/// </summary>
	public new void DrawEntry()
	{
		CancelDrawEntry();
		base.DrawEntry();
		m_Score.DrawEntry();
	}

	public new void CancelDrawEntry()
	{
		base.CancelDrawEntry();
		m_Score.CancelDrawEntry();
	}

	/// <summary>
	/// Shows or hides every button and the score.
	/// </summary>
	public void DrawChange(bool yesDrawFlg)
	{
		for (int i = 0; i < m_kNumPush; i++)
		{
			DrawChangeBtn((EPush)i, yesDrawFlg);
		}
		DrawChangeScore(yesDrawFlg);
	}

	/// <summary>
	/// Shows or hides one button; a shown button is at rest (the sound button shows the state).
	/// </summary>
	public void DrawChangeBtn(EPush btn, bool yesDrawFlg)
	{
		int iNo = (int)EParts.BTN_BACK + (int)btn;

		if (yesDrawFlg)
		{
			if (btn == EPush.SOUND)
			{
				refreshSoundBtn(true);
			}
			else
			{
				changeAnimation(iNo, s_m_aBtnAnmOff[(int)btn]);
			}
		}
		setVisibleFlag(iNo, yesDrawFlg);
	}

	public void DrawChangeScore(bool yesDrawFlg)
	{
		m_Score.DrawChange(yesDrawFlg);
		if (yesDrawFlg)
		{
			// Showing the score shows its digit flashes too; ending the effect hides them again
			// and finishes any roll.
			m_Score.EndEffect();
		}
	}

	/// <summary>
	/// Shows this score; the saved points replace it when they next change.
	/// </summary>
	public void SetScore(int score)
	{
		m_Score.SetScore(score);
	}

	/// <summary>
	/// Moves the score to its place on the settings screen.
	/// </summary>
	public void EntrySettingPos()
	{
		Vector2 vMove = getPosition((int)EParts.POS, (int)EPosNo.SCORE_SETTING) - getPosition((int)EParts.POS, (int)EPosNo.SCORE);
		m_Score.SetPos(vMove);
	}

	public void RemoveSettingPos()
	{
		m_Score.SetPos(Vector2.zero);
	}

	/// <summary>
	/// false makes every button ignore touches, e.g. while the keyboard is open.
	/// </summary>
	public void SetTouchFlg(bool yesTouch)
	{
		for (int i = 0; i < m_kNumPush; i++)
		{
			setInvalidFlag((int)EParts.BTN_BACK + i, !yesTouch);
		}
	}

	/// <summary>
	/// Forgets every push and puts pressed buttons back at rest.
	/// </summary>
	public void PushBtnFlgClear()
	{
		for (int i = 0; i < m_kNumPush; i++)
		{
			if (m_abPush[i] && s_m_aBtnAnmOff[i] >= 0)
			{
				changeAnimation((int)EParts.BTN_BACK + i, s_m_aBtnAnmOff[i]);
			}
			m_abPush[i] = false;
		}
	}

	public bool IsPushBtn(EPush pushParts)
	{
		return m_abPush[(int)pushParts];
	}

	/// <summary>
	/// A screen starts with nothing shown, touch allowed, no push pending, the score at the saved
	/// points and every part registered for drawing.
	/// </summary>
	private void initParts()
	{
		DrawEntry();

		m_iSaveScore = SystemManager.GetSaveData().GetScore();
		m_Score.SetScore(m_iSaveScore);

		DrawChange(false);
		SetTouchFlg(true);
		PushBtnFlgClear();
	}

	/// <summary>
	/// uiId is the part number given to createButton.
	/// </summary>
	private void callBackPushBtn(uint uiId)
	{
		int iPush = (int)uiId - (int)EParts.BTN_BACK;

		m_abPush[iPush] = true;

		if (iPush == (int)EPush.SOUND)
		{
			// The click is played while sound is still on, or once it is back on, so it is
			// always heard.
			if (isSoundOn())
			{
				PlaySE(ESEId.SEID_001);
				setSound(false);
			}
			else
			{
				setSound(true);
				PlaySE(ESEId.SEID_001);
			}
			refreshSoundBtn(false);
		}
		else
		{
			changeAnimation((int)uiId, s_m_aBtnAnmOn[iPush]);
		}
	}

	/// <summary>
	/// Sound counts as on while BGM or SE can be heard.
	/// </summary>
	private bool isSoundOn()
	{
		SoundManager soundManager = SystemManager.GetSoundManager();
		return (soundManager.myBGMVolume > 0.0f || soundManager.mySEVolume > 0.0f);
	}

	/// <summary>
	/// SystemTask saves these volumes and sets them again at the next start.
	/// </summary>
	private void setSound(bool bOn)
	{
		SoundManager soundManager = SystemManager.GetSoundManager();
		float fVolume = bOn ? 1.0f : 0.0f;

		soundManager.myBGMVolume = fVolume;
		soundManager.mySEVolume = fVolume;
	}

	/// <summary>
	/// Makes the sound button's picture match the sound state.
	/// </summary>
	private void refreshSoundBtn(bool bForce)
	{
		bool bOn = isSoundOn();
		if (bForce == false && bOn == m_bSoundOn)
		{
			return;
		}
		m_bSoundOn = bOn;
		changeAnimation((int)EParts.BTN_SOUND, bOn ? (int)EAnmLst.BTN_SOUND_ON : (int)EAnmLst.BTN_SOUND_OFF);
	}
}
