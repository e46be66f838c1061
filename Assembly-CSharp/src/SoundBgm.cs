/*
 * Plays background music on one looping AudioSource and runs timed fades in Update. m_iFade is 0
 * for none, 1 for a fade in from silence to the last SetVolume value, and 2 for a fade out that
 * stops playback at its end. m_fTime counts down from m_fTotalTime, and their ratio drives the
 * volume.
 */
using UnityEngine;

public class SoundBgm : MonoBehaviour
{
	private AudioSource	m_Audio	;
	private float		m_fTime ;
	private float		m_fTotalTime;
	private int			m_iFade	;
	private float		m_fVolume;

	//--------------------------------------------------------------------------
	public	void	Awake()
	{
		m_Audio			= gameObject.AddComponent< AudioSource >();
		m_Audio.loop	= true;
		m_Audio.rolloffMode = AudioRolloffMode.Custom;

		// CanselをBGMオブジェクトにはつけない
		DontDestroyOnLoad( this );
	}

	//--------------------------------------------------------------------------
	public	void	Update()
	{
		if( 0 < m_iFade )
		{
			// With a zero total time the ratio is 0, so the fade ends this frame: a fade in jumps
			// to m_fVolume, a fade out sets 0 and stops.
			float	fPer	= ( 0 < m_fTotalTime ? ( m_fTime / m_fTotalTime ) : 0.0f );

			float	fVol	= m_Audio.volume;
			if( m_iFade == 1 ){
				//  fade in
				fVol	= m_fVolume * ( 1.0f - fPer );
			}
			else{
				//  fade out
				fVol	*= fPer;
			}
			// The fade in rises from zero to the volume last set; the fade out scales the
			// current volume every frame, so its curve compounds over the fade.
			m_Audio.volume	= fVol;

			// Time.deltaTimeを減算したら負の値になる可能性があるので、ガードを挟む。
			m_fTime	-= Time.deltaTime;
			if( m_fTime < 0.0f )
			{
				m_fTime	= 0.0f;
			}

			// The test uses the ratio from before this frame's decrement, so the fade ends one
			// frame after m_fTime reaches 0.
			if( fPer <= 0.0f )
			{
				if( m_iFade == 2 ){
					m_Audio.Stop();
				}
				m_iFade = 0;
			}
		}
	}

	//--------------------------------------------------------------------------
	//! ソースの再生
	public	void	Play( AudioClip audioClip, float fTime )
	{
		m_Audio.clip	= audioClip;
		m_Audio.Play();

		m_fTime		= fTime;
		m_fTotalTime= m_fTime;
		m_iFade		= 1;
	}

	//--------------------------------------------------------------------------
	//! ソースの再生
	public	void	Play()
	{
		m_Audio.Play();

		m_fTime		= 0.0f;
		m_fTotalTime= 0.0f;
		// Cancels any running fade, including a fade out, and leaves the volume as it is.
		m_iFade		= 0;
	}

	//--------------------------------------------------------------------------
	//! ソースの停止
	public	void	Stop( float fTime )
	{
		m_fTime		= fTime;
		m_fTotalTime= m_fTime;
		// Playback goes on until the fade ends with the volume at 0.
		m_iFade		= 2;
	}

	//--------------------------------------------------------------------------
	//! ソースの一時停止
	public	void	Pause()
	{
		m_Audio.Pause();
	}

	//--------------------------------------------------------------------------
	//! ボリュームの取得
	public	float	GetVolume()
	{
		return	m_Audio.volume;
	}

	//--------------------------------------------------------------------------
	//! ボリュームの設定
	public	void	SetVolume( float vol )
	{
		m_Audio.volume	= vol;
		m_fVolume		= vol;
	}

	//--------------------------------------------------------------------------
	//! 再生中かどうか
	public	bool	IsPlay()
	{
		return m_Audio.isPlaying;
	}
}
