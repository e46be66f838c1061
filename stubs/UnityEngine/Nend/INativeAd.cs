// Stand-in of the Nend ad SDK's native ad (NendUnityPlugin.AD.Native.INativeAd): the game names
// the type only (INativeAdClient's callbacks) and uses none of its members.
namespace NendUnityPlugin.AD.Native
{
	public interface INativeAd
	{
	}
}
