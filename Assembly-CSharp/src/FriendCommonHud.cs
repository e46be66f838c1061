/*
 * Builds the friend screen's shared HUD: a hidden positioning part, a background, and a
 * description text attached under the positioning part, and forwards back-button, touch and score
 * calls to the common HUD obtained from SystemManager. SetTextParam must run before init, which
 * reads the stored parameter and label. The forwarding methods need init to have run, because
 * m_HudCom is assigned only there.
 */
using UnityEngine;


/// <summary>
/// フレンドリスト 共通HUD（背景・説明テキスト・共通ボタン）
/// </summary>
public class FriendCommonHud : HudBase
{
	private enum EAnmLst
	{
		POSITION = 0,
		BG,
	}

	private enum EParts
	{
		POS = 0,
		BG,
		TEXT_DESCRIPTION,
		MAX,
		NONE,
	}

	private enum EPhase
	{
		NONE = 0,
		RACJIN_IN,
		RACJIN_UPDATE,
		RACJIN_OUT,
		MAIN_IN,
		MAIN,
		SUBWINDOW_IN,
		SUBWINDOW,
	}

	/// <summary>
	/// パーツの位置取得用
	/// </summary>
	private enum EPosNo
	{
		BTN_BACK = 0,
		TEXT_DESCRIPTION,
	}

	private FriendListTextParam m_Param;
	private ICommonHud m_HudCom;
	private bool m_bTouch;
	private int m_textID;

	protected override EResourceHud getResourceId ()
	{
		return EResourceHud.SHOP_BG;
	}

	protected override int getNumObject ()
	{
		// Reserves three slots, POS, BG and TEXT_DESCRIPTION, which MAX counts.
		return (int)EParts.MAX;
	}

	protected override EResourceMessage getMessageResourceId ()
	{
		return EResourceMessage.FRIEND;
	}

	protected override void load ()
	{
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void init ()
	{
		HudObj pos = createPatanm ((int)EParts.POS, (int)EAnmLst.POSITION);
		pos.SetVisibleFlag (false);
		pos.LateUpdate ();

		HudObj bg = createPatanm ((int)EParts.BG, (int)EAnmLst.BG);
		bg.SetVisibleFlag (true);

		// 説明テキスト
		HudObj text = createText ((int)EParts.TEXT_DESCRIPTION, m_textID);
		setTextParameter (text, m_Param.m_Text, 0);
		// The text is placed through the POS part's TEXT_DESCRIPTION slot while POS itself stays
		// invisible.
		addChild (pos, text, (int)EPosNo.TEXT_DESCRIPTION);

		m_HudCom = SystemManager.GetCommonHud ();
		m_HudCom.InitCommon ();
		// Buttons start touchable each time the HUD initialises.
		SetButtonTouchFlg (true);
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void update ()
	{
		m_HudCom.Update ();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void lateUpdate ()
	{
		m_HudCom.LateUpdate ();
	}

	public void End ()
	{
	}

	/// <summary>
	/// テキストパラメータ設定
	/// </summary>
	/// <param name="Param">テキストパラメータ</param>
	/// <param name="tileTextNo">説明テキストのラベル</param>
	public void SetTextParam (FriendListTextParam Param, friendMessage.ELabels tileTextNo)
	{
		m_Param = Param;
		m_textID = (int)tileTextNo;
	}

	/// <summary>
	/// 説明テキストの表示変更
	/// </summary>
	/// <param name="yesDrawFlg">表示：真</param>
	public void DrawChangeText (bool yesDrawFlg)
	{
		// Toggles only the description text; the background keeps its visibility.
		setVisibleFlag ((int)EParts.TEXT_DESCRIPTION, yesDrawFlg);
	}

	/// <summary>
	/// ボタンのタッチ許可変更
	/// </summary>
	/// <param name="yesTouch">許可：真</param>
	public void SetButtonTouchFlg (bool yesTouch)
	{
		// m_bTouch records the last requested value before it is forwarded.
		m_bTouch = yesTouch;
		m_HudCom.SetTouchFlg (m_bTouch);
	}

	/// <summary>
	/// ボタン確定情報クリア
	/// </summary>
	public void PushFlgClear ()
	{
		m_HudCom.PushBtnFlgClear ();
	}

	/// <summary>
	/// 戻るボタンの確定情報
	/// </summary>
	public bool IsPushBack ()
	{
		return m_HudCom.IsPushBtn (CommonHud.EPush.BACK);
	}

	/// <summary>
	/// スコア表示変更
	/// </summary>
	/// <param name="flag">表示：真</param>
	public void DrawChangeScore (bool flag)
	{
		m_HudCom.DrawChangeScore (flag);
	}
}
