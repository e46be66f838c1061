/*
 * Keeps one persistent component that collects tweet attachments and opens a tweet dialog through
 * AndroidBinder. Request methods queue a delegate and a string in m_ListTweetAddData.
 * showTweetDialog runs the queue and clears it, then shows the dialog with the stored text if
 * logged in, or starts a login that posts with that text. A screenshot request delays this: the
 * state moves to REQUEST_SCREENSHOT_ADD and a coroutine waits a second. A RequestShowDialog during
 * that wait only records REQUEST_SHOW_DIALOG, and the coroutine opens the dialog. Post results
 * reach the callback given to SetCallBack.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Twitter : MonoBehaviour, ITwitter
{
	//データパス
	private delegate bool addTweetData( string dataPath );
	
	private static Twitter	s_m_Instance		= null;
	
	private mainGame_director	maingame;
	
	//drawFunciton
	private  DrawManager	m_DrawManager;
	private  DrawText		m_Fps;
	
	private callBackTwitter m_CallBack;
	
	private EState			m_State;
	private List<MethodNode> m_ListTweetAddData;

	private string			m_KeepTweetText		= string.Empty;

	enum EState
	{
		NORMAL		= 0,
		REQUEST_SCREENSHOT_ADD,
		REQUEST_SHOW_DIALOG
	}
	
	public enum ECallBackMsg
	{
		POST_SUCCESS		= 0,
		POST_CANCELLED
	}
	
	class MethodNode
	{
		public MethodNode( addTweetData delegateMethod , string val )
		{
			this.delegateMethod = delegateMethod;
			this.val = val;
		}
		
		public addTweetData delegateMethod;
		public string		val;
	}
	
	// === メソッド ===
	
	// ---- MonoBehaviourメソッド ----
	public void Awake()
	{
 		m_DrawManager = SystemManager.GetDrawManager();		
		
		maingame = GetComponent<mainGame_director>();
		
		m_State = EState.NORMAL;
		m_ListTweetAddData = new List<MethodNode>();
		
		//== DontDestroyOnLoad ==
		if( s_m_Instance == null ){
			// The first instance survives scene loads, and any later one destroys its own
			// GameObject, so Create hands out the survivor.
			s_m_Instance = this;
			DontDestroyOnLoad( gameObject );
		}
		else{
			Destroy(gameObject);
		}
	}

	public void Start()
	{
		if (Debug.isDebugBuild) Debug.Log("Twitter Start");
		AndroidBinder.TwitterInit();
	}

	public void OnDestroy()
	{
	}

		
	public void SetCallBack( callBackTwitter cb )
	{
		m_CallBack = cb;
	}
		
	// === メソッド ===
	
	// --- ITwitterメソッド ---
	public bool IsAlreadySetAccount()
	{ 
		return AndroidBinder.IsTwitterLogin();
	}
	
	
	public bool SetTweetText( string text )
	{
		// The text is kept across dialogs: showTweetDialog reads it and never clears it.
		m_KeepTweetText = text;
		return false;
	}
		
	//ダイアログで送られるツイートデータの初期化を要求(DLLが開くのはShowDialogメソッド呼び出し後)
	public bool RequestTweetDialogInit()
	{
		return true;
	}
	
	//ダイアログで送られるツイートにリンク先URLを追加を要求(DLLが開くのはShowDialogメソッド呼び出し後)
	public bool RequestAddTweetLinkURL( string linkURL )
	{
		if( linkURL == null ){
			return false;
		}
		
		// Only queued here; nothing is applied until showTweetDialog runs the queue.
		m_ListTweetAddData.Add( new MethodNode( addTweetLinkURL , linkURL ) );
		return true;					
	}
	
	//ダイアログで送られるツイートに画像URLを追加を要求(DLLが開くのはShowDialogメソッド呼び出し後)
	public bool RequestAddTweetImageURL( string imgURL )
	{
		if( imgURL == null ){
			return false;
		}
		
		m_ListTweetAddData.Add( new MethodNode( addTweetImageURL , imgURL ) );
		return true;					
	}	
	
	//ダイアログで送られるツイートに画像を要求(DLLが開くのはShowDialogメソッド呼び出し後)
	public bool RequestAddTweetImage( string imgPath )
	{
		if( imgPath == null ){
			return false;
		}
		
		m_ListTweetAddData.Add( new MethodNode( addTweetImage , imgPath ) );
		return true;					
	}
	
	//ツイートにおけるスグリーンショットは用意されているメソッドでは再現できない
	//アプリ側が独自で画像を作って、RequestAddTweetImageを使用し要求してください
	//戻り値 : 成功=true , 失敗=false
	public bool RequestAddTweetScreenShot()
	{
		//画像を撮影		
		string		fileName		= "ScreenShot.png";
	
		// The file may not exist yet when this call returns, so the path is queued and the dialog
		// is held back by the delayed coroutine.
		Application.CaptureScreenshot( fileName );
		string filePath = Application.persistentDataPath + "/" + fileName;
		
			
		//Unityの撮影画像取得で動作が止まってしまったので、タスクの開始を遅延
		m_State = EState.REQUEST_SCREENSHOT_ADD;
		m_ListTweetAddData.Add( new MethodNode( addTweetImage , filePath ) );
		StartCoroutine( waitShowTweetDialog( 1.0f )  );
		
		return true;
	}
	
	//ツイートダイアログを開きます
	public bool RequestShowDialog()
	{
		if( m_State == EState.REQUEST_SCREENSHOT_ADD )
		{
			// While the screenshot wait runs, this only records the request; waitShowTweetDialog
			// opens the dialog once the second is over.
			m_State = EState.REQUEST_SHOW_DIALOG;
			return true;
		}
		
		return showTweetDialog();
	}
	
	/// ITwitter生成用メソッド
	public static ITwitter Create()
	{
		if( s_m_Instance != null ){
			// Returns the existing instance. Otherwise AddComponent runs Awake on the new object,
			// which registers it as the instance.
			return s_m_Instance;
		}
		
		GameObject		obj		    = new GameObject("TwitterTask");
		Twitter	    twitter		= obj.AddComponent<Twitter>();

		return twitter;
	}

	// === コルーチン ===
	
	private IEnumerator<WaitForSeconds> waitShowTweetDialog( float waitSecond )
	{
		yield return new WaitForSeconds( waitSecond );
    
		// The dialog opens here if RequestShowDialog was called during the wait; otherwise the
		// wait ends and the queued screenshot stays until the next RequestShowDialog opens it.
		if( m_State == EState.REQUEST_SHOW_DIALOG )
		{
			showTweetDialog();			
		}
		else if( m_State == EState.REQUEST_SCREENSHOT_ADD )
		{
			m_State = EState.NORMAL;
		}
	}

	// === デリゲートメソッド ===
	public bool addTweetLinkURL( string linkURL )
	{
		return false;
	}
	public bool addTweetImageURL( string imgURL )
	{
		return false; 
	}
	public bool addTweetImage( string imgPath )
	{
		return false;   
	}		

	private bool showTweetDialog()
	{
		m_State = EState.NORMAL;
		
		//データ積み込み
		foreach( MethodNode node in m_ListTweetAddData ){
			// Queued items are applied in the order they were requested, and the queue is then
			// cleared so the next dialog starts empty.
			node.delegateMethod( node.val );
		}
		m_ListTweetAddData.Clear();
		
	
		if( AndroidBinder.IsTwitterLogin() )
		{
			AndroidBinder.TwitterShowTweetDialog(m_KeepTweetText);
		}
		else
		{
			//ログインと投稿を同時に行う(ツイート用の文章がデフォルトにセットされた状態になります)	
			AndroidBinder.TwitterLogin(true, m_KeepTweetText);
		}
		
		return true;
	}
	
	public void CallBackPostSuccess()
	{ 
		// Does nothing when no callback has been set; CallBackPostCancelled does the same.
		if( m_CallBack == null ){
			return;
		}
		
		m_CallBack( ECallBackMsg.POST_SUCCESS );
	}
	
	public void CallBackPostCancelled()
	{
		if( m_CallBack == null ){
			return;
		}

		m_CallBack( ECallBackMsg.POST_CANCELLED );
	}



} // class Twitter
