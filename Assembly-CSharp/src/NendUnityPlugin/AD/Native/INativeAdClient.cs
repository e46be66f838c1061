/*
 * Native ad client contract: a one-shot load or a timed auto-reload, each reporting through a
 * callback that takes the ad, an int and a string.
 */
using System;

namespace NendUnityPlugin.AD.Native
{
	public interface INativeAdClient
	{
		void LoadNativeAd( Action<INativeAd, int, string> callback );
		void EnableAutoReload( double interval, Action<INativeAd, int, string> callback );
		void DisableAutoReload();
	}
}
