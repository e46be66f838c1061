/*
 * Forwards ad, Twitter and clipboard requests from the game to methods on the current Android
 * activity through Unity's Java bridge. The static constructor looks up that activity once and
 * keeps it in m_activity. Each wrapper then checks the platform again and does nothing elsewhere;
 * off Android, the bool-returning calls give false. Calls go by method name only, so each string
 * must match a method on the activity's Java side.
 */
using UnityEngine;

/// <summary>
/// AndroidBinder
/// Unity→Androidの橋渡しクラス
/// </summary>
public static partial class AndroidBinder {
	//メソッドを呼び出すオブジェクトはActivity(管理画面)
	private static AndroidJavaObject m_activity;

	static AndroidBinder()
	{
		// On other platforms m_activity stays null, which is why every method below repeats this
		// check before touching it.
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The activity hosting the Unity player is fetched once here and reused by every call
			// below.
			m_activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	public enum eAdPosType
		{
		Bottom,
		Top,
		}
	
	public static void ShowWebView(string url)
	{
    }

	public static void AdInstall()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("AdInstall");
		}
	}
	
	public static void AdCreate()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("AdCreate");
		}
	}
	
	public static void AdShow()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("AdShow");
		}
	}
	
	public static void AdHide()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("AdHide");
		}
	}
	
	public static void AdSetPos(eAdPosType posType, int paddingW, int paddingH )
    {
		if(Application.platform == RuntimePlatform.Android)
		{
			// The enum is sent as its int value, so Bottom is 0 and Top is 1; reordering
			// eAdPosType changes what the Java side receives.
			m_activity.Call("AdSetPos", (int)posType, paddingW, paddingH);
		}
	}

	public static void AdRelease()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("AdDestory");
		}
	}

	//Twitter関連
	public static void TwitterInit()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("TwitterInit");
		}
	}
	
	public static bool TwitterLogin(bool showTweetDialog, string tweetText)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// Returns the boolean the activity method yields; off Android the method falls through
			// to false.
			return m_activity.Call<bool>("TwitterLogin", showTweetDialog, tweetText);
		}
		return false;
	}
	
	public static void TwitterLogout()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("TwitterLogout");
		}
	}
	
	public static bool TwitterShowTweetDialog(string tweetText)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			return m_activity.Call<bool>("TwitterShowTweetDialog", tweetText);
		}
		return false;
	}
	
	public static bool IsTwitterLogin()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			return m_activity.Call<bool>("IsTwitterLogin");
		}
		return false;
	}

    public static void CopyClipboard(string str)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("CopyClipboard", str);
		}
	}
}
