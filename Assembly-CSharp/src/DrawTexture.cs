/*
 * Describes textures together with their source size, and draws a textured rectangle through
 * Graphics.DrawTexture. Draw clips the rectangle and UVs to the scissor area with calcDrawRect,
 * mirrors the UVs for flips, and applies the screen-rate matrix times m_Matrix. It then draws
 * either with the color directly or with an additive material. Colors are stored at half strength
 * because Graphics.DrawTexture treats 0.5 as the neutral tint.
 */
using UnityEngine;
using Common;

/// <summary>
/// テクスチャデータ用構造体
/// </summary>
public struct STextureData
{
	public Texture						texture;
	public int							iOriginalWidth;
	public int							iOriginalHeight;
	public float						fRateW;
	public float						fRateH;

	public STextureData( Texture _texture , int _iOriginalWidth ,int _iOriginalHeight  )
	{
		texture = _texture;
		iOriginalWidth = _iOriginalWidth;
		iOriginalHeight = _iOriginalHeight;
		// Reciprocals of the source size; for example, 256 gives 0.00390625, and a zero size gives
		// infinity.
		fRateW = 1.0f / iOriginalWidth;
		fRateH = 1.0f / iOriginalHeight;
	}
}


/// <summary>
/// テクスチャ描画クラス
/// </summary>
public class DrawTexture : DrawObj
{
	protected Texture		m_Texture;
	protected Rect			m_UV;
	protected float			m_fRotation;
	protected Vector2		m_vPivot;
	protected Color			m_Color;
	protected Matrix4x4		m_Matrix = Matrix4x4.identity;
	protected Material		m_BlendAddMat;
    protected ETextureBlendType m_BlendType;
	protected bool			m_bFlipU;
	protected bool			m_bFlipV;

	private static readonly Shader s_m_BlendAddShader = Shader.Find( "alphaBlendAdd" );

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DrawTexture()
	{
		m_Rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		m_UV = new Rect(0.0f,0.0f,1.0f,1.0f);
		m_Color = Color.gray;
        m_BlendType = ETextureBlendType.NORMAL;
        // Each instance gets its own material, so setting _Color for the ADD blend does not affect
        // other instances.
        m_BlendAddMat = new Material( DrawTexture.s_m_BlendAddShader );
		m_bFlipU = false;
		m_bFlipV = false;

		m_Texture = null;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="texture">テクスチャ</param>
	public DrawTexture(Texture texture)
	{
		m_Rect	= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		m_UV	= new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		m_Color = Color.gray;
        m_BlendType = ETextureBlendType.NORMAL;
		m_BlendAddMat = new Material( DrawTexture.s_m_BlendAddShader );

        SetTexture( texture );
		
		m_bFlipU = false;
		m_bFlipV = false;
	}

    /// <summary>
    /// 描画
    /// </summary>
	public override void Draw()
	{
		if (null == m_Texture)
		{
			return;
		}

		// Because the stored alpha is halved, a caller alpha under 0.02 already skips drawing.
		if (m_Color.a < 0.01f)
		{
			return;
		}

		if (Event.current.type == EventType.Repaint)
		{
			Rect rect = m_Rect;
			Rect uv = m_UV;

			//スクリーン矩形に収まらなければ描画しない
			if (false == calcDrawRect(ref rect, ref uv))
			{
				return;
			}

			//左右反転
			if (m_bFlipU)
			{
				// Flipping mirrors the clipped UV from calcDrawRect inside the m_UV range, so the
				// part cut off one side of the rect is cut off the other side of the texture.
				uv.x = m_UV.x + m_UV.x + m_UV.width - uv.x;
				uv.width = -uv.width;
			}
			//上下反転
			if (m_bFlipV)
			{
				// Same mirror for V: with m_UV.y 0 and height 1, a clipped uv.y of 0.25 becomes
				// 0.75 with a negative height, so sampling runs the other way.
				uv.y = m_UV.y + m_UV.y + m_UV.height - uv.y;
				uv.height = -uv.height;
			}

			// rect is in m_Matrix's local space, the same space calcDrawRect maps the scissor
			// corner into.
			GUI.matrix = SystemManager.GetScreenRateMatrix() * m_Matrix;

            switch (m_BlendType)
			{
                case ETextureBlendType.NORMAL:
					Graphics.DrawTexture(rect, m_Texture, uv, 0, 0, 0, 0, m_Color);
					break;
                case ETextureBlendType.ADD:
					m_BlendAddMat.SetColor( "_Color" , m_Color );
					Graphics.DrawTexture(rect, m_Texture, uv, 0, 0, 0, 0, m_BlendAddMat);
					break;
                case ETextureBlendType.SUB:
					break;
			}
			// Resets to identity rather than to the previous matrix.
			GUI.matrix = Matrix4x4.identity;
		}
	}

	/// <summary>
	/// Rectの設定
	/// </summary>
	/// <param name="rect">矩形</param>
	public override void SetRect(Rect rect)
	{
		m_Rect = rect;
	}

	/// <summary>
	/// シザリング
	/// </summary>
	/// <param name="rect">スクリーン矩形</param>
	public override void EnableScissoring(Rect rect)
	{
		m_bScissor	= true;
		m_ScissorRect	= rect;
	}

	/// <summary>
	/// シザリング無効
	/// </summary>
	public override void DisableScissoring()
	{
		base.DisableScissoring();
	}

	/// <summary>
	/// テクスチャがあるかどうか
	/// </summary>
	/// <returns>m_Textureの状態</returns>
	public bool IsTexture()
	{
		return null != m_Texture ? true : false;
	}

	/// <summary>
	/// テクスチャの設定
	/// </summary>
	/// <param name="texture">テクスチャ</param>
	public void SetTexture(Texture texture)
	{
		m_Texture = texture;

		if (null == texture)
		{
			// A null texture gets alpha 0 and a new texture gets alpha 0.5, the neutral full
			// opacity; either way this overwrites any alpha set earlier by SetColor.
			m_Color.a = 0.0f;
		}
		else
		{
			m_Color.a = 0.5f;
		}
	}

    /// <summary>
    /// テクスチャの解放
    /// </summary>
	public void ClrTexture()
	{
		SetTexture(null);
	}

	/// <summary>
	/// UVの変更
	/// </summary>
	/// <param name="uv">UV</param>
	public void SetUV(Rect uv)
	{
		m_UV = uv;
		// Flips V from a top-left origin to the bottom-left origin that texture sampling uses: y
		// 0.25 with height 0.5 stays 0.25, while y 0 with height 0.25 becomes 0.75.
		m_UV.y = 1.0f - (m_UV.y + m_UV.height);
	}

	/// <summary>
	/// H方向の反転を設定
	/// </summary>
	/// <param name="bFlag">アクティベート</param>
	public void SetFlipU(bool bFlag)
	{
		m_bFlipU = bFlag;
	}

	/// <summary>
	/// V方向の反転を設定
	/// </summary>
	/// <param name="bFlag">アクティベート</param>
	public void SetFlipV(bool bFlag)
	{
		m_bFlipV = bFlag;
	}

	/// <summary>
	/// 回転の設定
	/// </summary>
	/// <param name="fRotation">回転値</param>
	public void SetRotation(float fRotation)
	{
		m_fRotation = fRotation;
	}

	/// <summary>
	/// カラーの変更
	/// </summary>
	/// <param name="color">カラー</param>
	public void SetColor(Color color)
	{
		m_Color = color;
		// Halving maps the given color onto the neutral scale, so white becomes 0.5 and draws
		// untinted; GetColor returns the halved value, so passing it back here halves it again.
		m_Color.r *= 0.5f;
		m_Color.g *= 0.5f;
		m_Color.b *= 0.5f;
		m_Color.a *= 0.5f;
	}

	/// <summary>
	/// ブレンドの種類の変更
	/// </summary>
	/// <param name="blendType">ブレンドの種類</param>
	public void SetBlend(ETextureBlendType blendType)
	{
		m_BlendType = blendType;
	}

	/// <summary>
	/// 行列の変更
	/// </summary>
	/// <param name="matrix">行列</param>
	public void SetMatrix(Matrix4x4 matrix)
	{
		m_Matrix = matrix;
	}

	/// <summary>
	/// カラーを取得
	/// </summary>
	/// <returns>カラー</returns>
	public Color GetColor()
	{
		return m_Color;
	}

	/// <summary>
	/// 行列の取得
	/// </summary>
	/// <returns>行列</returns>
	public Matrix4x4 GetMatrix()
	{
		return m_Matrix;
	}

	/// <summary>
	/// シザリング矩形に収まるかで分岐して
	/// 収まっていなければfalseを返す
	/// シザリングがなければ無条件でtrueを返す
	/// </summary>
	/// <param name="rect">描画矩形</param>
	/// <param name="uv">UV矩形</param>
	/// <returns>描画するかどうか</returns>
	private bool calcDrawRect(ref Rect rect, ref Rect uv)
	{
		if (!m_bScissor)
		{
			return true;
		}

		// Only the scissor corner is mapped through the inverse matrix; its width and height are
		// kept as they are.
		Matrix4x4 matrixInv = m_Matrix.inverse;

		//シザリング矩形はスクリーン座標系なので
		//行列内の計算に自然に乗る行列座標に変換しておく
		Rect screenScissorRect = this.m_ScissorRect;
		Vector3 screenScissorRectPos = new Vector3(screenScissorRect.x, screenScissorRect.y, 0.0f);
		screenScissorRectPos = matrixInv.MultiplyPoint3x4(screenScissorRectPos);
		screenScissorRect.x = screenScissorRectPos.x;
		screenScissorRect.y = screenScissorRectPos.y;

		bool bOutside = false;
		// No overlap on either axis means there is nothing to draw; touching edges count as
		// outside.
		if (rect.x + rect.width <= screenScissorRect.x)
		{
			bOutside = true;
		}
		else if (rect.x >= screenScissorRect.x + screenScissorRect.width)
		{
			bOutside = true;
		}
		else if (rect.y + rect.height <= screenScissorRect.y)
		{
			bOutside = true;
		}
		else if (rect.y >= screenScissorRect.y + screenScissorRect.height)
		{
			bOutside = true;
		}
		if (bOutside)
		{
			return false;
		}

		float scl;
		float adjust;

		//左が画面に入っていない
		if (rect.x < screenScissorRect.x)
		{//画面につくところまで矩形の左と左UV座標を縮める
			// Cuts the part left of the scissor and advances uv.x in proportion: rect.x 90, width
			// 40 and scissor x 100 give scl 10, so a quarter of uv.width is dropped and the rect
			// becomes x 100, width 30.
			scl = screenScissorRect.x - rect.x;
			adjust = uv.width * (scl / rect.width);
			uv.x += adjust;
			uv.width -= adjust;
			rect.x = screenScissorRect.x;
			rect.width -= scl;
		}
		//右が画面に入っていない
		if (rect.x + rect.width > screenScissorRect.x + screenScissorRect.width)
		{//画面にくっつくまで矩形の右とUV座標の右を小さくする
			// The bracket is negative here, so uv.width shrinks by the same fraction the rect
			// loses on the right, and uv.x stays put.
			uv.width += uv.width * ((screenScissorRect.x + screenScissorRect.width) - (rect.x + rect.width)) / rect.width;
			rect.width = screenScissorRect.x + screenScissorRect.width - rect.x;
		}

		//上が画面に入っていない
		if (rect.y < screenScissorRect.y)
		{//画面につくところまで矩形の上とUV座標の上を小さくする
			scl = screenScissorRect.y - rect.y;
			// V has its origin at the bottom after SetUV, so cutting the top only shortens
			// uv.height and leaves uv.y unchanged.
			uv.height -= uv.height*(scl / rect.height);
			rect.y = screenScissorRect.y;
			rect.height -= scl;

		}
		//下が画面に入っていない
		if (rect.y + rect.height > screenScissorRect.y+ screenScissorRect.height)
		{//画面にくっつくまで矩形の下とUV座標の下を小さくする
			// Cutting the bottom raises uv.y by the lost fraction and shortens uv.height to match.
			adjust = -uv.height * ((screenScissorRect.y + screenScissorRect.height) - (rect.y + rect.height)) / rect.height;
			uv.y += adjust;
			uv.height -= adjust;
			rect.height = screenScissorRect.y + screenScissorRect.height - rect.y;
		}

		return true;
	}
}
