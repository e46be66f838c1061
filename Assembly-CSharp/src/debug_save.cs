/*
 * In debug builds, draws two on-screen buttons: one deletes the save data and one adds 2000 to the
 * stored score. In other builds the component removes itself in Start. Update sets a language
 * label and the opposite language each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Common;

//! デバッグセーブのクリア.
public class debug_save : MonoBehaviour
{
	private Rect m_rect;

  private string m_sLanguage;
  private ELanguage m_nextLanguage;
	
  void Start ()
	{
    if(Debug.isDebugBuild == false)
    {
      Destroy(this);
      return ;
    }
	}

  void Update()
  {
    if( SystemManager.GetLanguage() == ELanguage.JAPANESE)
    {
      m_sLanguage = "JP";
      m_nextLanguage = ELanguage.ENGLISH;
    }else
    {
      m_sLanguage = "US";
      m_nextLanguage = ELanguage.JAPANESE;
    }
  }

	void OnGUI()
	{
    // The screen-rate matrix is set before the buttons are drawn, so their fixed rects at x 0 are
    // in scaled base coordinates.
    GUI.matrix = SystemManager.GetScreenRateMatrix();
    GUI.backgroundColor = Color.red;
		m_rect = new Rect(0, 150, 100, 60);
		if(GUI.Button(m_rect, "SaveData\n Delete"))
		{
      SaveData save = SystemManager.GetSaveData();
			save.Delete();
		}

    GUI.backgroundColor = Color.black;
    m_rect = new Rect(0, 90, 100, 60);
    if(GUI.Button(m_rect, "Add 2000 Pt"))
    {
      SaveData save = SystemManager.GetSaveData();
      save.SetScore( save.GetScore() + 2000);
    }
	} // OnGUi(..)
}
