/*
 * Owns one persistent SoundBgm for music and creates a GameObject per sound effect. One-shot
 * effects carry a SoundSe component, which destroys their object once the clip stops. Looping
 * effects are shared per ESEId and kept alive by requests: Update zeroes every reference count,
 * each PlayLoopSE call raises one, and LateUpdate stops, destroys and removes any entry still at
 * zero. A caller must therefore call PlayLoopSE every frame between Update and LateUpdate to keep
 * its loop playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager
{
	private	SoundBgm		m_BGM;

	/// <summary>
	/// One static counter, so ids keep rising across all SoundManager instances.
	/// </summary>
	private static	uint			s_m_uiId = 0;
	public struct SLoopSE{
		public AudioSource	audio;
		public uint			uiId;
		public ESEId		seId;
		public int			refcnt;
	};
	/// <summary>
	/// The entries are structs, so each change is written back into the list by index.
	/// </summary>
	private	List<SLoopSE>	m_LoopSeList;

	float m_BGMVolume;
	float m_SEVolume;

	//--------------------------------------------------------------------------
	//! コンストラクタ
	public	SoundManager()
	{
		m_BGMVolume = 1.0f;
		m_SEVolume  = 1.0f;
		m_LoopSeList = new List<SLoopSE>();
		createBGM();
	}

	//--------------------------------------------------------------------------
	//! BGMのボリュームを変更
	public float myBGMVolume
	{
		set
		{
			m_BGMVolume	= value;
			// Applied at once to the playing BGM.
			m_BGM.SetVolume( m_BGMVolume );
		}
		
		get
		{
			return m_BGMVolume;
		}
	}

	//--------------------------------------------------------------------------
	//! SEのボリュームを変更
	public float mySEVolume
	{
		set
		{
			// Only effects started after this use the new volume; sources already playing keep
			// theirs.
			m_SEVolume	= value;
		}
		
		get
		{
			return m_SEVolume;
		}
	}
	
	//--------------------------------------------------------------------------
	//! BGM再生
	public	void	PlayBGM( EBGMId bgmId )
	{
		// A zero-length fade in, so the music starts at the full BGM volume at once.
		PlayBGM( bgmId, 0.0f );
	}

	//--------------------------------------------------------------------------
	//! BGM再生
	public	void	PlayBGM( EBGMId bgmId, float fTime )
	{
		// Setting the volume first also restores it after a fade out has left it at 0.
		m_BGM.SetVolume( m_BGMVolume );
		m_BGM.Play( getBGMResource(bgmId), fTime );
	}

	//--------------------------------------------------------------------------
	//! BGM再生
	public	void	PlayBGM()
	{
		m_BGM.SetVolume( m_BGMVolume );
		m_BGM.Play();
	}

	//--------------------------------------------------------------------------
	//! BGM停止
	public	void	StopBGM()
	{
		StopBGM( 0.0f );
	}
	//--------------------------------------------------------------------------
	//! BGM停止
	public	void	StopBGM( float fTime)
	{
		m_BGM.Stop( fTime );
	}

	//--------------------------------------------------------------------------
	//! BGM一時停止
	public	void	PauseBGM()
	{
		m_BGM.Pause();
	}

	//--------------------------------------------------------------------------
	//! BGM再生中か
	public	bool	IsPlayBGM()
	{
		return	m_BGM.IsPlay();
	}

	//--------------------------------------------------------------------------
	//! SEの再生
	public	AudioSource	PlaySE( ESEId seId )
	{
		return PlaySE( seId, Vector3.zero );
	}

	//--------------------------------------------------------------------------
	//! SEの再生
	public	AudioSource	PlaySE( ESEId seId, Vector3 vPos )
	{
		// The object sits at vPos with linear rolloff and is destroyed by its SoundSe once the
		// clip stops.
		GameObject obj	= new GameObject( "SE" );
		obj.transform.position	= vPos;
		obj.AddComponent< SoundSe >();
		AudioSource	audio	= obj.gameObject.AddComponent< AudioSource >();
		audio.clip				= getSEResource(seId);
		audio.rolloffMode		= AudioRolloffMode.Linear;
		audio.volume			= m_SEVolume;
		audio.Play();

		return	audio;
	}

	//--------------------------------------------------------------------------
	//! ループSEの検索
	private SLoopSE	FindLoopSe( List<SLoopSE> loopSeList, ESEId seId )
	{
		// List.Find returns a default SLoopSE, with null audio and id 0, when no entry matches.
		return loopSeList.Find( delegate( SLoopSE data ){
			return( data.seId == seId ); }
		 );
	}

	//--------------------------------------------------------------------------
	//! ループSEの削除判定
	private	bool DeleteLoopSe( SLoopSE data )
	{
		// Used by RemoveAll in LateUpdate, so every entry at zero count is dropped, whether or not
		// its audio still exists.
		return data.refcnt == 0 ? true : false;
	}

	//--------------------------------------------------------------------------
	//! ループSEの再生
	public	uint	PlayLoopSE( ESEId seId, out AudioSource audio )
	{
		if( 0 < m_LoopSeList.Count ){
			SLoopSE	loopSeTmp;
			for( int i = 0; i < m_LoopSeList.Count; i++ ){
				loopSeTmp	= m_LoopSeList[i];
				// Example: two callers ask for the same seId in one frame; the first creates the
				// source with refcnt 1, and the second finds it, raises refcnt to 2 and gets the
				// same id and AudioSource.
				if( seId == loopSeTmp.seId && loopSeTmp.audio != null && 0 < loopSeTmp.uiId ){
					// 同じSEリソースが見つかった
					audio	= loopSeTmp.audio;
					loopSeTmp.refcnt++;
					m_LoopSeList[i]	= loopSeTmp;
					return loopSeTmp.uiId;
				}
			}
		}
		// リストに無い場合のみオブジェクトを生成してSEを再生する。
		SLoopSE	loopSe	= new SLoopSE();
		// オブジェクトを作成
		GameObject obj	= new GameObject( "LOOPSE" );
		loopSe.audio			= obj.gameObject.AddComponent< AudioSource >();
		loopSe.audio.clip		= getSEResource(seId);
		loopSe.audio.loop		= true;
		loopSe.audio.volume		= m_SEVolume;
		loopSe.audio.Play();
		// ここは IDをシングルトン化したいのでstaticメンバーに置いています。
		loopSe.uiId				= ++s_m_uiId;
		loopSe.seId				= seId;
		loopSe.refcnt			= 1;
		m_LoopSeList.Add( loopSe );

		audio					= loopSe.audio;

		if( s_m_uiId == 0 )
		{
			// s_m_uiIdが一周して0に戻った場合、そのまま
			// 0を使用すると、不正IDの場合に分けられなくて、
			// 問題が起きるので、次のIDへ飛ばす
			++s_m_uiId;
		}
		return loopSe.uiId;
	}

	//--------------------------------------------------------------------------
	//! 更新
	public	void	Update()
	{
		// Must run before this frame's PlayLoopSE calls; a request made earlier in the frame is
		// erased here and its loop is stopped in LateUpdate.
		for( int i = 0; i < m_LoopSeList.Count; i++ ){
			SLoopSE	loopSE	= m_LoopSeList[i];
			loopSE.refcnt	= 0;
			m_LoopSeList[i]	= loopSE;
		}
	}

	//--------------------------------------------------------------------------
	//! 後更新（ステップ中に作られたSEを消すのでライフサイクルで遅い更新に）
	public	void	LateUpdate()
	{
		// Stops entries that got no request this frame, destroys their GameObjects, then drops
		// them from the list.
		foreach( var loopSE in m_LoopSeList ){
			if( loopSE.refcnt == 0 && loopSE.audio != null ){
				loopSE.audio.Stop();
				Object.Destroy( loopSE.audio.gameObject );
			}
		}

		m_LoopSeList.RemoveAll( DeleteLoopSe );
	}

	//--------------------------------------------------------------------------
	//! サウンドファイルをローダーで読み込んでおく
	public	void	Load()
	{
		// 個数分読む
		int	nNum;
		nNum	= ResourcePath.GetNumResources( EResource.BGM );
		// Each request key is the category value bitwise-ORed with the index, for example
		// (uint)EResource.BGM | 3 for index 3.
		for( uint i = 0; i < nNum; i++ ){
			SystemManager.GetIO().ResourceLoad(
					(uint)EResource.BGM | i,
					ResourcePath.Get( EResource.BGM, i ).path,
					true );
		}

		// 個数分読む
		nNum	= ResourcePath.GetNumResources( EResource.SE );
		for( uint i = 0; i < nNum; i++ ){
			SystemManager.GetIO().ResourceLoad(
					(uint)EResource.SE | i,
					ResourcePath.Get( EResource.SE, i ).path,
					true );
		}
	}

	//--------------------------------------------------------------------------
	//! BGM作成
	private	void	createBGM()
	{
		GameObject obj	= new GameObject( "BGM" );
		m_BGM	= obj.AddComponent< SoundBgm >();
	}

	//--------------------------------------------------------------------------
	//! BGMリソース取得
	private	AudioClip	getBGMResource( EBGMId bgmId )
	{
		// When server data is loaded, the clip comes from SystemManager's IO by category and id;
		// otherwise it is loaded by path on every call.
		if( SystemManager.IsLoadServerData() ){
			return SystemManager.GetIO().GetObj( EResource.BGM, (uint)bgmId ) as AudioClip;
		}
		return SystemIO.ResourceLoad( ResourcePath.Get( EResource.BGM, (uint)bgmId ).path ) as AudioClip;
	}

	//--------------------------------------------------------------------------
	//! SEリソース取得
	private	AudioClip	getSEResource( ESEId seId )
	{
		if( SystemManager.IsLoadServerData() ){
			return SystemManager.GetIO().GetObj( EResource.SE, (uint)seId ) as AudioClip;
		}
		return SystemIO.ResourceLoad( ResourcePath.Get( EResource.SE, (uint)seId ).path ) as AudioClip;
	}
}
