/*
 * Holds a draw manager, a pattern animation group and a sleep flag that starts set. WakeUp and
 * Sleep toggle the flag, and Update returns early while it is set.
 */
using UnityEngine;

public class Loading {
	
	private DrawManager	m_DrawManager;
	private DrawText	m_DrawObj;			//描画オブジェクト

	private bool		m_bSleep;		//サスペンド

	//-----------------------
	// パターンアニメ
	//-----------------------
	private PatAnmGroup				m_PatGroup;

	public Loading() {
		m_DrawManager = SystemManager.GetDrawManager();
		m_PatGroup = new PatAnmGroup();
		m_bSleep = true;
	}

	//---------------------
	//更新処理
	//---------------------
	public void Update(){
		
		if (m_bSleep) {
			return;
		}


	}

	//---------------------
	//起動
	//---------------------
	public void WakeUp() {
		m_bSleep = false;
	}

	//---------------------
	//休止
	//---------------------
	public void Sleep() {
		m_bSleep = true;
	}
	
}
