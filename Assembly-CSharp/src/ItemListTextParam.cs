/*
 * Holds the text styles of the item list: each public array is a set of TextParameter entries with
 * a color, two numeric values and an anchor, and callers pick an entry by index.
 */
using UnityEngine;
using Common;

/// アイテム一覧用テキスト情報集約クラス
public class ItemListTextParam : HudParameter
{
    public TextParameter[] m_Text =
    {
        new TextParameter(Color.black, 1.2f, 1.5f, TextAnchor.MiddleCenter)
    };

    /// <summary>
    /// ItemListHud.init uses one of m_TabToy, m_TabSnack or m_TabRoom by tab type, always at index
    /// 0.
    /// </summary>
    public TextParameter[] m_TabToy =
    {
        new TextParameter(new Color(0.5882353f, 0.07058824f, 0.13333334f, 1f), 1.5f, 1.5f, TextAnchor.MiddleCenter)
    };

    public TextParameter[] m_TabSnack =
    {
        new TextParameter(new Color(0.6745098f, 0.4117647f, 0f, 1f), 1.5f, 1.5f, TextAnchor.MiddleCenter)
    };

    public TextParameter[] m_TabHuni =
    {
        new TextParameter(new Color(0f, 0.6745098f, 0f, 1f), 1.5f, 1.5f, TextAnchor.MiddleCenter)
    };

    public TextParameter[] m_TabRoom =
    {
        new TextParameter(new Color(0f,0.6745098f,0f, 1), 1.5f, 1.5f, TextAnchor.MiddleCenter)
    };

    /// <summary>
    /// Two entries: ItemListHud selects one by the current language number, so each language value
    /// in use needs an entry here.
    /// </summary>
    public TextParameter[] m_ItemName =
    {
        new TextParameter(Color.black, 0.8f, 1.3f, TextAnchor.MiddleCenter),
        new TextParameter(Color.black, 0.8f, 1.3f, TextAnchor.MiddleCenter)
    };

    /// <summary>
    /// The price text always takes entry 0 and is left-anchored.
    /// </summary>
    public TextParameter[] m_ItemPrice =
    {
        new TextParameter(new Color(0.9647059f, 0.3254902f, 0f, 1f), 1.5f, 1.5f, TextAnchor.MiddleLeft)
    };

    public TextParameter[] m_ItemDescription =
    {
        new TextParameter(Color.black, 1.5f, 1.5f, TextAnchor.MiddleCenter, 1.0f)
    };

    public TextParameter[] m_ItemDescript =
    {
        new TextParameter(Color.black, 1.4f, 1.4f, TextAnchor.MiddleCenter, 5.0f),
        new TextParameter(Color.black, 1.3f, 1.1f, TextAnchor.MiddleCenter, 5.0f)

    };

    public TextParameter[] m_INumber =
    {
        new TextParameter(Color.black, 1.5f, 1.5f, TextAnchor.MiddleCenter)
    };

    public TextParameter[] m_Button =
    {
        new TextParameter(Color.white, 1.5f, 1.5f, TextAnchor.MiddleCenter)
    };
}
