/*
 * Draws a full-screen overlay whose alpha ramps over time to fade the screen in or out. FadeIn or
 * FadeOut start a fade through fade. Update advances the elapsed time and recomputes the alpha
 * each frame. Draw stretches a 1x1 texture over the screen rect, tinted with that colour. Update
 * must run before Draw each frame so the drawn alpha matches the current time.
 */
using UnityEngine;

public class Fade : DrawObj
{
	Color			m_Color;
	float			m_fFadeTime;
	float			m_fTime;
	bool			m_bFadeOut;
	Texture2D		m_Texture;
	float			m_fAlphaMax = 1.0f;
	
	//---------------------------------------------------
	//コンストラクタ
	//---------------------------------------------------
	public Fade()
	{
		SetRect( new Rect( 0f, 0f, SystemManager.GetBaseScreenWidth(), SystemManager.GetBaseScreenHeight() ) );
		
		// 真っ黒に初期化
		m_Texture			= new Texture2D( 1, 1 );
		m_Texture.SetPixel( 0, 0, new Color( 0f, 0f, 0f ) );
		m_Texture.Apply();
		
		m_fFadeTime			= 0f;
	}
	//---------------------------------------------------
	//更新処理
	//---------------------------------------------------
	public override void Update()
	{
		if( m_fFadeTime <= 0f )
		{
			return;
		}
		
		// The ratio is taken before the time advances, so the first frame of a fade uses 0.
		// Example: a 2 second fade-out after 1 second gives 0.5, then multiplied by m_fAlphaMax.
		float	fRatio = Mathf.Clamp01( m_fTime / m_fFadeTime );
		
		if( m_bFadeOut == true )
		{
			m_Color.a	= fRatio;
		}
		else
		{
			m_Color.a	= 1f - fRatio;
		}
		
		m_Color.a	*= m_fAlphaMax;

		m_fTime		+= Time.deltaTime;
		
		if( fRatio >= 1f )
		{
			// Zeroing the duration stops later Updates from changing the alpha. It also makes
			// IsFade report false, because the elapsed time can no longer be below it.
			m_fFadeTime	= 0f;
		}
	}
	//---------------------------------------------------
	//描画処理 : Updateの後に呼ばれる
	//---------------------------------------------------
	public override void Draw()
	{
		// A finished fade-in draws nothing, while a fade-out keeps drawing its final colour until
		// another fade starts.
		if( m_bFadeOut == false && m_Color.a <= 0f )
		{
			return;
		}
		
		Color	backup = GUI.color;

		GUI.color = m_Color;
		GUI.DrawTexture( m_Rect, m_Texture, ScaleMode.StretchToFill, true );

		GUI.color = backup;
	}
	//---------------------------------------------------
	//フェード中かどうか
	//---------------------------------------------------
	public bool IsFade()
	{
		if( m_fTime >= m_fFadeTime )
		{
			return false;
		}

		return true;
	}
	//---------------------------------------------------
	//フェードイン
	//---------------------------------------------------
	public void FadeIn( float fTime )
	{
		fade( fTime, false );
		
		// With a zero or negative time, Update returns at once, so the overlay is hidden here
		// immediately.
		if( 0.0f >= fTime )
		{
			m_Color.a	= 0.0f;
		}
	}
	//---------------------------------------------------
	//フェードアウト
	//---------------------------------------------------
	public void FadeOut( float fTime, Color color )
	{
		fade( fTime, true );
		
		m_Color = color;
		
		// The texture keeps only the colour's alpha; the tint is applied through GUI.color when
		// drawing.
		m_Texture.SetPixel( 0, 0, new Color( 1f, 1f, 1f, m_Color.a ) );
		m_Texture.Apply();

		// A zero or negative time jumps straight to full cover; otherwise the fade starts
		// transparent.
		if( 0.0f < fTime )
		{
			m_Color.a	= 0.0f;
		}
		else
		{
			m_Color.a	= 1.0f;
		}
		
		m_Color.a	*= m_fAlphaMax;
	}
	//---------------------------------------------------
	//フェードアウト
	//---------------------------------------------------
	public void FadeOut( float fTime, float alpha )
	{
		// Keeps the current tint. The given alpha is also written into the texture, which caps how
		// opaque the overlay gets, since GUI.color multiplies the texture.
		FadeOut( fTime, new Color( m_Color.r, m_Color.g, m_Color.b, alpha ) );
	}
	//---------------------------------------------------
	//フェードアウト
	//---------------------------------------------------
	public void FadeOut( float fTime )
	{
		FadeOut( fTime, Color.black );
	}

	//---------------------------------------------------
	//アルファ取得
	//---------------------------------------------------
	public float GetAlpha()
	{
		return m_Color.a;
	}

	//---------------------------------------------------
	//アルファ上限設定
	//---------------------------------------------------
	public void SetAlphaMax( float fAlphaMax )
	{
		// Takes effect on the next Update or FadeOut, which multiply the alpha by it.
		m_fAlphaMax = fAlphaMax;
	}

	// 内部処理
	private void fade( float fTime, bool bFadeout )
	{
		m_fTime			= 0.0f;
		m_fFadeTime		= fTime;
		
		m_bFadeOut		= bFadeout;
	}
}
