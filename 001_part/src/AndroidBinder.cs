using UnityEngine;

/// <summary>
/// Static bridge to the current Android activity; each call returns early, or false, off Android.
/// </summary>
public static class AndroidBinder
{
	private static AndroidJavaClass m_unityPlayerClass;
	private static AndroidJavaObject m_activity;

	/// <summary>
	/// Runs on first use of any member, before the platform checks, so the player class is looked
	/// up even off Android.
	/// </summary>
	static AndroidBinder ()
	{
		m_unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		m_activity = m_unityPlayerClass.GetStatic<AndroidJavaObject> ( "currentActivity" );
	}

	public static void ShowWevView ( string url )
	{
	}

	public static void AdInit ()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "AdCreate"); 
	}

	public static void AdShow ()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "AdShow"); 
	}

	public static void AdSetPosBottom ()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		// 0 selects bottom and 1 selects top in the host's AdSetPos.
		m_activity.Call ( "AdSetPos", 0 ); 
	}

	public static void AdSetPosTop ()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "AdSetPos", 1 ); 
	}

	public static void TwitterInit()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "TwitterInit"); 
	}

	/// <summary>
	/// The result comes from the host; showTweetDialog asks it to open the post dialog after
	/// logging in.
	/// </summary>
	public static bool TwitterLogin ( bool showTweetDialog, string tweetText )
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return false; 
		}
		string cpy = System.String.Copy ( tweetText ); 
		return m_activity.Call <bool>( "TwitterLogin", showTweetDialog, cpy ); 
	}

	public static void TwitterLogout()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "TwitterLogout"); 
	}

	public static bool TwitterShowTweetDialog ( string tweetText )
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return false; 
		}
		string cpy = System.String.Copy ( tweetText ); 
		// The host receives tweetText itself; cpy is not passed.
		return m_activity.Call <bool>( "TwitterShowTweetDialog", tweetText ); 
	}

	public static bool IsTwitterLogin()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return false; 
		}
		return m_activity.Call <bool>( "IsTwitterLogin"); 
	}
}
