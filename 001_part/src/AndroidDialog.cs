using UnityEngine;

public delegate void CallBackAndroidDialog ( AndroidDialog.ECallBackMsg msg ); 
/// <summary>
/// Singleton bridge for a native yes/no dialog; the answer arrives through callBack.
/// </summary>
public class AndroidDialog : MonoBehaviour
{
	public enum ECallBackMsg
	{
		PUSH_YES, 
		PUSH_NO,
	};

	private CallBackAndroidDialog m_CallBack; 
	
	private static AndroidDialog s_m_Instance = null;
	private void Awake ()
	{
		if (s_m_Instance == null) {
			s_m_Instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}
	}
	
	private void Start ()
	{
		if( Debug.isDebugBuild ){
			Debug.Log ("AndroidDialog Start");
		}
	}

	private void OnDestroy ()
	{
	}
	
	/// <summary>
	/// Returns the live instance if present, otherwise builds a new "AndroidDialogTask" object
	/// whose Awake registers it.
	/// </summary>
	public static AndroidDialog Create ()
	{
		if (s_m_Instance != null) {
			return s_m_Instance;
		}
		GameObject obj = new GameObject ("AndroidDialogTask");
		return obj.AddComponent<AndroidDialog> ();
	}
	
	/// <summary>
	/// Clears the static slot so a later Create builds a fresh object.
	/// </summary>
	public void Destroy ()
	{
		if (s_m_Instance != null) {
			Destroy (s_m_Instance.gameObject);
		}
		s_m_Instance = null;
	}
	
	/// <summary>
	/// Non-blocking; the choice comes back later through callBack, so SetCallBack should be set
	/// first.
	/// </summary>
	public void Show ( string title, string message ){
		if ( Application.platform != RuntimePlatform.Android) {
			return;
		}

		string cpyTitle = System.String.Copy ( title ); 
		string cpyMessage = System.String.Copy ( message ); 
		AndroidJavaClass javaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject javaActivity = javaClass.GetStatic <AndroidJavaObject>("currentActivity"); 
		javaActivity.Call ( "ShowDialog", cpyTitle, cpyMessage ); 
	}

	public void SetCallBack ( CallBackAndroidDialog cb ){
		m_CallBack = cb; 
	}

	/// <summary>
	/// Receives "Y" or "N" from the host by name; any other text, or no callback set, is ignored.
	/// </summary>
	private void callBack ( string msg ){
		if( m_CallBack == null ){
			return; 
		}
		if( Debug.isDebugBuild ){
			Debug.Log ("AndroidDialog Callback msg = " + msg); 
		}
		switch (msg) {
		case "Y":
			m_CallBack (ECallBackMsg.PUSH_YES); 
			break; 
		case "N":
			m_CallBack (ECallBackMsg.PUSH_NO); 
			break; 
		default:
			break; 
		}
	}
}
