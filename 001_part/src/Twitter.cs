using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface ITwitter {
	void SetCallBack ( callBackTwitter cb ); 
	bool IsAlreadySetAccount (); 
	bool SetTweetText ( string text ); 
	bool RequestAddTweetLinkURL ( string linkURL ); 
	bool RequestAddTweetImageURL ( string imgURL ); 
	bool RequestAddTweetImage ( string imgPath ); 
	bool RequestAddTweetScreenShot (); 
	bool RequestShowDialog ();
};

public delegate void callBackTwitter ( Twitter.ECallBackMsg msg ); 

/// <summary>
/// Collects attachments and text for a post, then opens the host's post dialog, logging in first
/// when no account is set.
/// </summary>
public class Twitter : MonoBehaviour,ITwitter {
	public enum ECallBackMsg
	{
		POST_SUCCESS, 
		POST_CANCELLED,
	}; 

	private class MethodNode {
		public	addTweetData	delegateMethod;
		public string val;
		public MethodNode ( addTweetData delegateMethod, string val ){
			this.delegateMethod = delegateMethod; 
			this.val = val; 
		}
	};

	private callBackTwitter			m_CallBack; 
	/// <summary>
	/// Text used when the dialog opens; an empty default posts with no text.
	/// </summary>
	private string					m_KeepTweetText = string.Empty; 

	/// <summary>
	/// NORMAL, then REQUEST_SCREENSHOT_ADD while a capture is pending, then REQUEST_SHOW_DIALOG
	/// when a show was asked during that wait.
	/// </summary>
	private enum EState {
		NORMAL, 
		REQUEST_SCREENSHOT_ADD, 
		REQUEST_SHOW_DIALOG, 
	} 
	private EState m_State; 

	private delegate bool addTweetData ( string dataPaht ); 
	private List <MethodNode> m_ListTweetAddData; 
	
	private static Twitter s_m_Instance = null;
	public void Awake ()
	{
		m_State = EState.NORMAL; 
		// Set before the singleton check, so a duplicate about to be destroyed still holds a valid
		// list.
		m_ListTweetAddData = new List<MethodNode>();  
		if (s_m_Instance == null) {
			s_m_Instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}
	}
	
	public void Start ()
	{
		if( Debug.isDebugBuild ){
			Debug.Log ("Twitter Start");
		}
		AndroidBinder.TwitterInit ();
	}
	
	public void OnDestroy ()
	{
	}

	public void SetCallBack ( callBackTwitter cb ){
		m_CallBack = cb; 
	}
	
	public bool IsAlreadySetAccount ()
	{ 
		return AndroidBinder.IsTwitterLogin (); 
	}
	
	public bool SetTweetText ( string text )
	{
		m_KeepTweetText = text; 
		// Always false, though the text is kept.
		return false; 
	}
	
	public bool RequestAddTweetLinkURL ( string linkURL )
	{
		if( linkURL == null ){
			return false;
		}
		m_ListTweetAddData.Add ( new MethodNode ( addTweetLinkURL, linkURL ) ); 
		return true; 
	}

	public bool RequestAddTweetImageURL ( string imgURL )
	{
		if( imgURL == null ){
			return false;
		}
		m_ListTweetAddData.Add ( new MethodNode ( addTweetImageURL, imgURL ) ); 
		return true; 
	}

	public bool RequestAddTweetImage ( string imgPath )
	{
		if ( imgPath == null ) {
			return false;
		}

		m_ListTweetAddData.Add ( new MethodNode ( addTweetImage, imgPath ) ); 
		return true; 
	}
	
	public bool RequestAddTweetScreenShot ()
	{
		// A fixed name, so each capture overwrites the previous file.
		string filename = "ScreenShot.png";
		// The capture is written asynchronously, so the file is not ready yet; the coroutine waits
		// 1 second before it is used.
		Application.CaptureScreenshot ( filename );
		
		string path = Application.persistentDataPath + "/" + filename;
				
		m_State = EState.REQUEST_SCREENSHOT_ADD; 
		m_ListTweetAddData.Add ( new MethodNode ( addTweetImage, path ) );
		
		StartCoroutine ( waitShowTweetDialog ( 1.0f ) ); 
		
		return true; 
	}

	public bool RequestShowDialog ()
	{
		// Defers the dialog until the screenshot wait ends; the coroutine opens it then.
		if (m_State == EState.REQUEST_SCREENSHOT_ADD) {
			m_State = EState.REQUEST_SHOW_DIALOG;
			return true;
		}

		return showTweetDialog ();
	}

	
	public static ITwitter Create ()
	{
		if (s_m_Instance != null) {
			return s_m_Instance;
		}
		GameObject obj = new GameObject ("TwitterTask");
		return obj.AddComponent<Twitter> ();
	}
	
	IEnumerator< WaitForSeconds> waitShowTweetDialog ( float waitSecond ){
		yield return new WaitForSeconds ( waitSecond ); 
		// If RequestShowDialog was never called during the wait, nothing opens and the queued path
		// stays in the list.
		if (m_State == EState.REQUEST_SHOW_DIALOG) {
			showTweetDialog ();
		}
	}

	// delegateMethods
	public bool addTweetLinkURL ( string linkURL ){
		return false; 
	}

	public bool addTweetImageURL ( string imgURL ){
		return false; 
	}
	
	public bool addTweetImage ( string imgPath ){
		return false; 
	}
	
	private bool showTweetDialog ()
	{
		// Reset first so a later request starts from NORMAL, whichever branch follows.
		m_State = EState.NORMAL; 
		foreach (MethodNode node in m_ListTweetAddData) {
			node.delegateMethod ( node.val ); 
		}

		// Queued attachments are used once; the list is emptied before each dialog.
		m_ListTweetAddData.Clear ();
		if ( AndroidBinder.IsTwitterLogin() ){
			AndroidBinder.TwitterShowTweetDialog ( m_KeepTweetText );
		} else {
			AndroidBinder.TwitterLogin ( true, m_KeepTweetText ); 
		}
		return true;
	}

	/// <summary>
	/// Called by name from the host after a post; a missing callback drops the result.
	/// </summary>
	public void CallBackPostSuccess (){
		if( m_CallBack == null ){
			return; 
		}
		m_CallBack ( ECallBackMsg.POST_SUCCESS );
	}

	public void CallBackPostCancelled (){
		if( m_CallBack == null ){
			return; 
		}
		m_CallBack ( ECallBackMsg.POST_CANCELLED );
	}

}
