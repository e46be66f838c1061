/*
 * Draws one text string with Unity's immediate-mode GUI, optionally preceded by a shadow pass and
 * a four-way edge pass, and draws any further lines below it. The first line lives in
 * m_Style.name, which Draw writes back so it can be edited; the remaining lines live in
 * m_StringList. Each pass scales the GUI matrix by the resolution rate times the requested scale,
 * draws, then resets the matrix to identity. Rectangles and scissor areas are divided by that
 * scale beforehand so they keep their screen size. The setters only store state that the next Draw
 * reads.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テキスト描画クラス
/// </summary>
public class DrawText : DrawObj
{
	protected GUIStyle		m_Style;				// OnGUIの描画用スタイル
	protected Vector2		m_vOffset;				// オフセット位置
	protected Vector2		m_vScale;				// 拡大率
	protected bool			m_bEdge;				// 縁取りをするか
	protected float			m_fEdgeMargin;			// 縁取りの厚み
	protected Color			m_EdgeColor;			// 縁取りのカラー
	protected Vector2		m_vEdgeOffset;			// 縁取りオフセット位置
	protected Vector2		m_vEdgeScale;			// 縁取り拡大率
	protected bool			m_bShadow;				// 影を落とすか
	protected Color			m_ShadowColor;			// 影のカラー
	protected Vector2		m_vShadowOffset;		// 影オフセット位置
	protected Vector2		m_vShadowScale;			// 影拡大率
	protected List<string>	m_StringList;
	protected bool			m_bEnableInput;
	protected float			m_fLineHeight;

	private static readonly string s_m_Font00Path = "Font/FOT-HummingStd-B";
	private static readonly string s_m_Font01Path = "Font/FOT-HummingStd-B";
	/// <summary>
	/// Both fonts load at type initialisation; s_m_Font00 is the default for every new instance and
	/// the only font HasCharacter checks.
	/// </summary>
	private static readonly Font s_m_Font00 = SystemIO.ResourceLoad(s_m_Font00Path) as Font;
	private static readonly Font s_m_Font01 = SystemIO.ResourceLoad(s_m_Font01Path) as Font;
	// フォントのサイズ
	private static readonly float	s_m_fFontSize = 13;
	// ベース解像度の場合の基本拡大率
	private static readonly float	s_m_fDefScale = s_m_fFontSize / 25;
	/// <summary>
	/// Computed once, when the type is first used, from the screen size at that moment; 13/25 gives
	/// a base factor of 0.52.
	/// </summary>
	private static readonly Vector2 s_m_vScreenRate =
	new Vector2(Utility.GetBaseScreenWidthRate(Screen.width), Utility.GetBaseScreenHeightRate(Screen.height)) * s_m_fDefScale;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DrawText()
	{
		m_Style = new GUIStyle();
		m_Style.normal.textColor = Color.white;
		m_Style.font = DrawText.s_m_Font00;

		m_vOffset = Vector2.zero;
		m_vScale = new Vector2(1.0f, 1.0f);
		m_bEdge = false;
		m_fEdgeMargin = 0.0f;
		m_EdgeColor = Color.white;
		m_vEdgeOffset = Vector2.zero;
		m_vEdgeScale = new Vector2(1.0f, 1.0f);
		m_fLineHeight = 0.0f;
		m_bShadow = false;
		m_ShadowColor = Color.white;
		m_vShadowOffset = Vector2.zero;
		m_vShadowScale = new Vector2(1.0f, 1.0f);
		m_bEnableInput = false;
		m_StringList = new List<string>();
	}

	/// <summary>
	/// 文字がフォントに含まれるか判定
	/// </summary>
	/// <param name="c">文字</param>
	/// <returns>含まれていればtrue</returns>
	public static bool HasCharacter(char c)
	{
		return s_m_Font00.HasCharacter(c);
	}

	/// <summary>
	/// 描画
	/// </summary>
	public override void Draw()
	{
		// Outside repaint events the text is drawn only when input is enabled, so TextArea can
		// receive the events it needs for editing.
		if (Event.current.type == EventType.Repaint || m_bEnableInput)
		{

			// A scale at or under 0.01 hides the text and also keeps the 1/scale inverses below
			// from growing huge.
			if (m_vScale.x <= 0.01f || m_vScale.y <= 0.01f)
			{
				return;
			}

			Vector2 vScreenRate = DrawText.s_m_vScreenRate;
			if (true == Application.isEditor)
			{
				// In the editor the rate is recomputed on each draw so it follows the current
				// Screen size.
				vScreenRate = new Vector2(Utility.GetBaseScreenWidthRate(Screen.width), Utility.GetBaseScreenHeightRate(Screen.height)) * DrawText.s_m_fDefScale;
			}

			Rect rect;

			if (true == m_bShadow)
			{
				//描画する位置
				Vector2 vScreenRate2 = vScreenRate;
				//描画するサイズ
				vScreenRate2.x *= m_vScale.x * m_vShadowScale.x;
				vScreenRate2.y *= m_vScale.y * m_vShadowScale.y;
				//描画するサイズを拡大縮小する
				GUIUtility.ScaleAroundPivot(vScreenRate2, new Vector2(m_Rect.x, m_Rect.y));

				//矩形の計算
				Rect rectShadow = m_Rect;
				Vector2 vScreenRate2_Inv = new Vector2(1.0f / vScreenRate2.x, 1.0f / vScreenRate2.y);
				// The matrix scales around m_Rect's corner, so dividing m_vOffset by the scale
				// keeps it in screen pixels while m_vShadowOffset is scaled with the text. For
				// example, with scale 2, m_Rect.x 100, offset 10 and shadow offset 1, rect.x is
				// 106 and lands at 100 + 6 × 2 = 112 on screen.
				rectShadow.x += (m_vOffset.x * vScreenRate2_Inv.x + m_vShadowOffset.x);
				rectShadow.y += (m_vOffset.y * vScreenRate2_Inv.y + m_vShadowOffset.y);

				//シザリング矩形の計算
				if (true == m_bScissor)
				{
					Rect rectShadowScissor = m_ScissorRect;

					// Maps the scissor rectangle into the scaled space around the text rect, then
					// makes the text rect relative to it, because BeginGroup both clips and moves
					// the origin to the group's corner.
					rectShadowScissor.x = (rectShadowScissor.x - rectShadow.x) * vScreenRate2_Inv.x + rectShadow.x;
					rectShadowScissor.y = (rectShadowScissor.y - rectShadow.y) * vScreenRate2_Inv.y + rectShadow.y;
					rectShadowScissor.width = rectShadowScissor.width * vScreenRate2_Inv.x;
					rectShadowScissor.height = rectShadowScissor.height * vScreenRate2_Inv.y;
					rectShadow.x -= rectShadowScissor.x;
					rectShadow.y -= rectShadowScissor.y;

					//シザリング開始
					GUI.BeginGroup(rectShadowScissor);
				}

				// Dividing the size by the scale lets the drawn area keep m_Rect's screen size
				// after the matrix enlarges it.
				rectShadow.width *= vScreenRate2_Inv.x;
				rectShadow.height *= vScreenRate2_Inv.y;

				//影の描画
				Color previousColor = m_Style.normal.textColor;
				m_Style.normal.textColor = m_ShadowColor;
				// The shadow draws the same first-line string in m_ShadowColor; its returned text
				// is ignored, so only the main pass can edit.
				GUI.TextArea(rectShadow, m_Style.name, m_Style);
				//元に戻す
				GUI.matrix = Matrix4x4.identity;
				m_Style.normal.textColor = previousColor;

				if (true == m_bScissor)
				{
					GUI.EndGroup();
				}
			}

			if (true == m_bEdge)
			{
				//描画する位置
				Vector2 vScreenRate2 = vScreenRate;
				//描画するサイズ
				vScreenRate2.x *= m_vScale.x * m_vEdgeScale.x;
				vScreenRate2.y *= m_vScale.y * m_vEdgeScale.y;
				//描画するサイズを拡大縮小する
				GUIUtility.ScaleAroundPivot(vScreenRate2, new Vector2(m_Rect.x, m_Rect.y));

				//矩形の計算
				Rect rectEdge = m_Rect;
				Vector2 vScreenRate2_inv = new Vector2(1.0f / vScreenRate2.x, 1.0f / vScreenRate2.y);
				rectEdge.x += (m_vOffset.x * vScreenRate2_inv.x + m_vEdgeOffset.x);
				rectEdge.y += (m_vOffset.y * vScreenRate2_inv.y + m_vEdgeOffset.y);

				//シザリング矩形の計算
				if (true == m_bScissor)
				{
					Rect rectEdgeScissor = m_ScissorRect;

					rectEdgeScissor.x = (rectEdgeScissor.x - rectEdge.x) * vScreenRate2_inv.x + rectEdge.x;
					rectEdgeScissor.y = (rectEdgeScissor.y - rectEdge.y) * vScreenRate2_inv.y + rectEdge.y;
					rectEdgeScissor.width = rectEdgeScissor.width * vScreenRate2_inv.x;
					rectEdgeScissor.height = rectEdgeScissor.height * vScreenRate2_inv.y;
					rectEdge.x -= rectEdgeScissor.x;
					rectEdge.y -= rectEdgeScissor.y;

					//シザリング開始
					GUI.BeginGroup(rectEdgeScissor);
				}

				rectEdge.width *= vScreenRate2_inv.x;
				rectEdge.height *= vScreenRate2_inv.y;

				//縁の色変更し、4方向に描画する。
				Color previousColor = m_Style.normal.textColor;
				m_Style.normal.textColor = m_EdgeColor;
				// Draws the text four times, m_fEdgeMargin to the left, right, above and below the
				// base position in scaled units, leaving the diagonals empty; x returns to its
				// start before y moves.
				rectEdge.x -= m_fEdgeMargin;
				GUI.TextArea(rectEdge, m_Style.name, m_Style);
				rectEdge.x += m_fEdgeMargin * 2;
				GUI.TextArea(rectEdge, m_Style.name, m_Style);
				rectEdge.x -= m_fEdgeMargin;
				rectEdge.y -= m_fEdgeMargin;
				GUI.TextArea(rectEdge, m_Style.name, m_Style);
				rectEdge.y += m_fEdgeMargin * 2;
				GUI.TextArea(rectEdge, m_Style.name, m_Style);
				//元に戻す
				GUI.matrix = Matrix4x4.identity;
				m_Style.normal.textColor = previousColor;

				if (true == m_bScissor)
				{
					GUI.EndGroup();
				}
			}

			//描画する位置
			vScreenRate.x *= m_vScale.x;
			vScreenRate.y *= m_vScale.y;

			//矩形の計算
			rect = m_Rect;
			Vector2 vScreenRate_inv = new Vector2(1.0f / vScreenRate.x, 1.0f / vScreenRate.y);
			// Unlike the shadow and edge passes, the offset is not divided here, because the pivot
			// below is this offset rect itself.
			rect.x += m_vOffset.x;
			rect.y += m_vOffset.y;

			//シザリング矩形の計算
			if (true == m_bScissor)
			{
				Rect rectScissor = m_ScissorRect;

				rectScissor.x = (rectScissor.x - rect.x) * vScreenRate_inv.x + rect.x;
				rectScissor.y = (rectScissor.y - rect.y) * vScreenRate_inv.y + rect.y;
				rectScissor.width = rectScissor.width * vScreenRate_inv.x;
				rectScissor.height = rectScissor.height * vScreenRate_inv.y;
				rect.x -= rectScissor.x;
				rect.y -= rectScissor.y;

				//シザリング開始
				GUI.BeginGroup(rectScissor);
			}

			//描画する
			GUIUtility.ScaleAroundPivot(vScreenRate, new Vector2(rect.x, rect.y));
			rect.width *= vScreenRate_inv.x;
			rect.height *= vScreenRate_inv.y;
			// Storing the return value is how edits typed while m_bEnableInput is set reach the
			// first line.
			m_Style.name = GUI.TextArea(rect, m_Style.name, m_Style);
			Rect rect2 = rect;
			//元に戻す
			GUI.matrix = Matrix4x4.identity;

			foreach (var text in m_StringList)
			{
				// Each further line moves down by the fixed font size of 13 times scale.y and the
				// screen height rate, plus m_fLineHeight times that rate. For example, with both
				// rates at 1 and a line height of 2, lines sit 15 px apart. m_Style.fontSize plays
				// no part in this step.
				rect2.y += DrawText.s_m_fFontSize * m_vScale.y * Utility.GetBaseScreenHeightRate(Screen.height);
				rect2.y += m_fLineHeight * Utility.GetBaseScreenHeightRate(Screen.height);
				GUIUtility.ScaleAroundPivot(vScreenRate, new Vector2(rect2.x, rect2.y));
				// These lines get no edge or shadow, and any edits to them are discarded.
				GUI.TextArea(rect2, text, m_Style);
				GUI.matrix = Matrix4x4.identity;//元に戻す
			}

			if (true == m_bScissor)
			{
				GUI.EndGroup();
			}
		}
	}

	/// <summary>
	/// 位置オフセットの設定
	/// </summary>
	/// <param name="vOffset">位置オフセット</param>
	public void SetOffset(Vector2 vOffset)
	{
		m_vOffset = Utility.GetScreenPosition(vOffset);
	}

	/// <summary>
	/// 文字列の設定
	/// </summary>
	/// <param name="str">文字列</param>
	public void SetString(string str)
	{
		// Splits on '\n': the first piece becomes the editable line and the rest go to
		// m_StringList, so "a\nb\n" gives "a" plus "b" and an empty line. An empty string leaves
		// one empty line and no extras, and a null string throws.
		var sp = str.Split('\n');

		m_Style.name = sp[0];

		m_StringList.Clear();
		for (int i = 1; i < sp.Length; ++i)
		{
			m_StringList.Add(sp[i]);
		}
	}

	/// <summary>
	/// 文字列を追加を設定
	/// </summary>
	/// <param name="str">追加する文字列</param>
	public void AddString(string str)
	{
		// Appends to the first line only, without splitting, so a '\n' in str stays inside that
		// line's text.
		m_Style.name += str;
	}

	/// <summary>
	/// 文字列の取得
	/// </summary>
	/// <returns>文字列</returns>
	public string GetString()
	{
		// Returns only the first line; m_StringList is not included.
		return m_Style.name;
	}

	/// <summary>
	/// OnGUIで編集する
	/// </summary>
	/// <param name="bEnable">編集を有効にするか</param>
	public void SetEnableInput(bool bEnable)
	{
		m_bEnableInput = bEnable;
	}

	/// <summary>
	/// アンカーの設定
	/// </summary>
	/// <param name="anchor">アンカー</param>
	public void SetAnchor(TextAnchor anchor)
	{
		//上下の方向はないので、横方向にする
		switch (anchor)
		{
			// Every row maps to the Upper variant of its column (MiddleCenter becomes UpperCenter,
			// for example), so only horizontal alignment takes effect.
			case TextAnchor.UpperLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.LowerLeft:
				anchor = TextAnchor.UpperLeft;
				break;

			case TextAnchor.UpperCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.LowerCenter:
				anchor = TextAnchor.UpperCenter;
				break;

			case TextAnchor.UpperRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.LowerRight:
				anchor = TextAnchor.UpperRight;
				break;
		}

		m_Style.alignment = anchor;
	}

	/// <summary>
	/// カラーの設定
	/// </summary>
	/// <param name="color">カラー</param>
	public void SetColor(Color color)
	{
		m_Style.normal.textColor = color;
	}

	/// <summary>
	/// 拡大率の設定
	/// </summary>
	/// <param name="scale">拡大率</param>
	public void SetScale(Vector2 scale)
	{
		m_vScale = scale;
	}

	/// <summary>
	/// 拡大率の設定
	/// </summary>
	/// <param name="fScaleX">拡大率X</param>
	/// <param name="fScaleY">拡大率Y</param>
	public void SetScale(float fScaleX, float fScaleY)
	{
		m_vScale.x = fScaleX;
		m_vScale.y = fScaleY;
	}

	/// <summary>
	/// 拡大率の設定
	/// </summary>
	/// <param name="fScale">拡大率</param>
	public void SetScale(float fScale)
	{
		SetScale(fScale, fScale);
	}

	/// <summary>
	/// カラーの取得
	/// </summary>
	/// <returns>カラー</returns>
	public Color GetColor()
	{
		return m_Style.normal.textColor;
	}

	/// <summary>
	/// 縁取り設定
	/// ※注意：色の透明度調整だけでは縁取りが解除できない
	/// </summary>
	/// <param name="fMargin">縁取りの厚み</param>
	/// <param name="scale">拡大率</param>
	/// <param name="color">カラー</param>
	/// <param name="offset">位置オフセット</param>
	public void SetEdge(float fMargin, Vector2 scale, Color color, Vector2 offset)
	{
		//フラグを上げる
		m_bEdge = true;
		// The margin is applied inside the scaled matrix, so the visible edge thickness grows with
		// the text scale and the edge scale.
		m_fEdgeMargin = fMargin;
		//情報設定
		m_vEdgeScale	= scale;
		m_EdgeColor		= color;
		m_vEdgeOffset	= offset;
	}

	/// <summary>
	/// 縁取り設定
	/// ※注意：色の透明度調整だけでは縁取りが解除できない
	/// </summary>
	/// <param name="fMargin">縁取りの厚み</param>
	/// <param name="fScaleX">拡大率X</param>
	/// <param name="fScaleY">拡大率Y</param>
	/// <param name="color">カラー</param>
	/// <param name="offset">位置オフセット</param>
	public void SetEdge(float fMargin, float fScaleX, float fScaleY, Color color, Vector2 offset)
	{
		//フラグを上げる
		m_bEdge = true;
		m_fEdgeMargin = fMargin;
		//情報設定
		m_vEdgeScale.x	= fScaleX;
		m_vEdgeScale.y	= fScaleY;
		m_EdgeColor		= color;
		m_vEdgeOffset	= offset;
	}

	/// <summary>
	/// 縁取り設定
	/// ※注意：色の透明度調整だけでは縁取りが解除できない
	/// </summary>
	/// <param name="fMargin">縁取りの厚み</param>
	/// <param name="fScale">拡大率</param>
	/// <param name="color">カラー</param>
	/// <param name="offset">位置オフセット</param>
	public void SetEdge(float fMargin, float fScale, Color color, Vector2 offset)
	{
		SetEdge(fMargin, fScale, fScale, color, offset);
	}

	/// <summary>
	/// 影設定
	/// ※注意：色の透明度調整だけでは影が解除できない
	/// </summary>
	/// <param name="scale">拡大率</param>
	/// <param name="color">カラー</param>
	/// <param name="offset">位置オフセット</param>
	public void SetShadow(Vector2 scale, Color color, Vector2 offset)
	{
		//フラグを上げる
		m_bShadow = true;
		//情報設定
		m_vShadowScale	= scale;
		m_ShadowColor	= color;
		m_vShadowOffset	= offset;
	}

	/// <summary>
	/// 影設定
	/// ※注意：色の透明度調整だけでは影が解除できない
	/// </summary>
	/// <param name="fScaleX">拡大率X</param>
	/// <param name="fScaleY">拡大率Y</param>
	/// <param name="color">カラー</param>
	/// <param name="offset">位置オフセット</param>
	public void SetShadow(float fScaleX, float fScaleY, Color color, Vector2 offset)
	{
		//フラグを上げる
		m_bShadow = true;
		//情報設定
		m_vShadowScale.x	= fScaleX;
		m_vShadowScale.y	= fScaleY;
		m_ShadowColor		= color;
		m_vShadowOffset		= offset;
	}

	/// <summary>
	/// 影設定
	/// ※注意：色の透明度調整だけでは影が解除できない
	/// </summary>
	/// <param name="fScale">拡大率</param>
	/// <param name="color">カラー</param>
	/// <param name="offset">位置オフセット</param>
	public void SetShadow(float fScale, Color color, Vector2 offset)
	{
		SetShadow(fScale, fScale, color, offset);
	}

	public void SetFontTypeA()
	{
		m_Style.font = s_m_Font00;
	}

	public void SetFontTypeB()
	{
		m_Style.font = s_m_Font01;
	}

	public void SetFontSize(int iSize)
	{
		// Changes only the glyph size; line spacing in Draw still uses the fixed size of 13.
		m_Style.fontSize = iSize;
	}

	public void SetLineHeight(float fLineHeight)
	{
		m_fLineHeight = fLineHeight;
	}
}
