/*
 * Holds settings for drawing text: color, per-axis scale, anchor, edge and shadow numbers, margin,
 * offset, a font flag and line height. Every constructor first calls setParam, which sets color,
 * scale and anchor and resets the remaining fields to defaults. The constructor then overwrites
 * only the fields it takes as arguments. Overloads with a single scale use that value for both X
 * and Y. HudParameter itself is an empty MonoBehaviour.
 */
using UnityEngine;

//パラメータクラス
[System.Serializable]
public class TextParameter
{
	//コンストラクタ
	public TextParameter(Color color, float fScaleX, float fScaleY, TextAnchor anchor)
	{
		setParam(color, new Vector2(fScaleX, fScaleY), anchor);
	}
	public TextParameter(Color color, float fScale, TextAnchor anchor)
	{
		// Example: fScale 1.5 gives m_scale (1.5, 1.5).
		setParam(color, new Vector2(fScale, fScale), anchor);
	}
	public TextParameter(Color color,float fScaleX, float fScaleY, TextAnchor anchor, int iEdgeNo, int iShadowNo)
	{
		setParam(color, new Vector2(fScaleX, fScaleY), anchor);

		// These assignments must come after setParam, which would otherwise reset both numbers to
		// -1.
		m_edgeNo = iEdgeNo;
		m_shadowNo = iShadowNo;
	}
	public TextParameter(Color color, float fScale, TextAnchor anchor, int iEdgeNo, int iShadowNo)
	{
		setParam(color, new Vector2(fScale, fScale), anchor);

		m_edgeNo = iEdgeNo;
		m_shadowNo = iShadowNo;
	}
	public TextParameter(Color color, float fScaleX, float fScaleY, TextAnchor anchor, float fMargin, Vector2 offset)
	{
		setParam(color, new Vector2(fScaleX, fScaleY), anchor);

		m_margin = fMargin;
		m_offset = offset;
	}
	public TextParameter(Color color, float fScale, TextAnchor anchor, float fMargin, Vector2 offset)
	{
		setParam(color, new Vector2(fScale, fScale), anchor);

		m_margin = fMargin;
		m_offset = offset;
	}
	
	public TextParameter(Color color, float fScaleX, float fScaleY, TextAnchor anchor, 
						int iEdgeNo, int iShadowNo, float fMargin, Vector2 offset, bool bKurokane)
	{
		setParam(color, new Vector2(fScaleX, fScaleY), anchor);

		m_edgeNo = iEdgeNo;
		m_shadowNo = iShadowNo;
		m_margin = fMargin;
		m_offset = offset;
		m_FontKurokane = bKurokane;
	}
	
	public TextParameter(Color color, float fScaleX, float fScaleY, TextAnchor anchor, float fLineHeight)
	{
		setParam(color, new Vector2(fScaleX, fScaleY), anchor);

		// Only this overload sets m_lineHeigh; every other constructor leaves it at 0.
		m_lineHeigh = fLineHeight;
	}

	//セットパラメータ
	private void setParam(Color color, Vector2 scale, TextAnchor anchor)
	{
		m_color = color;
		m_scale = scale;
		m_anchor = anchor;

		//初期化
		m_edgeNo = -1;
		m_shadowNo = -1;
		m_margin = 0;
		m_offset = Vector2.zero;
		// Only the nine-argument constructor takes bKurokane, so every other overload leaves
		// m_FontKurokane true.
		m_FontKurokane = true;
		m_lineHeigh = 0;
	}

	//メンバ
	public Color m_color;
	public Vector2 m_scale;
	public TextAnchor m_anchor;
	public int m_edgeNo;
	public int m_shadowNo;
	public float m_margin;
	public Vector2 m_offset;
	public bool m_FontKurokane; //文字周りを黒か赤に変更する
	public float m_lineHeigh;
};

/// <summary>
/// HudParameter
/// </summary>
public class HudParameter : MonoBehaviour
{

}
