/*
 * Watches a particle effect: each frame it follows an optional parent Transform and checks whether
 * any child ParticleSystem still plays. Once none does, it marks itself stopped and, if
 * m_bAutoDestroy is set, destroys its GameObject. Play and Stop start or stop every child
 * ParticleSystem and set the stopped flag that IsPlay reports.
 */
using UnityEngine;

public class EffectControl : MonoBehaviour
{
	public	bool m_bAutoDestroy ;
	public	bool m_bStop ;
	public	Transform parent_pos_;

	// Update is called once per frame
	public void Update ()
	{
		// While stopped, neither the parent following nor the play check runs until Play clears
		// the flag.
		if( m_bStop ){
			return;
		}
		// ペアレントの座標と同期させる
		if( null != parent_pos_ ){
			this.transform.position = parent_pos_.position;
		}

		// パーティクルシステムのisPlayingを検索して何も再生されてなかったら止める
		int	iPlayCount	= 0;
		// GetComponentsInChildren includes this object's own Transform, and the search breaks at
		// the first playing hit.
		Transform[] transforms = this.GetComponentsInChildren< Transform >();
		foreach( var trans in transforms ){		// すべての子供のパーティクルを検索
			// ParticleSystemチェック
			if( trans.GetComponent< ParticleSystem >() != null ){	// パーティクルが見つかった
				if( ( trans.GetComponent< ParticleSystem >() ).isPlaying ){	// そのパーティクルが再生中
					iPlayCount++;
					break;
				}
			}
			// ParticleEmitterチェック
			else if( trans.GetComponent< ParticleEmitter >() != null ){	// パーティクルが見つかった
				iPlayCount++;
				break;
			}
		}
		// 再生中のパーティクルが見つからなかった
		if( iPlayCount == 0 ){
			m_bStop	= true;
			if( m_bAutoDestroy ){
				Destroy( this.gameObject );		// GameObjectで指定してあげないとスクリプト自身が消える
			}
		}
	}

	//--------------------------------------------------------------------------
	//! 自動削除フラグの更新
	public	void	SetAutoDestroy( bool bFlag )
	{
		m_bAutoDestroy	= bFlag;
	}

	//--------------------------------------------------------------------------
	//! エフェクトが行われているかどうか
	/*! @return	true：再生中	false：終了
	 */
	public	bool	IsPlay()
	{
		//trueで再生中
		if( m_bStop == true )
			return false;
		else
			return true;
	}

	//--------------------------------------------------------------------------
	//! エフェクトの再生を行う。
	public	void	Play()
	{
		Transform[] transforms = this.GetComponentsInChildren< Transform >();
		foreach( var trans in transforms ){			// すべての子供のパーティクルを検索
			// ParticleSystemチェック
			if( trans.GetComponent< ParticleSystem >() != null ){	// パーティクルが見つかった
				( trans.GetComponent< ParticleSystem >() ).Play();	// そのパーティクルが再生開始
			}
		}
		m_bStop	= false;
	}

	//--------------------------------------------------------------------------
	//! エフェクトの再生を停止する。
	public	void	Stop()
	{
		Transform[] transforms = this.GetComponentsInChildren< Transform >();
		foreach( var trans in transforms ){		// すべての子供のパーティクルを検索
			// ParticleSystemチェック
			if( trans.GetComponent< ParticleSystem >() != null ){	// パーティクルが見つかった
				( trans.GetComponent< ParticleSystem >() ).Stop();	// そのパーティクルが再生停止
			}
		}
		m_bStop	= true;
	}
}
