using UnityEngine;

//! セッティング画面のテキストパラメータ.
public class SettingParam : HudParameter {
  // ボタンのテキスト.
  public TextParameter[] m_Text = new TextParameter[] {
    new TextParameter(Color.white, 2.0f, 2.0f, TextAnchor.MiddleCenter),
  };

  // レビューボタンのテキスト.
  public TextParameter[] m_TextPrevicw = new TextParameter[] {
    new TextParameter(Color.white, 1.5f, 2.0f, TextAnchor.MiddleCenter),
  };

  // 広告非表示ボタンのテキスト.
  public TextParameter[] m_TextAdvertising = new TextParameter[] {
    new TextParameter(Color.white, 1.0f, 1.2f, TextAnchor.MiddleCenter),
    new TextParameter(Color.white, 0.7f, 0.9f, TextAnchor.LowerCenter),
  };

  // 広告表示復元のテキスト.
  public TextParameter[] m_TextRestoreAd = new TextParameter[] {
    new TextParameter(Color.white, 1.0f, 1.2f, TextAnchor.MiddleCenter),
  };
}
