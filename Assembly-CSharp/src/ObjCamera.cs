/*
 * Wraps a Unity Camera on the same GameObject, caching it in Awake and exposing setters and
 * getters for its transform, projection, depth and coordinate conversion. The parameterless Create
 * builds a new GameObject rotated 180 degrees about Y. It adds the Camera before this component so
 * that Awake finds it. The other Create attaches to an existing camera's object.
 */
using UnityEngine;

public class ObjCamera : MonoBehaviour {
	
	private	Camera	m_Camera;
	
	//--------------
	// 初期化
	//--------------
	public void Awake()
	{
		// This is null if the object has no Camera, and the camera setters would then fail.
		m_Camera	= GetComponent<Camera>();
	}
	
	//--------------
	//座標設定
	//--------------
	public void SetPosition( Vector3 vPosition )
	{
		transform.position	= vPosition;
	}
	//--------------
	//角度設定
	//--------------
	public void SetRotation( Quaternion qRotation )
	{
		transform.rotation	= qRotation;
	}
	//--------------
	//ターゲット情報設定
	//--------------
	public void SetLookAt( Vector3 vTargetPos, Vector3 vUp )
	{
		transform.LookAt( vTargetPos, vUp );
	}
	
	//--------------
	//Fov設定
	//--------------
	public void SetFov( float fFov )
	{
		m_Camera.fieldOfView	= fFov;
	}
	
	//--------------
	//平行投影設定
	//--------------
	public void SetOrthographic( bool bFlag )
	{
		m_Camera.orthographic	= bFlag;
	}
	
	//--------------
	//平行投影時のサイズ設定
	//--------------
	public void SetOrthographicSize( float fSize )
	{
		m_Camera.orthographicSize	= fSize;
	}

	//--------------
	//クリアフラグ設定
	//--------------
	public void SetClearFlags( CameraClearFlags flags )
	{
		m_Camera.clearFlags	= flags;
	}
	
	//--------------
	//カメラ取得
	//--------------
	public Camera GetCamera()
	{
		return m_Camera;
	}
	
	//--------------
	//座標取得
	//--------------
	public Vector3 GetPosition()
	{
		return transform.position;
	}
	//--------------
	//角度取得
	//--------------
	public Quaternion GetRotation()
	{
		return transform.rotation;
	}

	//-------------------
	//オーディオリスナ設定
	//-------------------
	public void SetAudioListener()
	{
		// Adds a new listener on every call.
		gameObject.AddComponent<AudioListener>();
	}
	
	//--------------
	// シーンが変わっても消さない
	//--------------
	public void DontDestroyOnLoad()
	{
		// Resolves to the static Object.DontDestroyOnLoad, which keeps this camera across scene
		// loads.
		DontDestroyOnLoad( this );
	}
	
	//--------------
	// 描画順設定
	//--------------
	public void SetDepth( int iDepth )
	{
		// Cameras with a higher depth render after those with a lower one.
		m_Camera.depth	= iDepth;
	}
	
	//--------------
	//ワールド座標からスクリーン座標への変換
	//--------------
	public Vector3 World2ScreenPoint( Vector3 vPos )
	{
		Vector3 vScreenPos	= m_Camera.WorldToScreenPoint( vPos );
		// Y is flipped so the result uses a top-left origin, matching the touch positions stored
		// by InputManager.
		vScreenPos.y		= Screen.height - vScreenPos.y;
		return vScreenPos;
	}
	
	//--------------
	//スクリーン座標からワールド座標への変換
	//--------------
	public Vector3 Screen2WorldPoint( Vector3 vPos )
	{
		// No flip here: the input uses Unity's bottom-left screen origin, with z as the distance
		// from the camera.
		return m_Camera.ScreenToWorldPoint( vPos );
	}
	
	//--------------
	//スクリーン座標からビューポート座標への変換
	//--------------
	public Vector3 Screen2ViewportPoint( Vector3 vPos )
	{
		return m_Camera.ScreenToViewportPoint( vPos );
	}
	
	//--------------
	// タグをメインカメラにする
	//--------------
	public void SetMainCamera()
	{
		// Camera.main finds the camera by this tag.
		tag	= "MainCamera";
	}
	
	//--------------
	// 生成
	//--------------
	public static ObjCamera Create()
	{
		// カメラオブジェクト生成
		GameObject	objCamera;
		objCamera						= new GameObject( "Camera" );
		
		// 180度回転させる
		objCamera.transform.rotation	= Quaternion.Euler( 0f, 180f, 0f );

		// The Camera must be added first, because adding ObjCamera runs its Awake at once and
		// Awake looks the Camera up.
		objCamera.AddComponent<Camera>();
		return objCamera.AddComponent<ObjCamera>();
	}
	//--------------
	// 生成
	//--------------
	public static ObjCamera Create( Camera camera )
	{
		return camera.gameObject.AddComponent<ObjCamera>();
	}
}
