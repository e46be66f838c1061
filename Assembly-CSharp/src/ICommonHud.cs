/*
 * Interface for the shared HUD layer. A scene HUD forwards its Update and LateUpdate to it,
 * toggles its drawing per button or score, and polls it for button presses, which it resets with
 * PushBtnFlgClear.
 */
using UnityEngine;

public interface ICommonHud
{
	void InitMainGame();
	void InitMoguraGame();
	void InitCommon();

	void Update();
	void LateUpdate();
	
	void DrawEntry();
	void DrawChange( bool yesDrawFlg );
	void DrawChangeBtn( CommonHud.EPush btn , bool yesDrawFlg );
	void DrawChangeScore( bool yesDrawFlg );
	void SetScore( int score );
	
	void EntrySettingPos();
	void RemoveSettingPos();
	
	void SetTouchFlg( bool yesTouch );
	void PushBtnFlgClear();
	
	
	bool IsPushBtn( CommonHud.EPush pushParts );
}
