/*
 * Keeps one persistent component that shows a native Android dialog and hands the user's yes or no
 * answer to a registered delegate. Create returns the existing instance or builds an object
 * hosting a new one. Awake keeps the first instance across scene loads and destroys later copies.
 * Destroy tears the instance down so a later Create can build a fresh one. The answer arrives as a
 * string in callBack, which maps it to an ECallBackMsg.
 */
using UnityEngine;

/// <summary>
/// AndroidDialog
/// </summary>
public partial class AndroidDialog : MonoBehaviour {
	private static AndroidDialog s_m_Instance = null;

	//コールバック用の列挙体
	public enum ECallBackMsg
	{
		PUSH_YES,
		PUSH_NO,
	}
	//コールバック関数
	private CallBackAndroidDialog m_CallBack = null;

	void Awake()
	{
		//判定用のインスタンスが存在していないか？
		if( null == s_m_Instance )
		{
			//きき用インスタンスの設定
			s_m_Instance = this;
			//シーンの切り替え等でゲームオブジェクトが破棄されない
			DontDestroyOnLoad( this.gameObject );
		}
		//既にインスタンスが存在しているのでゲームオブジェクトを破棄する
		else
		{
			Destroy( this.gameObject );
		}
	}

	void Start()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("AndroidDialog Start");
		}
	}

	void	OnDestroy()
	{
	}

	//プラグインをセットして返す
	public static AndroidDialog Create()
	{
		//インスタンスが既に存在する場合は、それを返します
		if( null != s_m_Instance )
		{
			return s_m_Instance;
		}
		
		//継承先のオブジェクトの名前と、コンポーネント名が同じだとComponentを継承できない
		GameObject	task = new GameObject("AndroidDialogTask");
		// AddComponent runs Awake right away, so the new component registers itself as
		// s_m_Instance before this returns.
		return task.AddComponent<AndroidDialog>();
	}
	
	//インスタンスを破棄する
	public void	Destroy()
	{
		Destroy(s_m_Instance.gameObject);
		// Clearing the static lets the next Create build a new instance, even though the object
		// itself is only removed at the end of the frame.
		s_m_Instance = null;
	}

	//Androidのダイヤログを表示する
	//title:タイトル
	//message:メッセージ
	public void Show( string title, string message )
	{
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            activity.Call("ShowDialog", title, message);
        }
	}
	//コールバック用関数をセットする
	public void SetCallBack( CallBackAndroidDialog cb )
	{
		m_CallBack = cb;
	}
	//Android端末側からのコールバック　JavaのAndroidManager_Dialogから呼ばれるよ
	private void callBack( string msg )
	{
		// Without a registered delegate the answer is dropped.
		if(m_CallBack == null)
		{
			return;
		}
		if(Debug.isDebugBuild)
		{
			Debug.Log("AndroidDialog Callback msg = "+msg);
		}
		// Only "Y" and "N" are acted on; any other message is ignored after logging.
		switch(msg)
		{
		//ダイヤログのYES
		case "Y":
			m_CallBack(ECallBackMsg.PUSH_YES);
			break;
		
		//ダイヤログのNO
		case "N":
			m_CallBack(ECallBackMsg.PUSH_NO);
			break;
		}
	}
}
