using UnityEngine;

/// <summary>
/// Static bridge to the current Android activity; each call returns early, or false, off Android.
/// </summary>
public static partial class AndroidBinder
{
	private static AndroidJavaClass m_unityPlayerClass;

	public static void AdInit ()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "AdCreate"); 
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
}
