/*
 * Wraps a Light component that Awake adds to the object, with setters for position, direction,
 * type, spot angle and range. Create makes a new GameObject and attaches this component, which
 * brings the Light with it.
 */
using UnityEngine;

public class ObjLight : MonoBehaviour {
	
	private Light		m_Light;
	
	//--------------
	// 初期化
	//--------------
	public void Awake()
	{
		m_Light		= gameObject.AddComponent<Light>();
	}
	//--------------
	//座標設定
	//--------------
	public void SetPosition( Vector3 vPosition )
	{
		transform.position	= vPosition;
	}
	public void SetDirection( Vector3 vDirection )
	{
		// Prepends the rotation that turns the current forward onto the given direction, so the
		// light then points along it.
		transform.rotation	= Quaternion.FromToRotation( transform.forward, vDirection ) * transform.rotation;
	}

	//--------------
	//ライトタイプの設定
	//--------------
	public void SetLightType( LightType type )
	{
		// This is the same component as m_Light, since Awake added it.
		GetComponent<Light>().type	= type;
	}
	//--------------
	// スポットライトの角度
	//--------------
	public void SetSpotAngle( float fAngle )
	{
		// Only has an effect on spot lights.
		GetComponent<Light>().spotAngle	= fAngle;
	}
	//--------------
	// 有効範囲距離
	//--------------
	public void SetRange( float fRange )
	{
		m_Light.range	= fRange;
	}
	
	//--------------
	// 生成
	//--------------
	public static ObjLight Create()
	{
		// ライトオブジェクト生成
		GameObject	objLight;
		objLight						= new GameObject( "Light" );
		
		return objLight.AddComponent<ObjLight>();
	}
}
