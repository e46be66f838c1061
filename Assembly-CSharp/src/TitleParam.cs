/*
 * Inspector-editable text styles for the title buttons. TitleHud finds the TitleParam object and
 * passes m_Play and m_More to setTextParameter for the play and more labels.
 */
using UnityEngine;

public class TitleParam : HudParameter
{
	public TextParameter[] m_Play = new TextParameter[] {
		new TextParameter( Color.white , 2 , 2 , TextAnchor.MiddleCenter ) };

	public TextParameter[] m_More = new TextParameter[] {
		new TextParameter( Color.white , 1.2f , 2 , TextAnchor.MiddleCenter ) };

	public TextParameter[] m_Restore = new TextParameter[] {
		new TextParameter( Color.white , 0.8f , 1.2f , TextAnchor.MiddleCenter ) };
}
