/*
 * In debug builds only, adds a red text to the DEBUG draw layer and returns it; other builds get
 * null.
 */
using UnityEngine;

public static class DebugText
{
	public static DrawText Draw( string str, Rect rect )
	{
		DrawText text	= null;
		if( Debug.isDebugBuild ){
			text	= new DrawText();
			text.SetRect( rect );
			text.SetColor( new Color( 1.0f, 0.0f, 0.0f ) );
			text.SetString( str );
			SystemManager.GetDrawManager().Add( text, EDrawOt.DEBUG );
		}
		return text;
	}
}
