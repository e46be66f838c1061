/*
 * Declares the banner ad operations: show or hide the banner, and place it by a preset position
 * type, with separate iOS, Android and editor-visibility variants.
 */
using UnityEngine;

public partial interface IAdManager
{
	void AdShow();
	void AdShow( AdManager.EPosType type );
	void AdHide();
	void AdSetPos( AdManager.EPosType type );
	void AdSetPos_iOS( AdManager.EPosType type , Vector2 pos );
	void AdSetPos_Android( AdManager.EPosType type , int paddingW , int paddingH );
	void AdSetEditorVisible( bool visible );
}
