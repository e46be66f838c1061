using UnityEngine;
using Common;

/// <summary>
/// Input controller on the object "DrawInputText" (made once by SystemManager, kept across
/// scenes). A HUD text whose input is switched registers its DrawText here (HudText.SetEnableInput);
/// a tap inside that text opens the phone keyboard with its string, and what is typed is written
/// back into the text until the keyboard closes.
/// </summary>
public class DrawInputText : MonoBehaviour
{
	private DrawText			m_Text;			// text that takes the typing
	private TouchScreenKeyboard	m_Keyboard;		// open keyboard, null when none

	public void Awake()
	{
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Sets the text that takes the typing; a keyboard open for the previous text is let go.
	/// </summary>
	public void SetText(DrawText text)
	{
		m_Text		= text;
		m_Keyboard	= null;
	}

	public void Update()
	{
		if (m_Text == null)
		{
			return;
		}

		if (m_Keyboard != null)
		{
			m_Text.SetString(m_Keyboard.text);
			if (!m_Keyboard.active)
			{
				m_Keyboard = null;
			}
			return;
		}

		InputManager input = SystemManager.GetInputManager();
		if (!input.IsTrigger(EInputCode.DECISION) || !m_Text.GetVisibleFlag())
		{
			return;
		}

		// The text's rectangle is on the base screen; the touch is in screen pixels.
		Rect rect	= Utility.RectMultiMatrix4x4(m_Text.GetRect(), SystemManager.GetScreenRateMatrix());
		if (rect.Contains(input.GetTouchStartPosition()))
		{
			m_Keyboard = TouchScreenKeyboard.Open(m_Text.GetString());
		}
	}
}
