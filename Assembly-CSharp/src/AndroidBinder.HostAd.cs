/*
 * Passes ad creation and top or bottom placement to the Android activity's Java methods, and does
 * nothing on any other platform.
 */
using UnityEngine;

public static partial class AndroidBinder
{
	private static AndroidJavaClass m_unityPlayerClass;

	public static void AdInit ()
	{
		// Returning early keeps non-Android builds from reaching the Java call.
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
		// The host's AdSetPos takes the eAdPosType number, as AdSetPos does.
		m_activity.Call ( "AdSetPos", (int)eAdPosType.Bottom ); 
	}

	public static void AdSetPosTop ()
	{
		if (Application.platform != RuntimePlatform.Android ) {
			return; 
		}
		m_activity.Call ( "AdSetPos", (int)eAdPosType.Top ); 
	}
}
